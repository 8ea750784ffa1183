"""V10 protocol of the stand-in clock: JSON in binary frames, as DeviceV10 sends and reads them.
Program -> clock: 6C 21 C0 LEN <JSON> 0D FCS; clock -> program: 33 21 3F LEN 00 <JSON> 0D FCS
(FCS = 8-bit sum of the bytes before it); checksum = MD5(id + method + listed params).

Add a command with @command("Method10", "param", ...) here or in a v10_<topic>.py file (import v10;
@v10.command(...)): the handler gets (clock, id, params).
"""
import json
import re
import time

from clock import command_table

COMMANDS, command = command_table()   # method -> (handler, params its checksum covers)


def frame(obj):
    text = json.dumps(obj, separators=(",", ":")).encode("ascii")
    if (len(text) + 1) & 0xFF == 0x0D:            # a LEN of 0x0D would read as the frame's end
        text += b" "
    data = bytes([0x33, 0x21, 0x3F, (len(text) + 1) & 0xFF, 0x00]) + text + b"\r"
    return data + bytes([sum(data) & 0xFF])


def status(id_, method, code):
    return frame({"id": id_, "method": method, "result": code})


def feed(clock):
    while True:
        start = clock.buf.find(b"\x6c\x21\xc0")
        if start < 0:
            clock.buf = clock.buf[-2:]
            return
        end = clock.buf.find(b"\r", start + 4)    # LEN itself may be 0x0D, so look after it
        if end < 0 or len(clock.buf) < end + 2:
            return
        data, clock.buf = clock.buf[start:end + 2], clock.buf[end + 2:]
        if sum(data[:-1]) & 0xFF != data[-1]:
            clock.send(status(0, "", 2))          # format error (FCS)
            continue
        clock.handle(COMMANDS, data[4:-2], "utf-8", status,
                     lambda msg: msg.get("params") is None and "result" in msg)   # the program's ack of a streamed record


@command("DevInfoGet10")
def dev_info_get(clock, id_, params):
    clock.send(frame({"id": id_, "method": "DevInfoGet10", "result": 0, "params": {
        "sysid": clock.club, "loft": clock.loft, "deviceId": clock.device_id, "fwVer": clock.fw}}))


@command("PigeonAllDel10")
def pigeon_all_del(clock, id_, params):
    clock.pigeons = []
    clock.send(status(id_, "PigeonAllDel10", 0))


@command("PigeonData10", "pRing", "eRing", "uid")
def pigeon_data(clock, id_, params):
    clock.pigeons.append({k: params.get(k, "") for k in ("pRing", "eRing", "uid", "color", "gender", "feed", "code", "nom")})
    clock.send(status(id_, "PigeonData10", 0))


@command("PigeonCount10", "enum")
def pigeon_count(clock, id_, params):
    clock.send(frame({"id": id_, "method": "PigeonCount10", "result": 0, "params": {"num": len(clock.pigeons)}}))


@command("PigeonRecords10", "begin", "num")
def pigeon_records(clock, id_, params):
    begin = int(params.get("begin", 0))
    records = []
    for no, bird in enumerate(clock.pigeons[begin:begin + int(params.get("num", 0))], begin):
        # The upload carries no birth year; the clock reads it from the ring (e.g. BE2024-...).
        year = re.search(r"(19|20)\d\d", bird["pRing"])
        rec = {"no": no, "pRing": bird["pRing"], "eRing": bird["eRing"], "uid": bird["uid"], "color": bird["color"],
               "gender": bird["gender"], "feed": bird["feed"], "year": year.group(0) if year else time.strftime("%Y"),
               "code": str(bird["code"]), "nom": bird["nom"]}
        rec["checksum"] = clock.checksum(str(id_) + "PigeonRecords10" + rec["pRing"] + rec["eRing"] + rec["uid"])
        records.append(frame({"id": id_, "method": "PigeonRecords10", "params": rec}))
    clock.stream(records + [status(id_, "PigeonRecords10", 0)])
