# Stands in for the outside servers the app calls (feed, page and image hosts, Flickr REST, usage tracking SOAP), reached as the run's HTTP(S) proxy.
#
# python3 server.py RUN_DIR [PORT]  listens on 127.0.0.1 (PORT 0 or none: a free port) and writes the port
# to RUN_DIR/server.port once it listens. RUN_DIR also gets ca.pem/ca.key (the CA that signs a certificate
# for each host the app reaches over https), certs/, server.log and tracking.log.
# Data: stubs/server/data (or $SERVER_DATA): <host>/<path> files, flickr/sets.json.
import hashlib
import json
import math
import os
import random
import socketserver
import ssl
import subprocess
import sys
import threading
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

RUN_DIR = os.path.abspath(sys.argv[1])
DATA_DIR = os.path.abspath(os.environ.get("SERVER_DATA") or os.path.join(os.path.dirname(os.path.abspath(__file__)), "data"))
CA_PEM = os.path.join(RUN_DIR, "ca.pem")
CA_KEY = os.path.join(RUN_DIR, "ca.key")
CERT_DIR = os.path.join(RUN_DIR, "certs")
HOST_KEY = os.path.join(CERT_DIR, "host.key")

TYPES = {
    ".xml": "text/xml; charset=utf-8",
    ".rss": "application/rss+xml; charset=utf-8",
    ".gne": "application/rss+xml; charset=utf-8",
    ".atom": "application/atom+xml; charset=utf-8",
    ".html": "text/html; charset=utf-8",
    ".json": "application/json; charset=utf-8",
    ".jpg": "image/jpeg",
    ".png": "image/png",
    ".gif": "image/gif",
}

FLICKR_USER = "12345678@N00"
FLICKR_IMAGES = "http://farm.staticflickr.example/"
FLICKR_PAGES = "http://www.flickr.example/photos/" + FLICKR_USER + "/"

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
TEMPURI = "{http://tempuri.org/}"
SOAP_ANSWER = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s" '
               'xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema">'
               '<soap:Body>%%s</soap:Body></soap:Envelope>' % SOAP)

lock = threading.Lock()
contexts = {}


def openssl(*args):
    subprocess.run(("openssl",) + args, check=True, capture_output=True)


def make_ca():
    openssl("req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "30", "-subj", "/CN=MediaKit replacement servers CA",
            "-addext", "basicConstraints=critical,CA:TRUE", "-addext", "keyUsage=critical,keyCertSign,cRLSign",
            "-keyout", CA_KEY, "-out", CA_PEM)


def context_for(host):
    """A TLS context with a certificate for host (SAN DNS=host) signed by the run's CA, made on first use."""
    with lock:
        if host not in contexts:
            pem = os.path.join(CERT_DIR, host + ".pem")
            if not os.path.exists(pem):
                if not os.path.exists(HOST_KEY):
                    openssl("genrsa", "-out", HOST_KEY, "2048")
                csr, ext = pem[:-4] + ".csr", pem[:-4] + ".ext"
                openssl("req", "-new", "-key", HOST_KEY, "-subj", "/CN=" + host, "-out", csr)
                with open(ext, "w") as f:
                    f.write("subjectAltName=DNS:%s\nbasicConstraints=CA:FALSE\n"
                            "keyUsage=critical,digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\n" % host)
                openssl("x509", "-req", "-in", csr, "-CA", CA_PEM, "-CAkey", CA_KEY, "-set_serial", str(random.getrandbits(63)),
                        "-days", "30", "-sha256", "-extfile", ext, "-out", pem)
            context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
            context.load_cert_chain(pem, HOST_KEY)
            contexts[host] = context
        return contexts[host]


def from_file(host, path):
    """Files of data/<host>/<path>; a path ending in / gives its index.html."""
    if path.endswith("/"):
        path += "index.html"
    root = os.path.join(DATA_DIR, host)
    full = os.path.normpath(os.path.join(root, unquote(path).lstrip("/")))
    if not host or not full.startswith(root + os.sep) or not os.path.isfile(full):
        return 404, "text/plain; charset=utf-8", b"Not found\n"
    with open(full, "rb") as f:
        return 200, TYPES.get(os.path.splitext(full)[1].lower(), "application/octet-stream"), f.read()


