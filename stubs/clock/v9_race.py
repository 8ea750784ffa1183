"""V9 race commands of the stand-in clock: the race list, the basketing records and the arrival
records of a race, answered from the races the clock keeps.

A V9 clock gets its races, basketing and arrivals at the club and on the loft, not from this
program, so the tester records them in a JSON file named by the environment variable
CLOCK_V9_RACES (read again at every race command, so entries added while the clock runs count):

    {"timezone": 120,                          clock zone in minutes (default 0)
     "lo": 15213000, "la": 183600000,          loft position, ms of arc (default 0)
     "pigeons": [{"eringname": "BE2024-123456", "eringnum": "12345678", "eringuid": "AABBCCDD",
                  "color": "BLK", "gender": "C", "feed": ""}],   birds besides those uploaded
     "races": [{"raceCode": "RACE0001", "raceSeq": 1,
                "basketed": {"clock": "2024/04/30 18:00:00.000", "reader": "2024/04/30 18:00:02.000"},
                "marked": [["BE2024-123456", "2024/04/30 17:05:03.120"]],
                "checked": {"clock": "2024/05/01 18:00:00.000", "club": "2024/05/01 18:00:04.000"},
                "arrived": [["BE2024-123456", "2024/05/01 10:15:20.345"]]}]}

Times are UTC, "yyyy/MM/dd HH:mm:ss.fff". "basketed"/"checked" are the clock's and the club
reader's time when basketing was closed and when the clock was read out after the race. The
races are on the clock's loft (--loft).
"""
import hashlib
import json
import os

from v9 import command, line, result


def kept(clock):
    path = os.environ.get("CLOCK_V9_RACES")
    if not path:
        return {"races": []}
    with open(path) as f:
        return json.load(f)


def race_of(data, seq):
    return next(r for r in data["races"] if int(r["raceSeq"]) == int(seq))


def bird(clock, data, ring):
    birds = clock.pigeons + data.get("pigeons", [])
    return next((b for b in birds if b.get("eringname") == ring), {"eringname": ring})


def rand(ring, time):
    """The random byte the clock draws when it baskets a bird (fixed by ring and time here)."""
    return hashlib.md5((ring + time).encode()).hexdigest()[:2].upper()


@command("RaceList9")
def race_list(clock, id_, params):
    data = kept(clock)
    records = []
    for r in data["races"]:
        basketed, checked = r.get("basketed", {}), r.get("checked", {})
        records.append(line({"id": id_, "method": "RaceList9", "params": {
            "raceCode": r["raceCode"], "raceSeq": int(r["raceSeq"]), "loftCode": clock.loft,
            "markDeviceTime": basketed.get("clock", ""), "markReaderTime": basketed.get("reader", ""),
            "markTimezone": data.get("timezone", 0) if basketed else "",
            "arriveDeviceTime": checked.get("clock", ""), "clubArriveTime": checked.get("club", "")}}))
    clock.stream(records + [result(id_, 0)])


def records(clock, id_, params, method, entries, fields):
    data = kept(clock)
    try:
        race = race_of(data, params["raceSeq"])
    except StopIteration:
        clock.send(result(id_, 7))                 # no such race: parameter error
        return
    begin = int(params.get("orderBegin", 0))
    chosen = list(enumerate(race.get(entries, [])))[begin:begin + int(params.get("num", 0))]
    marked = dict(race.get("marked", []))
    out = []
    for seq, (ring, time) in chosen:
        b = bird(clock, data, ring)
        rec = {"clubCode": clock.club, "loftCode": clock.loft, "loftName": "", "ringName": ring,
               "ringNo": b.get("eringnum", ""), "uid": b.get("eringuid", ""), "gender": b.get("gender", ""),
               "color": b.get("color", ""), "feed": b.get("feed", ""),
               "markedRand": rand(ring, marked[ring]) if ring in marked else ""}
        rec.update(fields(seq, time, data))
        out.append(line({"id": id_, "method": method, "params": rec}))
    clock.stream(out + [result(id_, 0)])


@command("MarkedRecords9", "raceSeq", "orderBegin", "num")
def marked_records(clock, id_, params):
    records(clock, id_, params, "MarkedRecords9", "marked",
            lambda seq, time, data: {"markedTime": time, "markedSeq": seq})


@command("GetRecords9", "raceSeq", "orderBegin", "num")
def get_records(clock, id_, params):
    records(clock, id_, params, "RaceRecords9", "arrived",
            lambda seq, time, data: {"arriveTime": time, "timezone": data.get("timezone", 0),
                                     "lo": data.get("lo", 0), "la": data.get("la", 0)})
