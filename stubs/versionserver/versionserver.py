#!/usr/bin/env python3
"""Stand-in for the program's version server (MainForm.VersionUrl): answers every GET with a
version text. Usage: versionserver.py [VERSION [PORT]]  (defaults: 99.0 and 80, on 127.0.0.1)."""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

VERSION = sys.argv[1] if len(sys.argv) > 1 else "99.0"
PORT = int(sys.argv[2]) if len(sys.argv) > 2 else 80


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        body = (VERSION + "\n").encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
