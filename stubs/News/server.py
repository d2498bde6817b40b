#!/usr/bin/env python3
"""Stand-in for the app's news server: serves the files of one folder by the request's path,
whatever host the request names (the app reaches it as its http_proxy).
Usage: server.py PORT FOLDER"""
import http.server, os, sys, urllib.parse

folder = os.path.abspath(sys.argv[2])


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = os.path.join(folder, urllib.parse.urlsplit(self.path).path.lstrip("/"))
        if not os.path.abspath(path).startswith(folder + os.sep) or not os.path.isfile(path):
            self.send_error(404)
            return
        body = open(path, "rb").read()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


http.server.HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
