"""Race records of the V8 stand-in clock (loaded by clock.py with --mode V8): queryRaceRecord.

A bird arrives when its ring is clocked. The tester records arrivals in the file named by the
environment variable V8_ARRIVALS, read at each query (lines may be added while the clock runs),
one arrival a line:

    <ring> <RaceCode> <UTC time, e.g. 2024-05-01T09:12:34.567> [<lat> <lon> in degrees]

<ring> is the bird's electronic ring (EringNum) or its association ring (assocNum). The clock
reports an arrival only for a bird it holds (sent with savePigeon); any other bird is answered
as not arrived (BackTimeEring 0). It keeps one race record a bird: its latest arrival, with the
RaceCode of that line.
"""
import calendar
import os
from datetime import datetime

import v8


def arrival_of(bird):
    path = os.environ.get("V8_ARRIVALS", "")
    if not path or not os.path.exists(path):
        return None
    with open(path, encoding="utf-8") as f:
        lines = [line.split() for line in f]
    arrivals = [parts[1:] for parts in lines if len(parts) >= 3 and parts[0] in (bird.get("EringNum"), bird.get("assocNum"))]
    return max(arrivals, key=lambda a: a[1], default=None)


@v8.command("queryRaceRecord")
def query_race_record(clock, msg):
    record = {"RaceCode": "", "BackTimeEring": 0, "BackTimeUid": 0, "BackHomeLat": 0, "BackHomeLon": 0}
    bird = next((p for p in clock.pigeons if p.get("assocNum") == msg.get("assocNum")), None)
    arrival = arrival_of(bird) if bird else None
    if arrival:
        t = datetime.fromisoformat(arrival[1])
        ms = calendar.timegm(t.timetuple()) * 1000 + t.microsecond // 1000
        lat, lon = (arrival[2:4] + ["0", "0"])[:2]
        record.update(RaceCode=arrival[0], BackTimeEring=ms,
                      BackTimeUid=ms if bird.get("Uid", "00000000") != "00000000" else 0,
                      BackHomeLat=round(float(lat) * 3600000), BackHomeLon=round(float(lon) * 3600000))
    return {"error": 0, "result": {f: record.get(f) for f in msg.get("fields", [])}}
