#!/usr/bin/env python3
"""Stand-in for a network printer that hosts apps ("widgets"), on 127.0.0.1.

It stands in for the three faces of the printer the client programs talk to:

* HTTP (--http-port): GET /data/data0005.bin gives the printer's device info and installed apps
  as JSON; GET /data/data0006.bin gives its data backup (a command file body that restores the
  installed apps). With --login USER:PASSWORD both answer 401 (Basic) without that login.
* The raw job port (--raw-port, the printer's port 9100): takes one command file per connection
  (UEL, "@PJL ENTER LANGUAGE=DOWNLOAD", 64-byte binary header, WOPS records, UEL), checks the
  header's device name and both checksums, applies its install, update and delete records (and
  the delete-all of a restore) to its app list, then restarts: the SNMP agent stops and starts
  again, so sysUpTime starts from zero.
* SNMP v2c and v3 (--snmp-port): Debian's snmpd with a generated configuration answers the MAC
  (ifPhysAddress.1), sysObjectID, sysDescr, sysName, sysLocation, hrDeviceDescr.1 and sysUpTime.

The wire values are those of 005_ClonerMetro/src/Common/CommandFile/WOPS_DEFINE.cs. An install
package is a zip file; a "widget.json" inside it gives the app's entry in the app list (names,
flags), to which the printer adds the ID and version of the install record.

Start: python3 stubs/printer/printer.py --http-port 8092 --raw-port 9100 --snmp-port 16161
(see --help). It runs until stopped (Ctrl+C or SIGTERM).
"""

import argparse
import email.utils
import base64
import io
import json
import os
import shutil
import signal
import socketserver
import struct
import subprocess
import sys
import tempfile
import threading
import time
import zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))

# E_WOPS_CMD and E_WOPS_DTYPE (WOPS_DEFINE.cs)
WOPS_CMD_START, WOPS_CMD_END, WOPS_CMD_INSTALL, WOPS_CMD_UPGRADE, WOPS_CMD_DELETE = 1, 2, 3, 4, 5
WOPS_DTYPE_WIDGET, WOPS_DTYPE_ALL = 1, 2

UEL = b"\x1b%-12345X"
PJL_ENTER_DOWNLOAD = b"@PJL ENTER LANGUAGE=DOWNLOAD\r\n"
HEADER_SIZE = 64
DEVICE_EXTENSION = 0x00100009
WIDGET_ID_SIZE = 8


def log(text):
    sys.stderr.write("printer: %s\n" % text)
    sys.stderr.flush()


def checksum(data):
    """Sum of the big-endian 32-bit words, modulo 2^32 (a short last word is read as it stands)."""
    total = 0
    for i in range(0, len(data), 4):
        total += int.from_bytes(data[i:i + 4], "big")
    return total & 0xFFFFFFFF


def version_of(ver):
    return {"Major": str(ver[0]), "Minor": str(ver[1]), "Revision": str(ver[2])}


class CommandFileError(Exception):
    pass


def parse_command_file(data, device_name):
    """Checks a command file and returns its WOPS records as dicts."""
    if not data.startswith(UEL):
        raise CommandFileError("no UEL at the start")
    pos = len(UEL)
    if data[pos:pos + len(PJL_ENTER_DOWNLOAD)] != PJL_ENTER_DOWNLOAD:
        raise CommandFileError("no @PJL ENTER LANGUAGE=DOWNLOAD")
    pos += len(PJL_ENTER_DOWNLOAD)
    header = data[pos:pos + HEADER_SIZE]
    if len(header) != HEADER_SIZE:
        raise CommandFileError("short binary header")
    if checksum(header[:60]) != struct.unpack(">I", header[60:64])[0]:
        raise CommandFileError("binary header checksum is wrong")
    name = header[:16].split(b"\x00", 1)[0].decode("utf-8", "replace")
    if name != device_name:
        raise CommandFileError("device name %r is not this printer's %r" % (name, device_name))
    extension, _number, _offset, size_wops, sum_wops = struct.unpack(">iiiiI", header[32:52])
    if extension != DEVICE_EXTENSION:
        raise CommandFileError("device extension 0x%08x" % extension)
    pos += HEADER_SIZE
    wops = data[pos:pos + size_wops]
    if len(wops) != size_wops or size_wops % 4 != 0:
        raise CommandFileError("WOPS part is not %d bytes" % size_wops)
    if checksum(wops) != sum_wops:
        raise CommandFileError("WOPS checksum is wrong")
    if data[pos + size_wops:] != UEL:
        raise CommandFileError("no UEL at the end")
    return parse_wops(wops)


