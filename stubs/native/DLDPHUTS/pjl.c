/* Stand-in for the PJL entry points of the vendor's DLDPHUTS.dll that 003_VELMEREN's e-mail page
 * calls (PiSetTargetPrinter, PiIsSendPJL, SendAndReceiveByUSB/ByNetwork in their plain, Wait and
 * NoWait forms, GetResultCommandUSB/Network, XSPEnc32AndBase64Enc).
 *
 * A plain printer device: it keeps the PJL variables of one printer in a table and answers the
 * commands from it, with no transport behind them.
 *   @PJL DEFAULT NAME = value   stores value (surrounding quotes dropped); no reply
 *   @PJL DINQUIRE NAME          replies the stored value, unquoted; nothing when it is unset
 *   @PJL IWAPWD NAME = "code"   replies RESULT=OK when code equals the stored NAME, else RESULT=NG
 * When the environment names a file in PJL_PRINTER_FILE, the table starts from its NAME=value
 * lines and is written back after every DEFAULT, so the settings outlive the process.
 * XSPEnc32AndBase64Enc: the vendor's cipher is not to be had; this one only Base64-encodes. */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef void (*result_cb)(int bIsCommand, int iIndex, const char *data, int isFinish);

#define MAX_VARS 64
#define NAME_LEN 64
#define VALUE_LEN 512
#define RESULT_LEN 1024 /* the callers' result buffer */

static char names[MAX_VARS][NAME_LEN];
static char values[MAX_VARS][VALUE_LEN];
static int count = -1; /* -1: not loaded yet */
static char target[256];
static result_cb cb_usb, cb_network;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void copy(char *dst, const char *src, size_t len, size_t size)
{
    if (len >= size)
        len = size - 1;
    memcpy(dst, src, len);
    dst[len] = 0;
}

static int find(const char *name)
{
    for (int i = 0; i < count; i++)
        if (strcasecmp(names[i], name) == 0)
            return i;
    return -1;
}

static void store(const char *name, const char *value)
{
    int i = find(name);
    if (i < 0) {
        if (count == MAX_VARS)
            return;
        i = count++;
        copy(names[i], name, strlen(name), NAME_LEN);
    }
    copy(values[i], value, strlen(value), VALUE_LEN);
}

static void load(void)
{
    const char *path = getenv("PJL_PRINTER_FILE");
    char line[NAME_LEN + VALUE_LEN + 2];
    count = 0;
    FILE *f = path && *path ? fopen(path, "r") : NULL;
    if (!f)
        return;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        char *eq = strchr(line, '=');
        if (eq && eq != line) {
            *eq = 0;
            store(line, eq + 1);
        }
    }
    fclose(f);
}

static void save(void)
{
    const char *path = getenv("PJL_PRINTER_FILE");
    FILE *f = path && *path ? fopen(path, "w") : NULL;
    if (!f)
        return;
    for (int i = 0; i < count; i++)
        fprintf(f, "%s=%s\n", names[i], values[i]);
    fclose(f);
}

static char *trim(char *s, char *end)
{
    while (s < end && (*s == ' ' || *s == '\t'))
        s++;
    while (end > s && (end[-1] == ' ' || end[-1] == '\t'))
        end--;
    *end = 0;
    return s;
}

/* Runs one command line; returns 1 and fills reply when the printer answers it. */
static int run(char *line, char *reply)
{
    char *s = trim(line, line + strlen(line));
    if (strncasecmp(s, "@PJL", 4) != 0)
        return 0;
    s = trim(s + 4, s + strlen(s));
    char *verb = s;
    s += strcspn(s, " \t");
    if (*s)
        *s++ = 0;
    char *name = s, *value = NULL, *eq = strchr(s, '=');
    if (eq) {
        *eq = 0;
        value = trim(eq + 1, eq + 1 + strlen(eq + 1));
        size_t n = strlen(value);
        if (n >= 2 && value[0] == '"' && value[n - 1] == '"') {
            value[n - 1] = 0;
            value++;
        }
    }
    name = trim(name, name + strlen(name));

    if (strcasecmp(verb, "DINQUIRE") == 0 || strcasecmp(verb, "INQUIRE") == 0) {
        int i = find(name);
        if (i < 0)
            return 0;
        copy(reply, values[i], strlen(values[i]), RESULT_LEN);
        return 1;
    }
    if ((strcasecmp(verb, "DEFAULT") == 0 || strcasecmp(verb, "SET") == 0) && value) {
        store(name, value);
        save();
        return 0;
    }
    if (strcasecmp(verb, "IWAPWD") == 0 && value) {
        int i = find(name);
        strcpy(reply, i >= 0 && strcmp(values[i], value) == 0 ? "RESULT=OK" : "RESULT=NG");
        return 1;
    }
    return 0;
}

