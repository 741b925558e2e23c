/*
 * Stand-in for the vendor's network utility DLL (DLDPHUTS.dll): DecodeXMLFile and EncodeXMLFile.
 * The vendor's cipher is not known, so settings files ship plain and both calls copy the file
 * unchanged (in == out leaves it as it is). Paths are wide strings:
 *   [DllImport("DLDPHUTS.dll", CharSet = CharSet.Unicode)] int DecodeXMLFile(string in, string out);
 *   [DllImport("DLDPHUTS.dll", CharSet = CharSet.Unicode)] int EncodeXMLFile(string in, string out);
 * Returns 1 when the output file holds the content, 0 otherwise.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include "netutil.h"

static int copy_xml_file(const uint16_t *szIn, const uint16_t *szOut)
{
    char *in = NULL, *out = NULL, *inPath = NULL, *outPath = NULL;
    FILE *fi = NULL, *fo = NULL;
    char buf[65536];
    size_t n;
    struct stat si, so;
    int ok = 0;

    in = dldphuts_utf16_to_utf8(szIn);
    out = dldphuts_utf16_to_utf8(szOut);
    inPath = dldphuts_map_path(in);
    outPath = dldphuts_map_path(out);
    if (inPath == NULL || outPath == NULL || stat(inPath, &si) != 0 || !S_ISREG(si.st_mode))
        goto done;

    /* In place: the file already holds its content. */
    if (stat(outPath, &so) == 0 && si.st_dev == so.st_dev && si.st_ino == so.st_ino)
    {
        ok = 1;
        goto done;
    }

    fi = fopen(inPath, "rb");
    fo = fopen(outPath, "wb");
    if (fi == NULL || fo == NULL)
        goto done;
    ok = 1;
    while ((n = fread(buf, 1, sizeof(buf), fi)) > 0)
    {
        if (fwrite(buf, 1, n, fo) != n)
        {
            ok = 0;
            break;
        }
    }
    if (ferror(fi))
        ok = 0;

done:
    if (fi != NULL)
        fclose(fi);
    if (fo != NULL && fclose(fo) != 0)
        ok = 0;
    free(in);
    free(out);
    free(inPath);
    free(outPath);
    return ok;
}

int DecodeXMLFile(const uint16_t *szIn_EncryptedFile, const uint16_t *szOut_ReadableFile)
{
    return copy_xml_file(szIn_EncryptedFile, szOut_ReadableFile);
}

int EncodeXMLFile(const uint16_t *szIn_File, const uint16_t *szOut_EncryptedFile)
{
    return copy_xml_file(szIn_File, szOut_EncryptedFile);
}
