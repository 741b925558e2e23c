/*
 * Stand-in for the vendor's network utility DLL (DLDPHUTS.dll): DllInit, which readies the
 * library (here: the SNMP library the queries use).
 *   [DllImport("DLDPHUTS.dll", CharSet = CharSet.Auto)] void DllInit();
 */
#include "netutil.h"

void DllInit(void)
{
    dldphuts_snmp_init();
}