/* Runs every CRLF-separated command of query. With a callback, each command is echoed and each
 * reply follows it, then the end is signalled; result, if given, gets the last reply. */
static void run_all(const char *query, result_cb cb, char *result)
{
    char reply[RESULT_LEN];
    int index = 0;
    const char *p = query ? query : "";
    pthread_mutex_lock(&lock);
    if (count < 0)
        load();
    while (*p) {
        size_t n = strcspn(p, "\r\n");
        char *line = malloc(n + 1);
        copy(line, p, n, n + 1);
        p += n;
        while (*p == '\r' || *p == '\n')
            p++;
        char *command = trim(line, line + n);
        if (*command) {
            if (cb)
                cb(1, index, command, 0);
            if (run(command, reply)) {
                if (cb)
                    cb(0, index, reply, 0);
                if (result)
                    strcpy(result, reply);
            }
            index++;
        }
        free(line);
    }
    if (cb)
        cb(0, index, "", 1);
    pthread_mutex_unlock(&lock);
}

int PiSetTargetPrinter(const char *printerName)
{
    copy(target, printerName ? printerName : "", printerName ? strlen(printerName) : 0, sizeof target);
    return target[0] != 0;
}

int PiIsSendPJL(void)
{
    return target[0] != 0;
}

static int send_receive(int connected, const char *query, char *result)
{
    if (!connected)
        return 0;
    if (result)
        result[0] = 0;
    run_all(query, NULL, result);
    return 1;
}

int SendAndReceiveByUSB(const char *port, const char *query, char *result)
{
    return send_receive(PiIsSendPJL(), query, result);
}

void SendAndReceiveByUSBNoWait(const char *port, const char *query)
{
    send_receive(PiIsSendPJL(), query, NULL);
}

void GetResultCommandUSB(result_cb callback)
{
    cb_usb = callback;
}

void SendAndReceiveByUSBWait(const char *port, const char *query)
{
    if (PiIsSendPJL())
        run_all(query, cb_usb, NULL);
}

/* port is the printer's address: without one there is no printer to talk to. */
int SendAndReceiveByNetwork(const char *port, const char *query, char *result)
{
    return send_receive(port && *port, query, result);
}

void SendAndReceiveByNetworkNoWait(const char *port, const char *query)
{
    send_receive(port && *port, query, NULL);
}

void GetResultCommandNetwork(result_cb callback)
{
    cb_network = callback;
}

void SendAndReceiveByNetworkWait(const char *port, const char *query)
{
    if (port && *port)
        run_all(query, cb_network, NULL);
}

/* Writes the Base64 form of password into output (the callers' 260 bytes) and returns its length. */
int XSPEnc32AndBase64Enc(const char *password, unsigned char *output)
{
    static const char b64[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    const unsigned char *in = (const unsigned char *)(password ? password : "");
    size_t n = strlen((const char *)in), o = 0;
    if (n > 192)
        n = 192;
    for (size_t i = 0; i < n; i += 3) {
        unsigned v = in[i] << 16 | (i + 1 < n ? in[i + 1] << 8 : 0) | (i + 2 < n ? in[i + 2] : 0);
        output[o++] = b64[v >> 18 & 63];
        output[o++] = b64[v >> 12 & 63];
        output[o++] = i + 1 < n ? b64[v >> 6 & 63] : '=';
        output[o++] = i + 2 < n ? b64[v & 63] : '=';
    }
    return (int)o;
}
