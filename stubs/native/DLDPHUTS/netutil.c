/*
 * Stand-in for the vendor's network utility DLL (DLDPHUTS.dll): helpers shared by this
 * stand-in's entry points (see netutil.h).
 */
#include <stdlib.h>
#include <string.h>
#include "netutil.h"

/* The callers' StringBuilders hold at least MIB_MAX_STRING_SIZE (3000) characters. */
#define DLDPHUTS_OUT_MAX 3000

char *dldphuts_utf16_to_utf8(const uint16_t *s)
{
    size_t n = 0, i, o = 0;
    char *r;
    if (s == NULL)
        return NULL;
    while (s[n] != 0)
        n++;
    r = malloc(n * 3 + 1);
    if (r == NULL)
        return NULL;
    for (i = 0; i < n; i++)
    {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80)
            r[o++] = (char)c;
        else if (c < 0x800)
        {
            r[o++] = (char)(0xC0 | (c >> 6));
            r[o++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            r[o++] = (char)(0xE0 | (c >> 12));
            r[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            r[o++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            r[o++] = (char)(0xF0 | (c >> 18));
            r[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            r[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            r[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    r[o] = 0;
    return r;
}

char *dldphuts_map_path(const char *path)
{
    char *r, *p;
    if (path == NULL)
        return NULL;
    r = strdup(path);
    if (r != NULL && getenv("MONO_IOMAP") != NULL)
    {
        for (p = r; *p; p++)
        {
            if (*p == '\\')
                *p = '/';
        }
    }
    return r;
}

void dldphuts_set_out(char *out, const char *value)
{
    if (out == NULL)
        return;
    if (value == NULL)
        value = "";
    size_t n = strlen(value);
    if (n > DLDPHUTS_OUT_MAX)
        n = DLDPHUTS_OUT_MAX;
    memcpy(out, value, n);
    out[n] = 0;
}
