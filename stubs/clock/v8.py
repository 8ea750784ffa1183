"""V8 protocol of the stand-in clock, as PigeonDevice and the V8 forms drive it: binary frames
6C 21 CMD LEN <payload> FCS (clock replies 6C 21 CMD LEN STATUS <data> FCS, LEN = 1 + data),
a session key set up by GetDeviceID (C3) and ExchangeRandom (C1), JSON commands (C0) tagged with
MD5(JSON + key)[0..3] both ways, and display tips (C4) that get no reply.

Add a JSON command with @command("name") here or in a v8_<topic>.py file (import v8;
@v8.command(...)): the handler gets (clock, msg) and returns the reply object.
"""
import hashlib
import json
import os

import des

PWD_KEY = bytes([0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF])   # the hosts' password key
COMMANDS = {}   # JSON method -> handler(clock, msg) returning the reply object
FRAMES = {}     # frame command byte -> handler(clock, cmd, payload)


def command(method):
    def register(handler):
        COMMANDS[method] = handler
        return handler
    return register


def frame_command(cmd):
    def register(handler):
        FRAMES[cmd] = handler
        return handler
    return register


def reply(clock, cmd, data=b"", state=0x00):
    head = bytes([0x6C, 0x21, cmd, len(data) + 1, state]) + data
    clock.send(head + bytes([sum(head) & 0xFF]))


def tag(clock, text):
    return hashlib.md5(text + getattr(clock, "key", bytes(8))).digest()[:4]


def feed(clock):
    while True:
        start = clock.buf.find(b"\x6c\x21")
        if start < 0:
            clock.buf = clock.buf[-1:]
            return
        buf = clock.buf[start:]
        if len(buf) < 4 or len(buf) < 5 + buf[3]:
            clock.buf = buf
            return
        data, clock.buf = buf[:5 + buf[3]], buf[5 + buf[3]:]
        if sum(data[:-1]) & 0xFF != data[-1]:
            reply(clock, data[2], state=0x01)         # FCS error
        elif data[2] not in FRAMES:
            reply(clock, data[2], state=0x02)         # unknown command
        else:
            FRAMES[data[2]](clock, data[2], data[4:-1])


@frame_command(0xC3)
def get_device_id(clock, cmd, payload):
    reply(clock, cmd, bytes.fromhex(clock.device_id) + clock.loft.encode("ascii"))


@frame_command(0xC1)
def exchange_random(clock, cmd, payload):
    dev_random = os.urandom(4)
    device_id = bytes.fromhex(clock.device_id)
    pwd = des.encrypt_block(PWD_KEY, clock.device_id.encode("ascii")[:8]).hex().upper()
    h = hashlib.md5(payload[:4] + dev_random + device_id + pwd.encode("ascii")).digest()
    clock.key = h[4:12]
    reply(clock, cmd, dev_random + h[:4])


@frame_command(0xC0)
def json_command(clock, cmd, payload):
    text, mac = payload[:-4], payload[-4:]
    if mac != tag(clock, text):
        return reply(clock, cmd, state=0x03)          # MD5 tag error
    try:
        msg = json.loads(text.decode("utf-8"))
        out = json.dumps(COMMANDS[msg["method"]](clock, msg), separators=(",", ":")).encode("utf-8")
    except (ValueError, TypeError, KeyError):
        return reply(clock, cmd, state=0x02)          # unknown command or bad format
    reply(clock, cmd, out + tag(clock, out))


@frame_command(0xC4)
def send_tip(clock, cmd, payload):
    clock.tip = payload.decode("utf-8", "replace")    # shown on the clock; no reply


@command("setLoftInfo")
def set_loft_info(clock, msg):
    clock.loft_info.update({k: v for k, v in msg.items() if k not in ("method", "cache")})
    clock.loft = str(clock.loft_info.get("LoftNum", clock.loft))
    return {"result": None}


@command("savePigeon")
def save_pigeon(clock, msg):
    bird = {k: v for k, v in msg.items() if k != "method"}
    clock.pigeons = [p for p in clock.pigeons if p.get("assocNum") != bird.get("assocNum")] + [bird]
    return {"result": None}


@command("queryPigeon")
def query_pigeon(clock, msg):
    """Selects the birds whose ring contains the filter text ("" selects all) for getPigeonInfo."""
    clock.query = [p for p in clock.pigeons if str(msg.get("filter", "")) in str(p.get("assocNum", ""))]
    return {"result": len(clock.query)}


@command("getPigeonInfo")
def get_pigeon_info(clock, msg):
    index = msg.get("index", -1)
    query = getattr(clock, "query", [])
    if not 0 <= index < len(query):
        return {"error": 1, "result": "no pigeon at this index"}
    return {"error": 0, "result": {f: query[index].get(f) for f in msg.get("fields", [])}}
