#!/usr/bin/env python3
"""Stand-in for the network scanner (MFP) device.

Serves one device from a folder: each sub-folder `<boxid>_<boxname>` is an image box (a `.password`
file in it makes it a password box), its .tif/.tiff/.pdf/.jpg/.jpeg files are the documents, and
device.txt holds the device's name, location, mac, community and charset (key=value lines).
- HTTP POST /NetworkScan/services/ImageBoxTWAIN: the ImageBoxTWAIN SOAP 1.2 service (conMFP,
  getImageBoxList, getDocumentList, deleteDocument) as NetworkTWAINWebServerClient calls it.
- HTTP GET /<box folder>/<file>: the document's bytes.
- UDP: a datagram "NTD-DISCOVER <community>" gets name/location/mac/port/ssl lines back.
Each request is logged on stderr in one line.
"""
import argparse, base64, os, socket, sys, threading, time
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit

SERVICE = "/NetworkScan/services/ImageBoxTWAIN"
# The wrappers, ClientInfo, DeleteDoc, DocParam, Document and DocumentResult are in NS_S (the
# default namespace of a response); ServerInfo, ImageBoxList, ImageBox, ReqBoxList, ReqDocList
# and DocumentList are in NS_P (prefix p:). A type's fields and array items take its namespace.
NS_S = "http://lorvolin.co.jp/solmevia/mooc/soap/ImageBox"
NS_P = "http://lorvolin.co.jp/pcc/mooc/soap/ImageBox"
CHARSETS = {10: "iso8859_7", 17: "shift_jis", 36: "cp949", 2001: "latin_1", 2025: "gb2312",
            2026: "big5", 2250: "cp1250", 2251: "cp1251"}   # TIB_CHARACTER_SET -> codec
DOCTYPES = {".tif": "TIFF", ".tiff": "TIFF", ".pdf": "PDF", ".jpg": "JPEG", ".jpeg": "JPEG"}
MISSING_IMAGEBOX, MISSING_DOCUMENT, MISMATCH_PASSWORD = -1001, -1002, -1003


class Box:
    def __init__(self, folder, name):
        self.folder, self.path = name, os.path.join(folder, name)
        boxid, _, self.name = name.partition("_")
        self.id = int(boxid)
        pw = os.path.join(self.path, ".password")
        self.password = open(pw).read().strip() if os.path.exists(pw) else None

    def docs(self):
        out = []
        for f in sorted(os.listdir(self.path)):
            kind = DOCTYPES.get(os.path.splitext(f)[1].lower())
            if kind:
                st = os.stat(os.path.join(self.path, f))
                out.append(dict(name=f, type=kind, id=st.st_ino, date=st.st_mtime, size=st.st_size))
        return out


def boxes(folder):
    return sorted((Box(folder, d) for d in os.listdir(folder) if os.path.isdir(os.path.join(folder, d))
                   and d.partition("_")[0].isdigit() and d.partition("_")[1]), key=lambda b: b.id)


def find_box(folder, boxid):
    return next((b for b in boxes(folder) if b.id == boxid), None)


def field(elem, name):
    for e in elem.iter():
        if e.tag.rsplit("}", 1)[-1] == name:
            return e.text or ""
    return ""


def x(tag, value):
    return "<%s>%s</%s>" % (tag, value, tag)