def flickr_sets():
    with open(os.path.join(DATA_DIR, "flickr", "sets.json"), encoding="utf-8") as f:
        return json.load(f)["sets"]


def secret(photo_id):
    return hashlib.md5(photo_id.encode()).hexdigest()[:10]


def primary(photoset):
    return photoset.get("primary") or (photoset["photos"][0]["id"] if photoset["photos"] else "")


def paged(items, arg):
    """Flickr's paging: per_page missing, 0 or over 500 gives 500; page from 1."""
    per_page = int(arg("per_page") or 0)
    if per_page <= 0 or per_page > 500:
        per_page = 500
    page = max(int(arg("page") or 1), 1)
    return page, per_page, math.ceil(len(items) / per_page), items[(page - 1) * per_page:page * per_page]


def flickr(query):
    """The Flickr REST methods the app calls, answered from data/flickr/sets.json (ids and text as strings)."""
    def arg(name):
        return query.get(name, [""])[0]
    sets = flickr_sets()
    photos = dict((p["id"], (s, p)) for s in sets for p in s["photos"])
    method = arg("method")
    if method == "flickr.photosets.getList":
        page, per_page, pages, items = paged(sets, arg)
        answer = {"photosets": {"page": page, "pages": pages, "perpage": per_page, "total": len(sets), "photoset": [
            {"id": s["id"], "primary": primary(s), "secret": secret(primary(s)), "server": "1", "farm": 1,
             "photos": len(s["photos"]), "videos": 0, "title": {"_content": s["title"]},
             "description": {"_content": s["description"]}} for s in items]}, "stat": "ok"}
    elif method == "flickr.photosets.getPhotos" and any(s["id"] == arg("photoset_id") for s in sets):
        photoset = [s for s in sets if s["id"] == arg("photoset_id")][0]
        extras = [e.strip() for e in arg("extras").split(",")]
        page, per_page, pages, items = paged(photoset["photos"], arg)
        answer = {"photoset": {"id": photoset["id"], "primary": primary(photoset), "owner": FLICKR_USER, "ownername": "Embassy",
                               "photo": [], "page": page, "per_page": per_page, "perpage": per_page, "pages": pages,
                               "total": len(photoset["photos"]), "title": photoset["title"]}, "stat": "ok"}
        for p in items:
            photo = {"id": p["id"], "secret": secret(p["id"]), "server": "1", "farm": 1, "title": p["title"],
                     "isprimary": "1" if p["id"] == primary(photoset) else "0", "ispublic": 1, "isfriend": 0, "isfamily": 0}
            if "description" in extras:
                photo["description"] = {"_content": p["description"]}
            for size in ("url_q", "url_m"):
                if size in extras:
                    photo[size] = FLICKR_IMAGES + p["image"]
            answer["photoset"]["photo"].append(photo)
    elif method == "flickr.photos.getSizes" and arg("photo_id") in photos:
        p = photos[arg("photo_id")][1]
        answer = {"sizes": {"canblog": 0, "canprint": 0, "candownload": 1, "size": [
            {"label": label, "source": FLICKR_IMAGES + p["image"], "url": FLICKR_PAGES + p["id"] + "/sizes/" + suffix + "/",
             "media": "photo"} for label, suffix in (("Square", "sq"), ("Large Square", "q"), ("Medium", "m"))]}, "stat": "ok"}
    elif method == "flickr.photos.getInfo" and arg("photo_id") in photos:
        p = photos[arg("photo_id")][1]
        answer = {"photo": {"id": p["id"], "secret": secret(p["id"]), "server": "1", "farm": 1, "media": "photo",
                            "owner": {"nsid": FLICKR_USER, "username": "Embassy"}, "title": {"_content": p["title"]},
                            "description": {"_content": p["description"]},
                            "urls": {"url": [{"type": "photopage", "_content": FLICKR_PAGES + p["id"] + "/"}]}}, "stat": "ok"}
    elif method in ("flickr.photosets.getPhotos", "flickr.photos.getSizes", "flickr.photos.getInfo"):
        answer = {"stat": "fail", "code": 1, "message": "Photoset not found" if "photosets" in method else "Photo not found"}
    else:
        answer = {"stat": "fail", "code": 112, "message": 'Method "%s" not found' % method}
    text = json.dumps(answer, ensure_ascii=False)
    if arg("nojsoncallback") != "1":
        text = "jsonFlickrApi(%s)" % text
    return 200, "application/json; charset=utf-8", text.encode("utf-8")


