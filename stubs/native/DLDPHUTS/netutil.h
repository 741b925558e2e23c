/*
 * Stand-in for the vendor's network utility DLL (DLDPHUTS.dll): helpers shared by the files of
 * this stand-in that stand in for DllInit, Decode/EncodeXMLFile, the SNMP queries, the raw port
 * 9100 send and the printer-name lookup. Not exported to the callers.
 */
#ifndef DLDPHUTS_NETUTIL_H
#define DLDPHUTS_NETUTIL_H

#include <stddef.h>
#include <stdint.h>

/* UTF-16 (CharSet.Unicode) string to a newly allocated UTF-8 string; NULL stays NULL. */
char *dldphuts_utf16_to_utf8(const uint16_t *s);

/* A path from the caller as a file path here: under MONO_IOMAP, as on the managed side, '\'
 * separates folders. Newly allocated. */
char *dldphuts_map_path(const char *path);

/* Copies a value into a caller's out buffer (an ANSI StringBuilder), if the caller gave one. */
void dldphuts_set_out(char *out, const char *value);

/* Initialises the SNMP library once (DllInit does it too). */
void dldphuts_snmp_init(void);

#endif
