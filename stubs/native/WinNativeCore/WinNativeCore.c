/*
 * Stand-in for the vendor's native WinNativeCore.dll, as PelreLin (010) calls it
 * (Model/Native/Core/NativeMethods.cs: StdCall, which x86-64 ignores, and CharSet.Unicode, so
 * strings are UTF-16 here).
 *
 * WIA: no scanner can be reached here, so a device is described by one line of a small device
 * file: the file named by the environment variable WNC_DEVICE_FILE, else WinNativeCore.devices
 * beside this library. Each line holds five TAB-separated fields:
 *   device id, description (WIA property 4), name (7), model (38916), friendly name (38920)
 * Lines starting with '#' are comments. A device with an empty model has no model property.
 * Example: a USB device "ABC-100 (USB)", a LAN device "ABC-100 (NETWORK)", a WSD device with a
 * model and friendly name.
 *
 * WncEncodeFile/WncDecodeFile copy the file unchanged (settings files ship plain).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FIELD_COUNT 5
#define PROP_DESCRIPTION 4u
#define PROP_NAME 7u
#define PROP_MODELNAME 38916u
#define PROP_FRIENDLYNAME 38920u

typedef struct {
    char *field[FIELD_COUNT];
} WncDevice;

/* UTF-16 (as Mono passes CharSet.Unicode strings) to a new UTF-8 string. */
static char *utf16_to_utf8(const uint16_t *s)
{
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *p = out;
    if (!out) return NULL;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        }
        if (c < 0x80) { *p++ = (char)c; }
        else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | (c >> 18); *p++ = 0x80 | ((c >> 12) & 0x3F); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return out;
}

/* UTF-8 to UTF-16 into out (room for size units, NUL included); returns the units needed
   without the NUL. */
static size_t utf8_to_utf16(const char *s, uint16_t *out, size_t size)
{
    const unsigned char *p = (const unsigned char *)s;
    size_t n = 0;
    while (*p) {
        uint32_t c = *p++;
        if (c >= 0xF0) { c = ((c & 0x07) << 18) | ((p[0] & 0x3F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
        else if (c >= 0xE0) { c = ((c & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0) { c = ((c & 0x1F) << 6) | (p[0] & 0x3F); p += 1; }
        if (c >= 0x10000) {
            if (n + 2 < size) { out[n] = 0xD800 + ((c - 0x10000) >> 10); out[n + 1] = 0xDC00 + ((c - 0x10000) & 0x3FF); }
            n += 2;
        } else {
            if (n + 1 < size) out[n] = (uint16_t)c;
            n += 1;
        }
    }
    if (size > 0) out[n < size ? n : size - 1] = 0;
    return n;
}

/* The device file: WNC_DEVICE_FILE, else WinNativeCore.devices beside this library. */
static FILE *open_device_file(void)
{
    const char *env = getenv("WNC_DEVICE_FILE");
    if (env && *env) return fopen(env, "r");

    Dl_info info;
    if (!dladdr((void *)open_device_file, &info) || !info.dli_fname) return NULL;
    char path[4096];
    snprintf(path, sizeof path, "%s", info.dli_fname);
    char *slash = strrchr(path, '/');
    size_t dir = slash ? (size_t)(slash - path + 1) : 0;
    snprintf(path + dir, sizeof path - dir, "%s", "WinNativeCore.devices");
    return fopen(path, "r");
}

void *WncWiaCreateDevice(const uint16_t *deviceId)
{
    if (!deviceId) return NULL;
    char *id = utf16_to_utf8(deviceId);
    FILE *f = open_device_file();
    WncDevice *dev = NULL;
    char line[4096];
    while (id && f && !dev && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '#' || line[0] == 0) continue;
        char *field[FIELD_COUNT] = { 0 };
        char *p = line;
        for (int i = 0; i < FIELD_COUNT && p; i++) {
            field[i] = p;
            p = strchr(p, '\t');
            if (p) *p++ = 0;
        }
        if (strcmp(field[0], id) != 0) continue;
        dev = calloc(1, sizeof *dev);
        for (int i = 0; dev && i < FIELD_COUNT; i++) dev->field[i] = strdup(field[i] ? field[i] : "");
    }
    if (f) fclose(f);
    free(id);
    return dev;
}

void WncWiaDeleteDevice(void *device)
{
    WncDevice *dev = device;
    if (!dev) return;
    for (int i = 0; i < FIELD_COUNT; i++) free(dev->field[i]);
    free(dev);
}

/* Copies text into str (size units); returns its length, or the size it needs when it does not
   fit, or -1 when there is nothing to read. */
static int write_text(const char *text, uint16_t *str, uint32_t size)
{
    if (!text || !*text || !str) return -1;
    size_t n = utf8_to_utf16(text, str, size);
    return n < size ? (int)n : (int)n + 1;
}

/* The value of a property: description, name, and the private model and friendly name. */
int WncWiaReadPropertyBstr(void *device, uint32_t propId, uint16_t *str, uint32_t size)
{
    WncDevice *dev = device;
    if (!dev) return -1;
    switch (propId) {
    case PROP_DESCRIPTION: return write_text(dev->field[1], str, size);
    case PROP_NAME: return write_text(dev->field[2], str, size);
    case PROP_MODELNAME: return write_text(dev->field[3], str, size);
    case PROP_FRIENDLYNAME: return write_text(dev->field[4], str, size);
    default: return -1;
    }
}

/* The name of a property the device has; the private ones exist only when they have a value. */
int WncWiaReadPropertyName(void *device, uint32_t propId, uint16_t *str, uint32_t size)
{
    WncDevice *dev = device;
    if (!dev) return -1;
    switch (propId) {
    case PROP_DESCRIPTION: return write_text("Description", str, size);
    case PROP_NAME: return write_text("Name", str, size);
    case PROP_MODELNAME: return *dev->field[3] ? write_text("Model name", str, size) : -1;
    case PROP_FRIENDLYNAME: return *dev->field[4] ? write_text("Friendly name", str, size) : -1;
    default: return -1;
    }
}

static void copy_file(const uint16_t *dst, const uint16_t *src)
{
    if (!dst || !src) return;
    char *d = utf16_to_utf8(dst), *s = utf16_to_utf8(src);
    FILE *in = s ? fopen(s, "rb") : NULL;
    FILE *out = (in && d) ? fopen(d, "wb") : NULL;
    char buf[65536];
    size_t n;
    while (out && (n = fread(buf, 1, sizeof buf, in)) > 0) fwrite(buf, 1, n, out);
    if (out) fclose(out);
    if (in) fclose(in);
    free(d);
    free(s);
}

void WncEncodeFile(const uint16_t *dst, const uint16_t *src)
{
    copy_file(dst, src);
}

void WncDecodeFile(const uint16_t *dst, const uint16_t *src)
{
    copy_file(dst, src);
}
