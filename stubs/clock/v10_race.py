"""V10 race commands of the stand-in clock (loaded by clock.py --mode V10).

The clock keeps the races sent to it (CreateRace10) and lists them (RaceList10). Basketing and
arrivals are what its ring reader records; the tester writes them, one event a line, in a text
file named by the environment variable CLOCK_EVENTS, read again at every request:

    zone 120
    basket RACE0001 12345678 2024-05-01 05:10:00
    arrive RACE0001 12345678 2024-05-01 11:42:07.250 4.35 50.85

"zone": the clock's time zone in minutes (default 0). "basket": race code, bird (e-ring or ring
number of a bird uploaded to the clock), time. "arrive": the same, then optionally longitude and
latitude in degrees. Times are the clock's UTC. Only races the clock holds count, and a bird
arrives only in a race it was basketed for. MarkedList10/MarkedRecords10 answer the basketing,
ArriveList10/GetRecords10 (records RaceRecords10) the arrivals; the club reads the arrivals now.
"""
import calendar
import os
import random
import time
from datetime import datetime

from v10 import command, frame, status

RACES = {}   # race code -> the race as CreateRace10 sent it
RANDS = {}   # (race code, eRing, ring) -> the number given at basketing


def ms(text):
    for fmt in ("%Y-%m-%d %H:%M:%S.%f", "%Y-%m-%d %H:%M:%S", "%Y/%m/%d %H:%M:%S.%f", "%Y/%m/%d %H:%M:%S"):
        try:
            t = datetime.strptime(text, fmt)
            return calendar.timegm(t.timetuple()) * 1000 + t.microsecond // 1000
        except ValueError:
            pass
    raise ValueError(text)


def events(clock, code):
    """(zone, basketed birds, arrivals) of the race `code`, from the tester's file."""
    zone, basket, arrive = 0, [], []
    path = os.environ.get("CLOCK_EVENTS")
    lines = open(path, encoding="utf-8").read().splitlines() if path and os.path.exists(path) else []
    for line in lines:
        f = line.split()
        if len(f) >= 2 and f[0] == "zone":
            zone = int(f[1])
        if len(f) < 5 or f[0] not in ("basket", "arrive") or f[1] != code or code not in RACES:
            continue
        bird = next((b for b in clock.pigeons if f[2] in (b["eRing"], b["pRing"])), None)
        if bird is None:
            continue
        at = ms(f[3] + " " + f[4])
        if f[0] == "basket" and all(b is not bird for b, _ in basket):
            basket.append((bird, at))
        elif f[0] == "arrive" and any(b is bird for b, _ in basket) and all(b is not bird for b, _, _ in arrive):
            lo, la = (f[5], f[6]) if len(f) >= 7 else ("0", "0")
            arrive.append((bird, at, (round(float(lo) * 3600000), round(float(la) * 3600000))))
    return zone, basket, arrive


def rand(clock, code, bird):
    """The secret number the clock gave the bird at basketing, kept for the race."""
    return RANDS.setdefault((code, bird["eRing"], bird["pRing"]), "%02X" % random.randrange(0xFE))


@command("CreateRace10", "raceCode", "liberCode")
def create_race(clock, id_, params):
    RACES[params["raceCode"]] = {k: params[k] for k in ("raceCode", "raceName", "liberCode", "time", "lo", "la", "preNom")}
    clock.send(status(id_, "CreateRace10", 0))


@command("RaceList10")
def race_list(clock, id_, params):
    records = []
    for code, race in RACES.items():
        _, basket, arrive = events(clock, code)
        rec = {"assoc": "", "sysid": clock.club, "loft": clock.loft, "code": code, "state": 2 if arrive else 1 if basket else 0,
               "name": race["raceName"], "liberCode": race["liberCode"], "dev": clock.device_id, "time": int(race["time"]),
               "preNom": str(race["preNom"]).lower(), "lo": race["lo"], "la": race["la"], "marked": len(basket), "arrival": len(arrive)}
        rec["checksum"] = clock.checksum(str(id_) + "RaceList10" + code + race["liberCode"])
        records.append(frame({"id": id_, "method": "RaceList10", "params": rec}))
    clock.stream(records + [status(id_, "RaceList10", 0)])


@command("MarkedList10", "raceCode")
def marked_list(clock, id_, params):
    zone, basket, _ = events(clock, params["raceCode"])
    first = min((at for _, at in basket), default=0)
    clock.send(frame({"id": id_, "method": "MarkedList10", "result": 0, "params": {
        "num": len(basket), "h": sum(b["gender"] == "H" for b, _ in basket), "c": sum(b["gender"] == "C" for b, _ in basket),
        "readerT": first, "readerTZ": str(zone), "userT": first, "userTZ": str(zone),
        "checksum": clock.checksum(str(id_) + "MarkedList10" + params["raceCode"])}}))


@command("MarkedRecords10", "raceCode", "begin", "num")
def marked_records(clock, id_, params):
    code, begin = params["raceCode"], int(params["begin"])
    _, basket, _ = events(clock, code)
    records = []
    for nom, (bird, at) in enumerate(basket[begin:begin + int(params["num"])], begin + 1):
        rec = {"sysid": clock.club, "loft": clock.loft, "pRing": bird["pRing"], "eRing": bird["eRing"], "uid": bird["uid"],
               "assoc": "", "rand": rand(clock, code, bird), "time": at, "color": bird["color"], "gender": bird["gender"],
               "feed": bird["feed"], "nom": str(nom)}
        rec["checksum"] = clock.checksum(str(id_) + "MarkedRecords10" + rec["pRing"] + rec["eRing"] + rec["uid"])
        records.append(frame({"id": id_, "method": "MarkedRecords10", "params": rec}))
    clock.stream(records + [status(id_, "MarkedRecords10", 0)])


@command("ArriveList10", "raceCode")
def arrive_list(clock, id_, params):
    zone, _, arrive = events(clock, params["raceCode"])
    now = int(time.time() * 1000)
    clock.send(frame({"id": id_, "method": "ArriveList10", "result": 0, "params": {
        "num": len(arrive), "readerT": now, "readerTZ": zone, "userT": now, "userTZ": zone,
        "checksum": clock.checksum(str(id_) + "ArriveList10" + params["raceCode"])}}))


@command("GetRecords10", "raceCode", "begin", "num")
def race_records(clock, id_, params):
    code, begin = params["raceCode"], int(params["begin"])
    zone, _, arrive = events(clock, code)
    records = []
    for bird, at, (lo, la) in arrive[begin:begin + int(params["num"])]:
        rec = {"pRing": bird["pRing"], "eRing": bird["eRing"], "uid": bird["uid"], "rand": rand(clock, code, bird),
               "ringT": at, "uidT": at, "lo": lo, "la": la, "tz": zone, "color": bird["color"], "gender": bird["gender"],
               "feed": bird["feed"]}
        rec["checksum"] = clock.checksum(str(id_) + "RaceRecords10" + rec["pRing"] + rec["eRing"] + rec["uid"])
        records.append(frame({"id": id_, "method": "RaceRecords10", "params": rec}))
    clock.stream(records + [status(id_, "RaceRecords10", 0)])
