/*
 * Stand-in for the vendor's network utility DLL (DLDPHUTS.dll): the SNMP queries of a printer's
 * identity, done with Debian's net-snmp library (libsnmp-dev).
 *   [DllImport("DLDPHUTS.dll", CharSet = CharSet.Ansi)] int Printer_GetInfo_From_Address(
 *       string address, string community, StringBuilder mac, StringBuilder sysOID,
 *       StringBuilder sysDescr, StringBuilder sysName, StringBuilder sysLocation,
 *       StringBuilder hrDeviceDescr, StringBuilder sysUpTime);                      (SNMP v2c)
 *   [DllImport("DLDPHUTS.dll", CharSet = CharSet.Ansi)] static pthread_mutex_t usm_lock = PTHREAD_MUTEX_INITIALIZER;

static void forget_user(const char *name)
{
    struct usmUser *u = usm_get_userList(), *next;
    while (u != NULL)
    {
        next = u->next;
        if (u->name != NULL && strcmp(u->name, name) == 0)
        {
            usm_remove_user(u);
            usm_free_user(u);
        }
        u = next;
    }
}

int PiGetInfoFromAddressSNMPv3(
 *       string address, string user, string authPassword, string privPassword,
 *       string authAlgorithm, string privAlgorithm, the same 7 StringBuilders);     (SNMPv3)
 * Any out buffer may be null. The address is an IPv4 or IPv6 address (brackets allowed) or a host
 * name; the agent's UDP port is 161, or the one in the environment variable DLDPHUTS_SNMP_PORT.
 * Algorithms: NoAuth, MD5, SHA; NoPriv, DES, AES. Returns 1 when the printer answered, else 0.
 * Out values: MAC (ifPhysAddress.1) as AA-BB-CC-DD-EE-FF, sysObjectID as 1.3.6.1..., sysUpTime
 * in hundredths of a second.
 */
#include <net-snmp/net-snmp-config.h>
#include <net-snmp/net-snmp-includes.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "netutil.h"

#define OID_COUNT 7

/* In the order of the out buffers. */
static const char *const query_oids[OID_COUNT] = {
    ".1.3.6.1.2.1.2.2.1.6.1",     /* ifPhysAddress.1 */
    ".1.3.6.1.2.1.1.2.0",         /* sysObjectID.0 */
    ".1.3.6.1.2.1.1.1.0",         /* sysDescr.0 */
    ".1.3.6.1.2.1.1.5.0",         /* sysName.0 */
    ".1.3.6.1.2.1.1.6.0",         /* sysLocation.0 */
    ".1.3.6.1.2.1.25.3.2.1.3.1",  /* hrDeviceDescr.1 */
    ".1.3.6.1.2.1.1.3.0",         /* sysUpTime.0 */
};

static pthread_once_t snmp_once = PTHREAD_ONCE_INIT;

static void snmp_init_once(void)
{
    netsnmp_ds_set_boolean(NETSNMP_DS_LIBRARY_ID, NETSNMP_DS_LIB_DONT_READ_CONFIGS, 1);
    netsnmp_ds_set_boolean(NETSNMP_DS_LIBRARY_ID, NETSNMP_DS_LIB_DISABLE_PERSISTENT_LOAD, 1);
    netsnmp_ds_set_boolean(NETSNMP_DS_LIBRARY_ID, NETSNMP_DS_LIB_DISABLE_PERSISTENT_SAVE, 1);
    /* Numeric OIDs only: no MIB modules are loaded. */
    setenv("MIBS", "", 0);
    init_snmp("DLDPHUTS");
}

void dldphuts_snmp_init(void)
{
    pthread_once(&snmp_once, snmp_init_once);
}

/* "udp:host:port" or "udp6:[host]:port" for the session's peer name. */
static char *peer_name(const char *address)
{
    const char *port = getenv("DLDPHUTS_SNMP_PORT");
    size_t len;
    char *r;
    if (port == NULL || *port == 0)
        port = "161";
    len = strlen(address) + strlen(port) + 16;
    r = malloc(len);
    if (r == NULL)
        return NULL;
    if (address[0] == '[')
        snprintf(r, len, "udp6:%s:%s", address, port);
    else if (strchr(address, ':') != NULL)
        snprintf(r, len, "udp6:[%s]:%s", address, port);
    else
        snprintf(r, len, "udp:%s:%s", address, port);
    return r;
}