def save_tracking(body):
    """The saveTracking operation: one line per UsageRecord, with the call's other arguments and its record count, to tracking.log."""
    call = ET.fromstring(body).find("{%s}Body/%ssaveTracking" % (SOAP, TEMPURI))
    if call is None:
        fault = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Unknown operation</faultstring></soap:Fault>"
        return 500, "text/xml; charset=utf-8", (SOAP_ANSWER % fault).encode("utf-8")
    records = list(call.iter(TEMPURI + "UsageRecord"))
    others = ["%s=%s" % (name, call.findtext(TEMPURI + name, "")) for name in ("appName", "platform", "appVersion", "deviceID", "embassyID")]
    others.append("records=%d" % len(records))  # how many records this call carried
    lines = ["\t".join(["action=" + record.findtext(TEMPURI + "action", ""), "timeStamp=" + record.findtext(TEMPURI + "timeStamp", "")] + others) + "\n"
             for record in records]
    with lock, open(os.path.join(RUN_DIR, "tracking.log"), "a", encoding="utf-8") as f:
        f.writelines(lines)
    return 200, "text/xml; charset=utf-8", (SOAP_ANSWER % '<saveTrackingResponse xmlns="http://tempuri.org/" />').encode("utf-8")


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    tunnel = None

    def do_CONNECT(self):
        """https: answer 200, speak TLS as the host asked for, then serve the requests inside."""
        host = self.path.rsplit(":", 1)[0]
        self.wfile.write(b"HTTP/1.1 200 Connection established\r\n\r\n")
        self.log_request(200)
        try:
            self.connection = context_for(host).wrap_socket(self.connection, server_side=True)
        except (ssl.SSLError, OSError) as e:
            self.log_message("TLS with %s failed: %s", host, e)
            self.close_connection = True
            return
        self.tunnel = host
        self.rfile = self.connection.makefile("rb")
        self.wfile = socketserver._SocketWriter(self.connection)
        self.close_connection = False

    def do_GET(self):
        url = urlsplit(self.path)
        host = self.tunnel or url.hostname or self.headers.get("Host", "").split(":")[0].lower()
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        if host == "api.flickr.com" and url.path.rstrip("/") == "/services/rest":
            status, content_type, data = flickr(parse_qs(url.query))
        elif host == "tracking-service.example" and url.path == "/tracking.asmx" and self.command == "POST":
            status, content_type, data = save_tracking(body)
        else:
            status, content_type, data = from_file(host, url.path)
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(data)

    do_POST = do_HEAD = do_GET

    def finish(self):
        super().finish()
        if self.tunnel:
            self.connection.close()

    def log_message(self, format, *args):
        with lock, open(os.path.join(RUN_DIR, "server.log"), "a", encoding="utf-8") as f:
            f.write("%s %s%s\n" % (self.log_date_time_string(), "[https://%s] " % self.tunnel if self.tunnel else "", format % args))


if __name__ == "__main__":
    os.makedirs(CERT_DIR, exist_ok=True)
    if not os.path.exists(CA_PEM):
        make_ca()
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 0), Handler)
    with open(os.path.join(RUN_DIR, "server.port.tmp"), "w") as f:
        f.write("%d\n" % server.server_address[1])
    os.replace(os.path.join(RUN_DIR, "server.port.tmp"), os.path.join(RUN_DIR, "server.port"))
    server.serve_forever()
