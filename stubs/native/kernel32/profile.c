/*
 * Stand-in for the Windows INI calls of kernel32 (GetPrivateProfileString and
 * WritePrivateProfileString): read and write sections and keys of a text INI file.
 *   [DllImport("kernel32")] int GetPrivateProfileString(string section, string key, string def,
 *                                                        StringBuilder retVal, int size, string file);
 *   [DllImport("kernel32")] long|bool WritePrivateProfileString(string section, string key,
 *                                                               string val, string file);
 * Strings are ANSI (UTF-8 here). As on Windows: names match without regard to case, a null key
 * lists the section's keys and a null section lists the sections (each ended by '\0'), values in
 * matching quotes lose them, a null value deletes the key and a null key the section, and the
 * file is created on the first write. Under MONO_IOMAP '\' separates folders, as for the caller.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* One line of the file, trimmed: for "[name]" the section name, for "key=value" the two parts. */
typedef struct
{
    char *text;      /* the line as read, without its end of line */
    char *section;   /* set on a section line */
    char *key;       /* set on a key line */
    char *value;
} ini_line;

typedef struct
{
    ini_line *lines;
    int count;
} ini_file;

static char *map_path(const char *path)
{
    char *r = strdup(path), *p;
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

static char *trim(char *s)
{
    char *e;
    while (*s == ' ' || *s == '\t')
        s++;
    e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n'))
        *--e = 0;
    return s;
}

static void parse_line(ini_line *l)
{
    char *work = strdup(l->text), *t, *eq, *end;
    l->section = l->key = l->value = NULL;
    if (work == NULL)
        return;
    t = trim(work);
    if (*t == '[' && (end = strchr(t, ']')) != NULL)
    {
        *end = 0;
        l->section = strdup(trim(t + 1));
    }
    else if (*t != ';' && *t != '#' && (eq = strchr(t, '=')) != NULL)
    {
        *eq = 0;
        l->key = strdup(trim(t));
        l->value = strdup(trim(eq + 1));
    }
    free(work);
}

static void free_ini(ini_file *f)
{
    int i;
    for (i = 0; i < f->count; i++)
    {
        free(f->lines[i].text);
        free(f->lines[i].section);
        free(f->lines[i].key);
        free(f->lines[i].value);
    }
    free(f->lines);
    f->lines = NULL;
    f->count = 0;
}

static int add_line(ini_file *f, int at, const char *text)
{
    ini_line *n = realloc(f->lines, sizeof(ini_line) * (f->count + 1));
    if (n == NULL)
        return 0;
    f->lines = n;
    memmove(&f->lines[at + 1], &f->lines[at], sizeof(ini_line) * (f->count - at));
    f->lines[at].text = strdup(text);
    parse_line(&f->lines[at]);
    f->count++;
    return 1;
}

static void remove_line(ini_file *f, int at)
{
    free(f->lines[at].text);
    free(f->lines[at].section);
    free(f->lines[at].key);
    free(f->lines[at].value);
    memmove(&f->lines[at], &f->lines[at + 1], sizeof(ini_line) * (f->count - at - 1));
    f->count--;
}

/* Reads the file; a missing file reads as empty. Returns 0 on an error other than absence. */
static int read_ini(const char *path, ini_file *f)
{
    FILE *fp;
    char *line = NULL;
    size_t cap = 0;
    ssize_t n;
    f->lines = NULL;
    f->count = 0;
    fp = fopen(path, "r");
    if (fp == NULL)
        return 1;
    while ((n = getline(&line, &cap, fp)) >= 0)
    {
        char *t = line;
        while (n > 0 && (t[n - 1] == '\n' || t[n - 1] == '\r'))
            t[--n] = 0;
        /* A UTF-8 byte order mark before the first line is not part of it. */
        if (f->count == 0 && (unsigned char)t[0] == 0xEF && (unsigned char)t[1] == 0xBB && (unsigned char)t[2] == 0xBF)
            t += 3;
        if (!add_line(f, f->count, t))
        {
            free(line);
            fclose(fp);
            return 0;
        }
    }
    free(line);
    fclose(fp);
    return 1;
}

static int write_ini(const char *path, ini_file *f)
{
    FILE *fp = fopen(path, "w");
    int i, ok = 1;
    if (fp == NULL)
        return 0;
    for (i = 0; i < f->count; i++)
    {
        if (fprintf(fp, "%s\r\n", f->lines[i].text) < 0)
            ok = 0;
    }
    if (fclose(fp) != 0)
        ok = 0;
    return ok;
}

/* Index of the section line, or -1. */
static int find_section(ini_file *f, const char *section)
{
    int i;
    for (i = 0; i < f->count; i++)
    {
        if (f->lines[i].section != NULL && strcasecmp(f->lines[i].section, section) == 0)
            return i;
    }
    return -1;
}

/* Index of the line after the section's last line. */
static int section_end(ini_file *f, int start)
{
    int i;
    for (i = start + 1; i < f->count; i++)
    {
        if (f->lines[i].section != NULL)
            break;
    }
    return i;
}

static int find_key(ini_file *f, int start, const char *key)
{
    int i, end = section_end(f, start);
    for (i = start + 1; i < end; i++)
    {
        if (f->lines[i].key != NULL && strcasecmp(f->lines[i].key, key) == 0)
            return i;
    }
    return -1;
}

/* Appends one '\0'-ended item to a list buffer; returns the new length. */
static int append_item(char *buf, int size, int len, const char *item)
{
    int n = (int)strlen(item);
    if (len + n + 2 > size)
        n = size - len - 2;
    if (n < 0)
        return len;
    memcpy(buf + len, item, n);
    buf[len + n] = 0;
    return len + n + 1;
}

int GetPrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
                            char *lpReturnedString, int nSize, const char *lpFileName)
{
    ini_file f;
    char *path;
    const char *value = NULL;
    char *unquoted = NULL;
    int len = 0, i, start, n;

    if (lpReturnedString == NULL || nSize <= 0)
        return 0;
    lpReturnedString[0] = 0;
    if (lpFileName == NULL || (path = map_path(lpFileName)) == NULL)
        return 0;
    if (!read_ini(path, &f))
    {
        free(path);
        return 0;
    }
    free(path);

    if (lpAppName == NULL || lpKeyName == NULL)
    {
        /* The list of sections, or of the section's keys, with a second '\0' at the end. */
        if (nSize < 2)
        {
            free_ini(&f);
            return 0;
        }
        if (lpAppName == NULL)
        {
            for (i = 0; i < f.count; i++)
            {
                if (f.lines[i].section != NULL)
                    len = append_item(lpReturnedString, nSize, len, f.lines[i].section);
            }
        }
        else if ((start = find_section(&f, lpAppName)) >= 0)
        {
            for (i = start + 1; i < section_end(&f, start); i++)
            {
                if (f.lines[i].key != NULL)
                    len = append_item(lpReturnedString, nSize, len, f.lines[i].key);
            }
        }
        lpReturnedString[len] = 0;
        free_ini(&f);
        return (len > 0) ? len - 1 : 0;
    }

    if ((start = find_section(&f, lpAppName)) >= 0 && (i = find_key(&f, start, lpKeyName)) >= 0)
        value = f.lines[i].value;
    if (value == NULL)
    {
        /* The default loses its trailing blanks. */
        unquoted = strdup((lpDefault != NULL) ? lpDefault : "");
        n = (unquoted != NULL) ? (int)strlen(unquoted) : 0;
        while (n > 0 && unquoted[n - 1] == ' ')
            unquoted[--n] = 0;
        value = unquoted;
    }
    else
    {
        n = (int)strlen(value);
        if (n >= 2 && (value[0] == '"' || value[0] == '\'') && value[n - 1] == value[0])
        {
            unquoted = strndup(value + 1, n - 2);
            value = unquoted;
        }
    }
    if (value != NULL)
    {
        len = (int)strlen(value);
        if (len > nSize - 1)
            len = nSize - 1;
        memcpy(lpReturnedString, value, len);
        lpReturnedString[len] = 0;
    }
    free(unquoted);
    free_ini(&f);
    return len;
}

long WritePrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpString,
                               const char *lpFileName)
{
    ini_file f;
    char *path, *text;
    int start, i, ok;
    size_t size;

    if (lpAppName == NULL || lpFileName == NULL || (path = map_path(lpFileName)) == NULL)
        return 0;
    if (!read_ini(path, &f))
    {
        free(path);
        return 0;
    }

    start = find_section(&f, lpAppName);
    if (lpKeyName == NULL)
    {
        /* Deletes the whole section. */
        if (start >= 0)
        {
            int end = section_end(&f, start);
            for (i = end - 1; i >= start; i--)
                remove_line(&f, i);
        }
    }
    else if (lpString == NULL)
    {
        if (start >= 0 && (i = find_key(&f, start, lpKeyName)) >= 0)
            remove_line(&f, i);
    }
    else
    {
        size = strlen(lpKeyName) + strlen(lpString) + strlen(lpAppName) + 4;
        text = malloc(size);
        if (text == NULL)
        {
            free_ini(&f);
            free(path);
            return 0;
        }
        if (start < 0)
        {
            snprintf(text, size, "[%s]", lpAppName);
            add_line(&f, f.count, text);
            start = f.count - 1;
        }
        snprintf(text, size, "%s=%s", lpKeyName, lpString);
        if ((i = find_key(&f, start, lpKeyName)) >= 0)
        {
            /* The key keeps the name it has in the file. */
            snprintf(text, size, "%s=%s", f.lines[i].key, lpString);
            remove_line(&f, i);
            add_line(&f, i, text);
        }
        else
        {
            /* After the section's last key line, before any blank lines that end it. */
            i = section_end(&f, start);
            while (i - 1 > start && f.lines[i - 1].key == NULL && f.lines[i - 1].text[0] == 0)
                i--;
            add_line(&f, i, text);
        }
        free(text);
    }

    ok = write_ini(path, &f);
    free_ini(&f);
    free(path);
    return ok;
}
