/*
 * Stand-in for the vendor's network utility DLL (DLDPHUTS.dll): ReadScanPassWord and
 * WriteScanPassWord, which hand a scanner its scan password and read it back, as 001_DORRATIA
 * (Common/Utils.cs) and 008_BRIDAZA (Common/NativeMethods.cs) declare them:
 *   [DllImport("DLDPHUTS.dll", CharSet = CharSet.Unicode, CallingConvention = Cdecl)]
 *   bool WriteScanPassWord(StringBuilder deviceID, StringBuilder password);
 *   bool ReadScanPassWord(StringBuilder deviceID, StringBuilder password);   (password: 2048)
 * The scanner device is not here: the stand-in keeps each device's password (UTF-8) in a small
 * file <folder>/<device id as hex>, the folder being $DLDPHUTS_SCANPASSWORD_DIR or else
 * $HOME/.dldphuts/scanpassword. Read fails while no password was written for the device.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define SCANPASSWORD_MAX 2047

static char *scanpassword_file(const uint16_t *deviceID)
{
    const char *dir = getenv("DLDPHUTS_SCANPASSWORD_DIR");
    const char *home = getenv("HOME");
    char base[4096], *path, *p;
    size_t n = 0, i;

    if (deviceID == NULL || deviceID[0] == 0)
        return NULL;
    if (dir != NULL && dir[0] != 0)
        snprintf(base, sizeof base, "%s", dir);
    else
        snprintf(base, sizeof base, "%s/.dldphuts/scanpassword", home != NULL ? home : "/tmp");
    while (deviceID[n] != 0)
        n++;
    path = malloc(strlen(base) + 2 + n * 4 + 1);
    if (path == NULL)
        return NULL;
    p = path + sprintf(path, "%s/", base);
    for (i = 0; i < n; i++)
        p += sprintf(p, "%04x", deviceID[i]);
    return path;
}

static int make_dirs(const char *file)
{
    char *dir = strdup(file), *p;
    int ok = 1;
    if (dir == NULL)
        return 0;
    for (p = dir + 1; *p; p++)
    {
        if (*p != '/')
            continue;
        *p = 0;
        if (mkdir(dir, 0700) != 0 && errno != EEXIST)
            ok = 0;
        *p = '/';
    }
    free(dir);
    return ok;
}

int WriteScanPassWord(const uint16_t *deviceID, const uint16_t *password)
{
    char *file = scanpassword_file(deviceID);
    FILE *f;
    size_t i;
    int ok = 0;

    if (file == NULL)
        return 0;
    if (make_dirs(file) && (f = fopen(file, "wb")) != NULL)
    {
        ok = 1;
        /* one UTF-16 unit at a time as UTF-8 (surrogates kept as they are) */
        for (i = 0; password != NULL && password[i] != 0 && i < SCANPASSWORD_MAX; i++)
        {
            uint16_t c = password[i];
            if (c < 0x80)
                fputc(c, f);
            else if (c < 0x800)
                fprintf(f, "%c%c", 0xC0 | (c >> 6), 0x80 | (c & 0x3F));
            else
                fprintf(f, "%c%c%c", 0xE0 | (c >> 12), 0x80 | ((c >> 6) & 0x3F), 0x80 | (c & 0x3F));
        }
        if (fclose(f) != 0)
            ok = 0;
    }
    free(file);
    return ok;
}

int ReadScanPassWord(const uint16_t *deviceID, uint16_t *password)
{
    char *file = scanpassword_file(deviceID);
    FILE *f;
    int c, o = 0;

    if (file == NULL)
        return 0;
    f = fopen(file, "rb");
    free(file);
    if (f == NULL)
        return 0;
    while (o < SCANPASSWORD_MAX && (c = fgetc(f)) != EOF)
    {
        uint16_t u = (uint16_t)c;
        if (c >= 0xE0)
        {
            u = (uint16_t)((c & 0x0F) << 12);
            u |= (uint16_t)((fgetc(f) & 0x3F) << 6);
            u |= (uint16_t)(fgetc(f) & 0x3F);
        }
        else if (c >= 0xC0)
        {
            u = (uint16_t)((c & 0x1F) << 6);
            u |= (uint16_t)(fgetc(f) & 0x3F);
        }
        if (password != NULL)
            password[o] = u;
        o++;
    }
    if (password != NULL)
        password[o] = 0;
    fclose(f);
    return 1;
}
