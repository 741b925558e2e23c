/*
 * Stand-in for the vendor's network utility DLL (DLDPHUTS.dll): PiGetIpAddress, the Windows
 * print-queue lookup of a printer name's port address. There is no print spooler here: the
 * queues are the "name=address" lines of the file named by the environment variable
 * DLDPHUTS_PRINTER_QUEUES (blank lines and lines starting with '#' or ';' are skipped).
 *   [DllImport("DLDPHUTS.dll", CharSet = CharSet.Ansi)]
 *   bool PiGetIpAddress(string printerName, StringBuilder address);
 * Returns 1 (TRUE) and the address when the name is listed, else 0.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "netutil.h"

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

int PiGetIpAddress(const char *szIn_PrinterName, char *szOut_Address)
{
    const char *file = getenv("DLDPHUTS_PRINTER_QUEUES");
    char line[4096];
    char *name, *value, *eq;
    FILE *f;
    int found = 0;

    if (szIn_PrinterName == NULL || file == NULL || (f = fopen(file, "r")) == NULL)
        return 0;
    while (!found && fgets(line, sizeof(line), f) != NULL)
    {
        name = trim(line);
        if (*name == 0 || *name == '#' || *name == ';')
            continue;
        /* A printer name may hold '=' itself, so the address follows the last one. */
        eq = strrchr(name, '=');
        if (eq == NULL)
            continue;
        *eq = 0;
        value = trim(eq + 1);
        if (strcmp(trim(name), szIn_PrinterName) == 0 && *value != 0)
        {
            dldphuts_set_out(szOut_Address, value);
            found = 1;
        }
    }
    fclose(f);
    return found;
}
