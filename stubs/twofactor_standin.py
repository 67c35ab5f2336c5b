#!/usr/bin/env python3
"""Stand-in for the Duo Auth API and the Yubico OTP validation server, sign-in services that are
not rebuilt here. It serves on loopback the two calls that the two-factor descriptors make:

    python3 stubs/twofactor_standin.py PORT IKEY SKEY PASSCODE

and prints the port it listens on (PORT 0 takes a free one). Duo: POST /auth/v2/auth, signed
with IKEY and SKEY, allows PASSCODE. Yubico: GET /wsapi/2.0/verify takes each well-formed OTP
once; a second use is REPLAYED_OTP."""
import base64, hashlib, hmac, json, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qsl, quote, urlparse

port, ikey, skey, passcode = sys.argv[1:5]
used = set()


class Handler(BaseHTTPRequestHandler):
    def answer(self, code, body, kind):
        data = body.encode()
        self.send_response(code)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        params = dict(parse_qsl(self.rfile.read(int(self.headers["Content-Length"] or 0)).decode()))
        canonical = "\n".join([self.headers["Date"], "POST", self.headers["Host"].lower(), self.path,
                               "&".join(f"{quote(k, '~')}={quote(v, '~')}" for k, v in sorted(params.items()))])
        signature = hmac.new(skey.encode(), canonical.encode(), hashlib.sha1).hexdigest()
        expected = "Basic " + base64.b64encode(f"{ikey}:{signature}".encode()).decode()
        if self.path != "/auth/v2/auth" or not hmac.compare_digest(expected, self.headers["Authorization"] or ""):
            return self.answer(401, json.dumps({"stat": "FAIL", "code": 40103, "message": "Invalid signature"}), "application/json")
        allowed = params.get("factor") == "passcode" and params.get("passcode") == passcode
        self.answer(200, json.dumps({"stat": "OK", "response": {"result": "allow" if allowed else "deny"}}), "application/json")

    def do_GET(self):
        query = dict(parse_qsl(urlparse(self.path).query))
        otp = query.get("otp", "")
        status = "BAD_OTP" if len(otp) != 44 or set(otp) - set("cbdefghijklnrtuv") else "REPLAYED_OTP" if otp in used else "OK"
        used.add(otp)
        self.answer(200, f"otp={otp}\r\nnonce={query.get('nonce', '')}\r\nstatus={status}\r\n", "text/plain")


server = HTTPServer(("localhost", int(port)), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
