# Stand-in for the beta upload server, which can't be had here. upload_server.py PORT FOLDER saves each
# multipart POST's file in FOLDER, prints its name and answers 200; anything else gets 400.
import email, email.policy, os, sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        form = b"Content-Type: " + self.headers["Content-Type"].encode() + b"\r\n\r\n" + self.rfile.read(int(self.headers["Content-Length"]))
        files = [part for part in email.message_from_bytes(form, policy=email.policy.HTTP).iter_parts() if part.get_filename()]
        for part in files:
            name = os.path.basename(part.get_filename())
            open(os.path.join(sys.argv[2], name), "wb").write(part.get_payload(decode=True))
            print(name, flush=True)
        self.do_GET(200 if files else 400)

    def do_GET(self, code=400):
        self.send_response(code)
        self.end_headers()


HTTPServer(("localhost", int(sys.argv[1])), Handler).serve_forever()
