#!/usr/bin/env python3
"""Stand-in for the game's nickname web server (hide.php).

POST hide.php with form fields `type` and `name`: `check` answers `exist` for a stored name (`none` otherwise),
`add` stores the name. Names are kept in a file beside this script (nickserver.names). Listens on 127.0.0.1,
port 8087 unless given as the first argument.
"""
import os
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

NAMES = os.path.join(os.path.dirname(os.path.abspath(__file__)), "nickserver.names")
lock = threading.Lock()


def load():
    if not os.path.exists(NAMES):
        return set()
    with open(NAMES, encoding="utf-8") as f:
        return {line.rstrip("\n") for line in f if line.strip()}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        length = int(self.headers.get("Content-Length", 0))
        form = parse_qs(self.rfile.read(length).decode("utf-8"), keep_blank_values=True)
        kind = form.get("type", [""])[0]
        name = form.get("name", [""])[0]
        with lock:
            names = load()
            if kind == "check":
                answer = "exist" if name in names else "none"
            elif kind == "add" and name:
                if name not in names:
                    with open(NAMES, "a", encoding="utf-8") as f:
                        f.write(name + "\n")
                answer = "ok"
            else:
                answer = "error"
        body = answer.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8087
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