static void format_value(const netsnmp_variable_list *v, int index, char *text, size_t size)
{
    size_t i, o = 0;
    text[0] = 0;
    switch (v->type)
    {
    case ASN_OCTET_STR:
        if (index == 0)
        {
            for (i = 0; i < v->val_len && o + 4 < size; i++)
                o += snprintf(text + o, size - o, (i == 0) ? "%02X" : "-%02X", v->val.string[i]);
        }
        else
        {
            i = (v->val_len < size - 1) ? v->val_len : size - 1;
            memcpy(text, v->val.string, i);
            text[i] = 0;
        }
        break;
    case ASN_OBJECT_ID:
        for (i = 0; i < v->val_len / sizeof(oid) && o + 24 < size; i++)
            o += snprintf(text + o, size - o, (i == 0) ? "%lu" : ".%lu", (unsigned long)v->val.objid[i]);
        break;
    case ASN_TIMETICKS:
    case ASN_INTEGER:
    case ASN_COUNTER:
    case ASN_GAUGE:
        snprintf(text, size, "%lu", (unsigned long)*v->val.integer);
        break;
    default:
        /* noSuchObject / noSuchInstance: the value stays empty. */
        break;
    }
}

static int query_printer(netsnmp_session *setup, char **outs)
{
    netsnmp_session *ss = NULL;
    void *handle;
    netsnmp_pdu *pdu, *response = NULL;
    netsnmp_variable_list *v;
    oid name[MAX_OID_LEN];
    size_t name_len;
    char text[3001];
    int i, status, result = 0;

    handle = snmp_sess_open(setup);
    if (handle == NULL)
        return 0;
    ss = snmp_sess_session(handle);
    (void)ss;

    pdu = snmp_pdu_create(SNMP_MSG_GET);
    for (i = 0; i < OID_COUNT; i++)
    {
        name_len = MAX_OID_LEN;
        if (read_objid(query_oids[i], name, &name_len))
            snmp_add_null_var(pdu, name, name_len);
    }

    status = snmp_sess_synch_response(handle, pdu, &response);
    if (status == STAT_SUCCESS && response != NULL && response->errstat == SNMP_ERR_NOERROR)
    {
        result = 1;
        for (i = 0; i < OID_COUNT; i++)
            dldphuts_set_out(outs[i], "");
        for (v = response->variables, i = 0; v != NULL && i < OID_COUNT; v = v->next_variable, i++)
        {
            format_value(v, i, text, sizeof(text));
            dldphuts_set_out(outs[i], text);
        }
    }
    if (response != NULL)
        snmp_free_pdu(response);
    snmp_sess_close(handle);
    return result;
}

static void session_defaults(netsnmp_session *s, char *peer)
{
    snmp_sess_init(s);
    s->peername = peer;
    s->timeout = 1000000;   /* microseconds */
    s->retries = 1;
}

int Printer_GetInfo_From_Address(const char *szIn_Address, const char *szIn_Community,
                                 char *szOut_macAddress, char *szOut_sysOID, char *szOut_sysDescr,
                                 char *szOut_sysName, char *szOut_sysLocation,
                                 char *szOut_hrDeviceDescr, char *szOut_sysUpTime)
{
    char *outs[OID_COUNT] = { szOut_macAddress, szOut_sysOID, szOut_sysDescr, szOut_sysName,
                              szOut_sysLocation, szOut_hrDeviceDescr, szOut_sysUpTime };
    netsnmp_session s;
    char *peer;
    int result;

    if (szIn_Address == NULL || *szIn_Address == 0 || szIn_Community == NULL)
        return 0;
    dldphuts_snmp_init();
    peer = peer_name(szIn_Address);
    if (peer == NULL)
        return 0;
    session_defaults(&s, peer);
    s.version = SNMP_VERSION_2c;
    s.community = (u_char *)szIn_Community;
    s.community_len = strlen(szIn_Community);
    result = query_printer(&s, outs);
    free(peer);
    return result;
}

static pthread_mutex_t usm_lock = PTHREAD_MUTEX_INITIALIZER;

static void forget_user(const char *name)
{
    struct usmUser *u = usm_get_userList(), *next;
    while (u != NULL)
    {
        next = u->next;
        if (u->name != NULL && strcmp(u->name, name) == 0)
        {
            usm_remove_user(u);
            usm_free_user(u);
        }
        u = next;
    }
}

