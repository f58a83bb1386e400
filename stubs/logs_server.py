#!/usr/bin/env python3
"""Stand-in for the logs server, not the real one: serves on 127.0.0.1 at the port given as the
first argument, takes the form POST that the error log sends, decodes its xmlData field, appends it
to the file named as the second argument, prints it and answers 200.

    python3 stubs/logs_server.py 8099 reports.xml
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8", "replace")
        xml_data = parse_qs(body).get("xmlData", [""])[0]
        with open(sys.argv[2], "a", encoding="utf-8") as reports:
            reports.write(xml_data + "\n")
        print(xml_data, flush=True)
        self.send_response(200)
        self.end_headers()


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
