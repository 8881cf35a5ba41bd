"""Stand-in for the customer's SQL Server: a small TDS 7.4 server that hands each statement to SQLite.

It speaks only what System.Data.SqlClient under Mono uses for ICU.DAL.Db: PRELOGIN without TLS,
LOGIN7, SQL batches and sp_executesql RPCs with INTN, BITN and NVARCHAR parameters. Result columns
are typed by the declared type of the schema's column of that name.

Usage: python3 server.py PORT SCHEMA.sql [DATA.sql]   (listens on 127.0.0.1:PORT)
"""
import datetime
import socketserver
import sqlite3
import struct
import sys
import threading

COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
db = sqlite3.connect(":memory:", check_same_thread=False, isolation_level=None)
lock = threading.Lock()
types = {}  # column name -> declared type


def b_varchar(s):
    return bytes([len(s)]) + s.encode("utf-16-le")


def envchange(kind, new, old):
    body = bytes([kind]) + new + old
    return b"\xE3" + struct.pack("<H", len(body)) + body


def done(status, count=0):
    return b"\xFD" + struct.pack("<HHQ", status, 0, count)


def error(text):
    body = struct.pack("<iBB", 50000, 1, 16) + struct.pack("<H", len(text)) + text.encode("utf-16-le")
    body += b_varchar("stub") + b_varchar("") + struct.pack("<i", 1)
    return b"\xAA" + struct.pack("<H", len(body)) + body + done(0x02)


def column(name, value):
    """Returns the column's TYPE_INFO and this value as that type."""
    kind = types.get(name.lower(), "INT" if isinstance(value, int) else "NVARCHAR")
    if kind == "BIT":
        return b"\x68\x01", b"\x00" if value is None else b"\x01" + bytes([int(value) != 0])
    if kind == "INT":
        return b"\x26\x04", b"\x00" if value is None else b"\x04" + struct.pack("<i", int(value))
    if kind == "DATETIME":
        if value is None:
            return b"\x6F\x08", b"\x00"
        delta = datetime.datetime.fromisoformat(value) - datetime.datetime(1900, 1, 1)
        return b"\x6F\x08", b"\x08" + struct.pack("<iI", delta.days, round(delta.seconds * 300 + delta.microseconds * 3 / 10000))
    info = b"\xE7" + struct.pack("<H", 8000) + COLLATION
    if value is None:
        return info, b"\xFF\xFF"
    data = str(value).encode("utf-16-le")
    return info, struct.pack("<H", len(data)) + data


def run(sql, params):
    try:
        with lock:
            cur = db.execute(sql, params)
            rows = cur.fetchall()
    except sqlite3.Error as exc:
        return error(str(exc))
    if cur.description is None:
        return done(0x10, max(cur.rowcount, 0))
    names = [d[0] for d in cur.description]
    first = rows[0] if rows else [None] * len(names)
    out = b"\x81" + struct.pack("<H", len(names))
    for name, value in zip(names, first):
        out += struct.pack("<IH", 0, 1) + column(name, value)[0] + b_varchar(name)
    for row in rows:
        out += b"\xD1" + b"".join(column(name, value)[1] for name, value in zip(names, row))
    return out + done(0x10, len(rows))


def rpc(data):
    """Reads an sp_executesql call: @stmt, the declarations, then the named values."""
    pos = struct.unpack_from("<I", data)[0]
    if struct.unpack_from("<H", data, pos)[0] != 0xFFFF:
        return error("only sp_executesql is served")
    pos += 6
    values = []
    while pos < len(data):
        n = data[pos]
        name = data[pos + 1:pos + 1 + 2 * n].decode("utf-16-le")
        pos += 2 + 2 * n
        kind = data[pos]
        if kind == 0xE7:
            pos += 8
            size = struct.unpack_from("<H", data, pos)[0]
            pos += 2
            value = None if size == 0xFFFF else data[pos:pos + size].decode("utf-16-le")
            pos += 0 if size == 0xFFFF else size
        elif kind in (0x26, 0x68):
            pos += 2
            size = data[pos]
            value = int.from_bytes(data[pos + 1:pos + 1 + size], "little", signed=kind == 0x26) if size else None
            pos += 1 + size
        else:
            return error("parameter type 0x%02X is not served" % kind)
        values.append((name.lstrip("@"), value))
    return run(values[0][1], dict(values[2:]))


class Handler(socketserver.BaseRequestHandler):
    def message(self):
        kind, data = None, b""
        while True:
            head = self.recv(8)
            if head is None:
                return None, None
            kind = head[0]
            data += self.recv(struct.unpack(">H", head[2:4])[0] - 8) or b""
            if head[1] & 1:
                return kind, data

    def recv(self, n):
        buf = b""
        while len(buf) < n:
            part = self.request.recv(n - len(buf))
            if not part:
                return None
            buf += part
        return buf

    def handle(self):
        while True:
            kind, data = self.message()
            if kind is None:
                return
            if kind == 0x12:
                reply = bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF]) + bytes([16, 0, 0, 0, 0, 0]) + b"\x02"
            elif kind == 0x10:
                ack = b"\x01\x74\x00\x00\x04" + b_varchar("stub") + b"\x10\x00\x00\x00"
                reply = (envchange(1, b_varchar("app_db"), b_varchar("master"))
                         + envchange(7, b"\x05" + COLLATION, b"\x00")
                         + envchange(4, b_varchar("4096"), b_varchar("4096"))
                         + b"\xAD" + struct.pack("<H", len(ack)) + ack + done(0))
            elif kind == 0x01:
                reply = run(data[struct.unpack_from("<I", data)[0]:].decode("utf-16-le"), {})
            elif kind == 0x03:
                reply = rpc(data)
            else:
                reply = error("request type 0x%02X is not served" % kind)
            for start in range(0, len(reply), 4088):  # packets of the 4096 bytes agreed at login
                part = reply[start:start + 4088]
                last = start + 4088 >= len(reply)
                self.request.sendall(bytes([4, last]) + struct.pack(">HHBB", len(part) + 8, 0, 1, 0) + part)


if __name__ == "__main__":
    for script in sys.argv[2:]:
        with open(script, encoding="utf-8") as f:
            db.executescript(f.read())
    for (table,) in db.execute("SELECT name FROM sqlite_master WHERE type='table'").fetchall():
        for col in db.execute("PRAGMA table_info(%s)" % table).fetchall():
            types[col[1].lower()] = col[2].split("(")[0].upper()
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    socketserver.ThreadingTCPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
