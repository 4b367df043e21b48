#!/usr/bin/env python3
"""Stand-in analytics collector (not the real service): takes the hits that the service
eSfUpdateService sends to /collect, prints each one and appends it, as a JSON line, to the file
given (default stubs/hits.log).

    python3 stubs/collector.py [port] [file]      (default 18083, on 127.0.0.1)
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        hit = {k: v[0] for k, v in parse_qs(self.rfile.read(length).decode()).items()}
        line = json.dumps(dict(hit, path=self.path), ensure_ascii=False)
        print(line, flush=True)
        with open(HITS, "a", encoding="utf-8") as f:
            f.write(line + "\n")
        self.send_response(200)
        self.send_header("Content-Length", "0")
        self.end_headers()


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18083
    HITS = sys.argv[2] if len(sys.argv) > 2 else "stubs/hits.log"
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
