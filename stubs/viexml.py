"""Stand-in for the cloud results service (viexml.php) that ImpinjListener posts reads to in
mode 4. Listens on 127.0.0.1 (port from the command line, default 8080), prints the form fields
kausi, kisa and data of each POST to /viexml.php, and answers 200 with a text made of them."""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs


class Palvelu(BaseHTTPRequestHandler):
    def do_POST(self):
        runko = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("ascii")
        kentat = {k: v[0] for k, v in parse_qs(runko).items()}
        if self.path != "/viexml.php":
            self.send_error(404)
            return
        vastaus = "OK;{};{};{}".format(kentat.get("kausi"), kentat.get("kisa"), kentat.get("data"))
        print(vastaus, flush=True)
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.end_headers()
        self.wfile.write(vastaus.encode("ascii"))


HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8080), Palvelu).serve_forever()