def parse_wops(wops):
    records = []
    pos = 0

    def take(n):
        nonlocal pos
        if pos + n > len(wops):
            raise CommandFileError("WOPS record runs past the end")
        chunk = wops[pos:pos + n]
        pos += n
        return chunk

    cmd = struct.unpack(">i", take(4))[0]
    if cmd != WOPS_CMD_START:
        raise CommandFileError("WOPS part does not begin with START")
    take(16)
    while True:
        cmd = struct.unpack(">i", take(4))[0]
        if cmd == WOPS_CMD_END:
            take(16)
            break
        dtype = struct.unpack(">i", take(4))[0]
        if cmd == WOPS_CMD_DELETE and dtype == WOPS_DTYPE_ALL:
            take(32)
            records.append({"cmd": cmd, "dtype": dtype})
        elif cmd == WOPS_CMD_DELETE and dtype == WOPS_DTYPE_WIDGET:
            wid = take(WIDGET_ID_SIZE).decode("utf-8", "replace")
            take(12)
            records.append({"cmd": cmd, "dtype": dtype, "id": wid})
        elif cmd in (WOPS_CMD_INSTALL, WOPS_CMD_UPGRADE) and dtype == WOPS_DTYPE_WIDGET:
            wid = take(WIDGET_ID_SIZE).decode("utf-8", "replace")
            ver = struct.unpack(">iii", take(12))
            frmwk = struct.unpack(">iii", take(12))
            compress, encrypt = struct.unpack(">ii", take(8))
            take(12)
            size = struct.unpack(">i", take(4))[0]
            package = take(size)
            records.append({"cmd": cmd, "dtype": dtype, "id": wid, "version": ver,
                            "framework": frmwk, "compress": compress, "encrypt": encrypt,
                            "package": package})
        else:
            raise CommandFileError("unknown WOPS record cmd=%d dtype=%d" % (cmd, dtype))
    if any(wops[pos:]):
        raise CommandFileError("data after the END record")
    return records


def build_command_body(device_name, records_bytes):
    """Binary header + WOPS part (START, records, END, zero padding): the data backup's form."""
    wops = struct.pack(">i16x", WOPS_CMD_START) + records_bytes + struct.pack(">i16x", WOPS_CMD_END)
    wops += b"\x00" * (-len(wops) % 4)
    name = device_name.encode("utf-8")
    name = name[:15] + b"\x00" if len(name) > 16 else name.ljust(16, b"\x00")
    header = name + b"\x00" * 16 + struct.pack(">iiiiIii", DEVICE_EXTENSION, 0, 0, len(wops),
                                               checksum(wops), 0, 0)
    return header + struct.pack(">I", checksum(header)) + wops


