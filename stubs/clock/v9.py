"""V9 protocol of the stand-in clock: one JSON object per line (program -> clock ends in "\\n",
clock -> program in "\\r\\n"), checksum = MD5(id + method + listed params) as in DeviceV9.

Add a command with @command("Method9", "param", ...) here or in a v9_<topic>.py file (import v9;
@v9.command(...)): the handler gets (clock, id, params).
"""
import json

from clock import command_table

COMMANDS, command = command_table()   # method -> (handler, params its checksum covers)


def line(obj):
    return json.dumps(obj, separators=(",", ":")).encode("ascii") + b"\r\n"


def result(id_, code):
    return line({"id": id_, "method": "result9", "result": code})


def feed(clock):
    while b"\n" in clock.buf:
        text, clock.buf = clock.buf.split(b"\n", 1)
        if not text.strip():
            continue
        clock.handle(COMMANDS, text, "ascii", lambda id_, method, code: result(id_, code),
                     lambda msg: msg.get("method") == "result9")   # the program's ack of a streamed record


@command("DevInfoGet9")
def dev_info_get(clock, id_, params):
    clock.send(line({"id": id_, "method": "DevInfoGet9", "result": 0, "params": {
        "FwVer": clock.fw, "clubCode": clock.club, "loftCode": clock.loft, "deviceId": clock.device_id}}))


@command("PigeonAllDel9")
def pigeon_all_del(clock, id_, params):
    clock.pigeons = []
    clock.send(result(id_, 0))


@command("PigeonData9", "eringname", "eringnum", "eringuid")
def pigeon_data(clock, id_, params):
    bird = {k: params.get(k, "") for k in ("eringname", "eringnum", "eringuid", "color", "gender", "feed", "nom")}
    for k in ("eringnum", "eringuid"):            # 4-byte fields: blank is kept as all FF
        bird[k] = bird[k] or "FFFFFFFF"
    bird["code"] = int(params.get("code") or 0)   # numeric field: blank is 0
    clock.pigeons.append(bird)
    clock.send(result(id_, 0))


@command("PigeonCount9", "Enum")
def pigeon_count(clock, id_, params):
    clock.send(line({"id": id_, "method": "PigeonCount9", "result": 0, "params": {"num": len(clock.pigeons)}}))


@command("PigeonRecords9", "orderBegin", "num")
def pigeon_records(clock, id_, params):
    begin = int(params.get("orderBegin", 0))
    birds = clock.pigeons[begin:begin + int(params.get("num", 0))]
    clock.stream([line({"id": id_, "method": "PigeonRecords9", "params": dict(b, loftid=clock.loft)}) for b in birds]
                 + [result(id_, 0)])