def page(items, req):
    start = max(int(field(req, "startNo") or 1), 1)
    return items[start - 1:start - 1 + int(field(req, "reqNum") or 0)]


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"   # answers the client's "Expect: 100-continue"

    def b64(self, text):
        return base64.b64encode(text.encode(CHARSETS[self.server.charset])).decode()

    def send(self, code, body, ctype):
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        parts = unquote(urlsplit(self.path).path).strip("/").split("/")
        box = next((b for b in boxes(self.server.folder) if b.folder == parts[0]), None)
        if len(parts) == 2 and box and parts[1] in [d["name"] for d in box.docs()]:
            with open(os.path.join(box.path, parts[1]), "rb") as f:
                return self.send(200, f.read(), "application/octet-stream")
        self.send(404, b"", "text/plain")

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if urlsplit(self.path).path != SERVICE:
            return self.send(404, b"", "text/plain")
        call = ET.fromstring(body).find("{http://www.w3.org/2003/05/soap-envelope}Body")[0]
        op = call.tag.rsplit("}", 1)[-1]
        self.requestline += " " + op
        req = call.find("{%s}reqParam" % NS_S)
        result = getattr(self, "op_" + op)(req)
        xml = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://www.w3.org/2003'
               '/05/soap-envelope" xmlns:p="%s"><soap:Body><%sResponse xmlns="%s"><%sResult>%s</%sResult>'
               '</%sResponse></soap:Body></soap:Envelope>' % (NS_P, op, NS_S, op, result, op, op))
        self.send(200, xml.encode("utf-8"), "application/soap+xml; charset=utf-8")

    def op_conMFP(self, req):
        return x("p:statusCode", 0) + x("p:versionS", "1.0") + x("p:charSetS", self.server.charset)

    def op_getImageBoxList(self, req):
        all_boxes = boxes(self.server.folder)
        items = [x("p:ImageBox", x("p:boxid", b.id) + x("p:boxname", self.b64(b.name))
                   + x("p:boxattributes", int(b.password is not None)) + x("p:docNum", len(b.docs())))
                 for b in page(all_boxes, req)]
        return (x("p:statusCode", 0) + x("p:totalNum", len(all_boxes))
                + x("p:resultsNum", len(items)) + x("p:results", "".join(items)))

    def open_box(self, req):
        """The box named by req, or the status code that refuses it."""
        box = find_box(self.server.folder, int(field(req, "boxid")))
        if box is None:
            return None, MISSING_IMAGEBOX
        if box.password is not None and field(req, "password") != box.password:
            return box, MISMATCH_PASSWORD
        return box, 0

    def op_getDocumentList(self, req):
        box, status = self.open_box(req)
        head = x("p:statusCode", status) + x("p:boxid", field(req, "boxid"))
        if status:
            return head + x("p:totalNum", 0) + x("p:resultsNum", 0)
        # TIB_SORT_KEY: 3 id, 4 name, 5 kind, 6 date, 8 size (7, the user id, is empty here);
        # sortOrder true is ascending.
        key = {3: "id", 4: "name", 5: "type", 6: "date", 8: "size"}.get(int(field(req, "sortKey") or 0), "name")
        docs = sorted(box.docs(), key=lambda d: d[key], reverse=field(req, "sortOrder") == "false")
        host = self.headers.get("Host", self.server.server_address[0])
        items = [x("p:Document", x("docid", d["id"]) + x("docname", self.b64(d["name"]))
                   + x("doctype", d["type"]) + x("docattributes", 0) + x("userid", "") + x("accountid", "")
                   + x("entryDate", time.strftime("%Y/%m/%d %H:%M:%S", time.localtime(d["date"])))
                   + x("size", d["size"]) + x("uri", self.b64("http://%s/%s/%s" % (host, box.folder, d["name"])))
                   + x("thumnailUri", ""))
                 for d in page(docs, req)]
        return (head + x("p:totalNum", len(docs)) + x("p:resultsNum", len(items))
                + x("p:results", "".join(items)))

    def op_deleteDocument(self, req):
        box, status = self.open_box(req)
        name = base64.b64decode(field(req, "docname")).decode(CHARSETS[self.server.charset])
        doc = next((d for d in box.docs() if d["name"] == name), None) if not status else None
        if not status and doc is None:
            status = MISSING_DOCUMENT
        if not status:
            os.remove(os.path.join(box.path, name))
        return (x("statusCode", status) + x("boxid", field(req, "boxid"))
                + x("docs", x("docid", doc["id"] if doc else "") + x("docname", self.b64(name))))


def discovery(sock, device, port):
    """Answers "NTD-DISCOVER <community>" datagrams whose community is the device's."""
    while True:
        data, peer = sock.recvfrom(1024)
        ok = data.decode("ascii", "replace") == "NTD-DISCOVER " + device.get("community", "public")
        sys.stderr.write("%s - UDP %r %s\n" % (peer[0], data[:64], "answered" if ok else "ignored"))
        if ok:
            sock.sendto(("name=%s\nlocation=%s\nmac=%s\nport=%d\nssl=0\n" % (
                device.get("name", ""), device.get("location", ""), device.get("mac", ""), port)).encode("utf-8"), peer)


def main():
    env = os.environ.get
    ap = argparse.ArgumentParser(description="Network scanner (MFP) stand-in")
    ap.add_argument("--host", default="127.0.0.1")
    ap.add_argument("--port", type=int, default=int(env("NTD_DEVICE_PORT", 80)))
    ap.add_argument("--folder", default=env("NTD_DEVICE_FOLDER", os.path.join(os.path.dirname(os.path.abspath(__file__)), "sample")))
    ap.add_argument("--discovery-port", type=int, default=int(env("NTD_DISCOVERY_PORT", 10161)))
    args = ap.parse_args()
    device = {}
    path = os.path.join(args.folder, "device.txt")
    if os.path.exists(path):
        for line in open(path, encoding="utf-8"):
            key, _, value = line.strip().partition("=")
            device[key] = value
    server = ThreadingHTTPServer((args.host, args.port), Handler)
    server.folder, server.charset = args.folder, int(device.get("charset", 17))
    udp = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    udp.bind((args.host, args.discovery_port))
    threading.Thread(target=discovery, args=(udp, device, args.port), daemon=True).start()
    sys.stderr.write("device stand-in: http %s:%d, discovery udp %d, folder %s\n"
                     % (args.host, args.port, args.discovery_port, args.folder))
    server.serve_forever()


if __name__ == "__main__":
    main()