class Printer:
    """The printer's state: device info, installed apps and their packages, and its SNMP agent."""

    def __init__(self, args):
        self.args = args
        self.lock = threading.RLock()
        self.state_dir = args.state_dir or tempfile.mkdtemp(prefix="printer-")
        os.makedirs(os.path.join(self.state_dir, "packages"), exist_ok=True)
        self.info_path = os.path.join(self.state_dir, "data0005.json")
        if not os.path.exists(self.info_path):
            shutil.copyfile(args.apps, self.info_path)
        with open(self.info_path, encoding="utf-8") as f:
            self.info = json.load(f)
        self.snmpd = None
        self.restarts = 0

    # ---- apps ----
    def save(self):
        tmp = self.info_path + ".tmp"
        with open(tmp, "w", encoding="utf-8") as f:
            json.dump(self.info, f, ensure_ascii=False, indent=1)
        os.replace(tmp, self.info_path)

    def widgets(self):
        return self.info.setdefault("Widget", [])

    def package_path(self, wid):
        return os.path.join(self.state_dir, "packages", wid.encode("utf-8").hex() + ".bin")

    def apply(self, records):
        with self.lock:
            for r in records:
                widgets = self.widgets()
                if r["cmd"] == WOPS_CMD_DELETE and r["dtype"] == WOPS_DTYPE_ALL:
                    # All apps installed through this port; the built-in ones stay.
                    installed = [w for w in widgets if os.path.exists(self.package_path(w["ID"]))]
                    for w in installed:
                        os.remove(self.package_path(w["ID"]))
                    widgets[:] = [w for w in widgets if w not in installed]
                    log("deleted all installed apps")
                elif r["cmd"] == WOPS_CMD_DELETE:
                    if os.path.exists(self.package_path(r["id"])):
                        os.remove(self.package_path(r["id"]))
                    widgets[:] = [w for w in widgets if w.get("ID") != r["id"]]
                    log("deleted %s" % r["id"])
                else:
                    entry = self.entry_from_package(r["package"])
                    entry["ID"] = r["id"]
                    entry["Version"] = version_of(r["version"])
                    old = [i for i, w in enumerate(widgets) if w.get("ID") == r["id"]]
                    if old:
                        widgets[old[0]] = entry
                    else:
                        widgets.append(entry)
                    with open(self.package_path(r["id"]), "wb") as f:
                        f.write(r["package"])
                    log("%s %s %s" % ("updated" if r["cmd"] == WOPS_CMD_UPGRADE else "installed",
                                      r["id"], "%d.%d.%d" % r["version"]))
            self.save()

    @staticmethod
    def entry_from_package(package):
        try:
            with zipfile.ZipFile(io.BytesIO(package)) as z:
                with z.open("widget.json") as f:
                    entry = json.load(f)
                    if isinstance(entry, dict):
                        return entry
        except (zipfile.BadZipFile, KeyError, ValueError):
            pass
        return {}

    def data0005(self):
        with self.lock:
            return json.dumps(self.info, ensure_ascii=False).encode("utf-8")

    def data0006(self):
        """The data backup: delete the installed apps, then install each of them again."""
        with self.lock:
            body = struct.pack(">ii32x", WOPS_CMD_DELETE, WOPS_DTYPE_ALL)
            for w in self.widgets():
                path = self.package_path(w["ID"])
                if not os.path.exists(path):
                    continue
                with open(path, "rb") as f:
                    package = f.read()
                ver = w.get("Version", {})
                ver = [int(ver.get(k, 0)) for k in ("Major", "Minor", "Revision")]
                frmwk = self.info.get("Device Info", {}).get("Framework", {})
                frmwk = [int(frmwk.get(k, 0)) for k in ("Major", "Minor", "Revision")]
                body += struct.pack(">ii", WOPS_CMD_INSTALL, WOPS_DTYPE_WIDGET)
                body += w["ID"].encode("utf-8")[:WIDGET_ID_SIZE].ljust(WIDGET_ID_SIZE, b"\x00")
                body += struct.pack(">iii", *ver) + struct.pack(">iii", *frmwk)
                body += struct.pack(">ii12xi", 1, 0, len(package)) + package
            return build_command_body(self.args.device_name, body)

    # ---- SNMP agent ----
    def snmpd_config(self):
        a = self.args
        mac = a.mac.replace(":", "").replace("-", "")
        lines = [
            "agentaddress udp:127.0.0.1:%d" % a.snmp_port,
            "rocommunity %s 127.0.0.1" % a.community,
            "sysName %s" % a.sys_name,
            "sysLocation %s" % a.sys_location,
            "sysDescr %s" % a.sys_descr,
            "sysObjectID %s" % a.sys_oid,
            "override .1.3.6.1.2.1.2.2.1.6.1 octet_str 0x%s" % mac,
            "override .1.3.6.1.2.1.25.3.2.1.3.1 octet_str \"%s\"" % a.hr_device_descr,
        ]
        if a.v3_user:
            level = "noauth"
            create = "createUser %s" % a.v3_user
            if a.v3_auth:
                alg, password = a.v3_auth.split(":", 1)
                create += " %s %s" % (alg, password)
                level = "auth"
                if a.v3_priv:
                    alg, password = a.v3_priv.split(":", 1)
                    create += " %s %s" % (alg, password)
                    level = "priv"
            lines += [create, "rouser %s %s" % (a.v3_user, level)]
        return "\n".join(lines) + "\n"

    def start_snmpd(self):
        conf_dir = os.path.join(self.state_dir, "snmp")
        shutil.rmtree(conf_dir, ignore_errors=True)
        os.makedirs(conf_dir)
        conf = os.path.join(conf_dir, "snmpd.conf")
        with open(conf, "w") as f:
            f.write(self.snmpd_config())
        env = dict(os.environ, SNMP_PERSISTENT_DIR=conf_dir, MIBS="", MIBDIRS=conf_dir)

        self.snmpd = subprocess.Popen(
            [self.args.snmpd, "-f", "-Lf", os.path.join(conf_dir, "snmpd.log"), "-C", "-c", conf,
             "-I", "-interfaces,hrDevice"], env=env, stdin=subprocess.DEVNULL,
            stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)
        log("SNMP agent (pid %d) on udp 127.0.0.1:%d" % (self.snmpd.pid, self.args.snmp_port))

    def stop_snmpd(self):
        if self.snmpd is not None and self.snmpd.poll() is None:
            self.snmpd.terminate()
            try:
                self.snmpd.wait(5)
            except subprocess.TimeoutExpired:
                self.snmpd.kill()
                self.snmpd.wait()
        self.snmpd = None

    def restart(self):
        with self.lock:
            log("restarting")
            self.stop_snmpd()
            time.sleep(self.args.restart_seconds)
            self.start_snmpd()
            self.restarts += 1


