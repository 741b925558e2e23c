#!/usr/bin/env python3
"""Stand-in for the widget repository server, on 127.0.0.1.

It serves the files under site/ over HTTP, as the repository does: the widget catalogue
(widgetCatalogue.json, the URL of ClonerSetting.ini's [GENERAL] WidgetCatalog), and for each app
its JSON (apps/<ID>/app.json), icon (icon.png) and package (package.zip, a zip whose widget.json
gives the app's entry in a printer's app list).

Start: python3 stubs/repository/repository.py [--port 8093]. It runs until stopped.
"""

import argparse
import functools
import os
import sys
import threading
from http.server import SimpleHTTPRequestHandler, ThreadingHTTPServer

SITE = os.path.join(os.path.dirname(os.path.abspath(__file__)), "site")


def main(argv=None):
    p = argparse.ArgumentParser(description=__doc__.split("\n\n")[0])
    p.add_argument("--port", type=int, default=8093)
    p.add_argument("--site", default=SITE, help="folder of the files served")
    p.add_argument("--stop-at-stdin-end", action="store_true",
                   help="stop when standard input ends (for a parent process holding a pipe)")
    args = p.parse_args(argv)
    handler = functools.partial(SimpleHTTPRequestHandler, directory=args.site)
    server = ThreadingHTTPServer(("127.0.0.1", args.port), handler)
    server.daemon_threads = True
    print("repository: serving %s on http://127.0.0.1:%d/" % (args.site, args.port), flush=True)
    if args.stop_at_stdin_end:
        threading.Thread(target=lambda: (sys.stdin.read(), server.shutdown()), daemon=True).start()
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
