/*
 * Stand-in for the vendor's network utility DLL (DLDPHUTS.dll): Printer_SendData_ViaPort9100,
 * which sends a file to the printer's raw job port in one connection.
 *   [DllImport("DLDPHUTS.dll", CharSet = CharSet.Ansi)]
 *   int Printer_SendData_ViaPort9100(string address, string filePath);
 * The address is an IPv4 or IPv6 address (brackets allowed) or a host name; the port is 9100, or
 * the one in the environment variable DLDPHUTS_RAW_PORT. Returns 1 when the whole file was sent.
 */
#include <netdb.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <sys/types.h>
#include <unistd.h>
#include "netutil.h"

static int connect_raw_port(const char *address)
{
    const char *port = getenv("DLDPHUTS_RAW_PORT");
    struct addrinfo hints, *res = NULL, *ai;
    struct timeval tv = { 10, 0 };
    char *host;
    size_t len;
    int fd = -1;

    if (port == NULL || *port == 0)
        port = "9100";
    host = strdup(address);
    if (host == NULL)
        return -1;
    len = strlen(host);
    if (len >= 2 && host[0] == '[' && host[len - 1] == ']')
    {
        memmove(host, host + 1, len - 2);
        host[len - 2] = 0;
    }
    memset(&hints, 0, sizeof(hints));
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, port, &hints, &res) == 0)
    {
        for (ai = res; ai != NULL; ai = ai->ai_next)
        {
            fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
            if (fd < 0)
                continue;
            setsockopt(fd, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof(tv));
            if (connect(fd, ai->ai_addr, ai->ai_addrlen) == 0)
                break;
            close(fd);
            fd = -1;
        }
        freeaddrinfo(res);
    }
    free(host);
    return fd;
}

int Printer_SendData_ViaPort9100(const char *szIn_Address, const char *szIn_FilePath)
{
    char *path;
    FILE *f = NULL;
    char buf[65536];
    size_t n, off;
    ssize_t w;
    int fd = -1, ok = 0;

    if (szIn_Address == NULL || *szIn_Address == 0 || szIn_FilePath == NULL)
        return 0;
    path = dldphuts_map_path(szIn_FilePath);
    if (path != NULL)
        f = fopen(path, "rb");
    if (f == NULL)
        goto done;
    fd = connect_raw_port(szIn_Address);
    if (fd < 0)
        goto done;
    ok = 1;
    while (ok && (n = fread(buf, 1, sizeof(buf), f)) > 0)
    {
        for (off = 0; off < n; off += (size_t)w)
        {
            w = send(fd, buf + off, n - off, MSG_NOSIGNAL);
            if (w <= 0)
            {
                ok = 0;
                break;
            }
        }
    }
    if (ferror(f))
        ok = 0;
    /* The printer takes the end of the connection as the end of the job. */
    shutdown(fd, SHUT_WR);

done:
    if (fd >= 0)
        close(fd);
    if (f != NULL)
        fclose(f);
    free(path);
    return ok;
}