def make_http_handler(printer):
    login = printer.args.login

    class Handler(BaseHTTPRequestHandler):
        protocol_version = "HTTP/1.1"

        def log_message(self, fmt, *a):
            log("http " + fmt % a)

        def authorized(self):
            if not login:
                return True
            value = self.headers.get("Authorization", "")
            if value.startswith("Basic "):
                try:
                    return base64.b64decode(value[6:]).decode("utf-8") == login
                except ValueError:
                    return False
            return False

        def send(self, code, body, ctype="application/octet-stream", extra=None):
            self.send_response(code)
            self.send_header("Content-Type", ctype)
            self.send_header("Content-Length", str(len(body)))
            for k, v in (extra or {}).items():
                self.send_header(k, v)
            self.end_headers()
            if self.command != "HEAD":
                self.wfile.write(body)

        def do_GET(self):
            path = self.path.split("?", 1)[0]
            pages = {"/data/data0005.bin": printer.data0005, "/data/data0006.bin": printer.data0006}
            if path not in pages:
                self.send(404, b"not found", "text/plain")
            elif not self.authorized():
                self.send(401, b"login required", "text/plain",
                          {"WWW-Authenticate": 'Basic realm="printer"'})
            else:
                # Generated on each request, so it is always as new as the request.
                self.send(200, pages[path](), extra={
                    "Last-Modified": email.utils.formatdate(time.time(), usegmt=True)})

        do_HEAD = do_GET

    return Handler


def make_raw_handler(printer):
    class Handler(socketserver.BaseRequestHandler):
        def handle(self):
            chunks = []
            while True:
                chunk = self.request.recv(65536)
                if not chunk:
                    break
                chunks.append(chunk)
            data = b"".join(chunks)
            log("raw port: job of %d bytes" % len(data))
            try:
                records = parse_command_file(data, printer.args.device_name)
            except CommandFileError as e:
                log("raw port: job rejected: %s" % e)
                return
            printer.apply(records)
            printer.restart()

    return Handler


class RawServer(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main(argv=None):
    p = argparse.ArgumentParser(description=__doc__.split("\n\n")[0])
    p.add_argument("--http-port", type=int, default=8092)
    p.add_argument("--raw-port", type=int, default=9100)
    p.add_argument("--snmp-port", type=int, default=16161)
    p.add_argument("--login", help="USER:PASSWORD the HTTP files need (none: open)")
    p.add_argument("--apps", default=os.path.join(HERE, "data0005.json"),
                   help="device info and installed apps at the start (JSON)")
    p.add_argument("--state-dir", help="folder that keeps the app list and packages")
    p.add_argument("--device-name", default="KJSMRT-AIO-AG-B",
                   help="device name the command file header must carry")
    p.add_argument("--community", default="public")
    p.add_argument("--v3-user", default="admin")
    p.add_argument("--v3-auth", default="SHA:authpass123", help="ALG:PASSWORD (MD5 or SHA)")
    p.add_argument("--v3-priv", default="AES:privpass123", help="ALG:PASSWORD (DES or AES)")
    p.add_argument("--mac", default="00-80-92-4A-10-01")
    p.add_argument("--sys-oid", default=".1.3.6.1.4.1.99999.1.5")
    p.add_argument("--sys-name", default="OfficePrinter")
    p.add_argument("--sys-location", default="Office")
    p.add_argument("--sys-descr", default="Printer;Kaiji, ESS 1.2.3")
    p.add_argument("--hr-device-descr", default="Kaiji; Controller 1.2.3")
    p.add_argument("--restart-seconds", type=float, default=3.0)
    p.add_argument("--snmpd", default=shutil.which("snmpd") or "/usr/sbin/snmpd")
    p.add_argument("--stop-at-stdin-end", action="store_true",
                   help="stop when standard input ends (for a parent process holding a pipe)")
    args = p.parse_args(argv)

    printer = Printer(args)
    printer.start_snmpd()
    http = ThreadingHTTPServer(("127.0.0.1", args.http_port), make_http_handler(printer))
    http.daemon_threads = True
    raw = RawServer(("127.0.0.1", args.raw_port), make_raw_handler(printer))
    for server in (http, raw):
        threading.Thread(target=server.serve_forever, daemon=True).start()
    log("HTTP on 127.0.0.1:%d, raw job port on 127.0.0.1:%d, state in %s"
        % (args.http_port, args.raw_port, printer.state_dir))

    stop = threading.Event()
    signal.signal(signal.SIGTERM, lambda *_: stop.set())
    signal.signal(signal.SIGINT, lambda *_: stop.set())
    if args.stop_at_stdin_end:
        threading.Thread(target=lambda: (sys.stdin.read(), stop.set()), daemon=True).start()
    try:
        while not stop.wait(0.5):
            pass
    finally:
        http.shutdown()
        raw.shutdown()
        printer.stop_snmpd()


if __name__ == "__main__":
    main()