int PiGetInfoFromAddressSNMPv3(const char *szIn_Address, const char *szIn_UserName,
                               const char *szIn_AuthPassword, const char *szIn_PrivPassword,
                               const char *szIn_AuthAlgorithm, const char *szIn_PrivAlgorithm,
                               char *szOut_macAddress, char *szOut_sysOID, char *szOut_sysDescr,
                               char *szOut_sysName, char *szOut_sysLocation,
                               char *szOut_hrDeviceDescr, char *szOut_sysUpTime)
{
    char *outs[OID_COUNT] = { szOut_macAddress, szOut_sysOID, szOut_sysDescr, szOut_sysName,
                              szOut_sysLocation, szOut_hrDeviceDescr, szOut_sysUpTime };
    const char *auth = (szIn_AuthAlgorithm != NULL) ? szIn_AuthAlgorithm : "NoAuth";
    const char *priv = (szIn_PrivAlgorithm != NULL) ? szIn_PrivAlgorithm : "NoPriv";
    netsnmp_session s;
    char *peer;
    int result = 0;

    if (szIn_Address == NULL || *szIn_Address == 0 || szIn_UserName == NULL || *szIn_UserName == 0)
        return 0;
    dldphuts_snmp_init();
    peer = peer_name(szIn_Address);
    if (peer == NULL)
        return 0;
    session_defaults(&s, peer);
    s.version = SNMP_VERSION_3;
    s.securityName = (char *)szIn_UserName;
    s.securityNameLen = strlen(szIn_UserName);
    s.securityLevel = SNMP_SEC_LEVEL_NOAUTH;

    if (strcasecmp(auth, "NoAuth") != 0)
    {
        if (strcasecmp(auth, "MD5") == 0)
        {
            s.securityAuthProto = usmHMACMD5AuthProtocol;
            s.securityAuthProtoLen = USM_AUTH_PROTO_MD5_LEN;
        }
        else if (strcasecmp(auth, "SHA") == 0 || strcasecmp(auth, "SHA1") == 0)
        {
            s.securityAuthProto = usmHMACSHA1AuthProtocol;
            s.securityAuthProtoLen = USM_AUTH_PROTO_SHA_LEN;
        }
        else
            goto done;
        s.securityAuthKeyLen = USM_AUTH_KU_LEN;
        if (szIn_AuthPassword == NULL ||
            generate_Ku(s.securityAuthProto, s.securityAuthProtoLen, (const u_char *)szIn_AuthPassword,
                        strlen(szIn_AuthPassword), s.securityAuthKey, &s.securityAuthKeyLen) != SNMPERR_SUCCESS)
            goto done;
        s.securityLevel = SNMP_SEC_LEVEL_AUTHNOPRIV;

        if (strcasecmp(priv, "NoPriv") != 0)
        {
            if (strcasecmp(priv, "DES") == 0)
            {
                s.securityPrivProto = usmDESPrivProtocol;
                s.securityPrivProtoLen = USM_PRIV_PROTO_DES_LEN;
            }
            else if (strcasecmp(priv, "AES") == 0 || strcasecmp(priv, "AES128") == 0)
            {
                s.securityPrivProto = usmAESPrivProtocol;
                s.securityPrivProtoLen = USM_PRIV_PROTO_AES_LEN;
            }
            else
                goto done;
            s.securityPrivKeyLen = USM_PRIV_KU_LEN;
            if (szIn_PrivPassword == NULL ||
                generate_Ku(s.securityAuthProto, s.securityAuthProtoLen, (const u_char *)szIn_PrivPassword,
                            strlen(szIn_PrivPassword), s.securityPrivKey, &s.securityPrivKeyLen) != SNMPERR_SUCCESS)
                goto done;
            s.securityLevel = SNMP_SEC_LEVEL_AUTHPRIV;
        }
    }
    /* The library keeps the user's keys after a session; they are dropped so that the next query
     * takes the passwords it is given. */
    pthread_mutex_lock(&usm_lock);
    result = query_printer(&s, outs);
    forget_user(szIn_UserName);
    pthread_mutex_unlock(&usm_lock);

done:
    free(peer);
    return result;
}
