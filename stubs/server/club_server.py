#!/usr/bin/env python3
"""Stand-in for the club server that BrivaRen syncs with (Sys.FrontAPI, FrontAPI_B, FrontAPI_R).

A small working replacement, Python 3 standard library only. It takes the program's form posts
(field names matched case-insensitively, the `act` field names the job), keeps what is uploaded
and answers every list read from what it keeps, as JSON in the shapes the program's JSON classes
read (sub.ResultsTasks.cs, sub.RaceMarkedTypes.cs):

  <table>_insert / _update    store the record by SID (update keeps fields it does not send)
  <table>_delete              remove the record with that SID
      tables: devices colors libersites feeds lofts pigeons races markeds results loftmembers
  markeds_insert_batch / markeds_update_batch   `data` = {"Data":[{id, ...}]}; answers the ids
  markeds_replicate           copies a race's clockings (data=markeds) or the club's pigeons
                              (data=pigeons) into another race
  races_username              the user names that own the club's races
  devices colors libersites feeds lofts loftmembers pigeons races markeds results   list reads

One port serves all three addresses (the path is not looked at). State lives in memory, and in
the JSON file given with --store when there is one.

    python3 stubs/server/club_server.py --port 8080 [--host 127.0.0.1] [--store club.json]
"""
import argparse
import json
import os
import threading
import time
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

# The fields each list reply carries (the program reads most of them with ToString(), so a
# missing one is sent as "").
FIELDS = {
    "devices": "sysid loftno deviceno syncdate",
    "colors": "colorcode colorname sysid",
    "libersites": "libersite lo la sysid",
    "feeds": "code feedname sysid",
    "lofts": "loftname loftno street country city postcode tel email lo la notes sysid",
    "loftmembers": "username password loftno clubno",
    "pigeons": "loftno associationcode birthyear yearmode delimiter1 delimiter2 underno upperno feed sex "
               "colorcode comment createdate assigndate lastupdate pringno ringno regnumber uid sysid nom code",
    "races": "season racename libercode liberdate libertime libersite enddate cutoffdate cutofftime sunrise "
             "sunset calmode lo la gpsmode flydist flyunit minspeed racecode associationcode sysid username sort "
             "nomination deviceno markdevicetime markdevicetimezone markreadertime devicearrivetime "
             "clubarrivetime dst flyspeedstatus marklist",
    "markeds": "loftno pringno ringno uid random libercode liberdate racecode marktime sex colorcode nom "
               "regnumber sysid feed loftname",
    "results": "loftno pringno ringno uid libercode liberdate racecode arrival sex colorcode regnumber sysid lo la "
               "loftname rankno timezone libername deviceno associationcode uidscantime feed random",
}
# Dates the program parses; an empty one goes out as null.
PARSED_DATES = ("createdate", "assigndate", "lastupdate")
# Posted fields that are not part of a record.
NOT_STORED = ("act", "log", "version")


class Store:
    def __init__(self, path=None):
        self.path = path
        self.lock = threading.Lock()
        self.tables = {name: {} for name in FIELDS}
        self.next_id = 1
        if path and os.path.exists(path):
            with open(path, encoding="utf-8") as f:
                saved = json.load(f)
            self.tables.update(saved["tables"])
            self.next_id = saved["next_id"]

    def save(self):
        if self.path:
            with open(self.path + ".tmp", "w", encoding="utf-8") as f:
                json.dump({"tables": self.tables, "next_id": self.next_id}, f)
            os.replace(self.path + ".tmp", self.path)

    def upsert(self, table, fields):
        record = {k: v for k, v in fields.items() if k not in NOT_STORED}
        now = time.strftime("%Y/%m/%d %H:%M:%S")
        old = self.tables[table].get(record.get("sid", ""))
        if old:
            record = dict(old, **record)
        else:
            record["autoinx"] = self.next_id
            record["builddate"] = now
            self.next_id += 1
        record["updatedate"] = now
        self.tables[table][record.get("sid", "")] = record

    def rows(self, table, **match):
        return [r for r in self.tables[table].values() if all(r.get(k, "") == v for k, v in match.items())]


def reply_rows(table, rows):
    out = []
    for r in rows:
        item = {f: r.get(f, "") for f in FIELDS[table].split()}
        item.update(autoinx=r["autoinx"], sid=r.get("sid", ""), builddate=r["builddate"], updatedate=r["updatedate"])
        for f in PARSED_DATES:
            if item.get(f) == "":
                item[f] = None
        out.append(item)
    # No rows is null Data: the program then keeps rows whose upload is still queued.
    return {"Data": out or None}


def replicate(store, f):
    races = store.tables["races"]
    target, source = races.get(f.get("sid", "")), races.get(f.get("oldsid", ""))
    if target is None or source is None:
        return {"Status": "NoRace"}
    sysid = f.get("sysid", "")
    if store.rows("markeds", racecode=target.get("racecode", ""), sysid=sysid):
        return {"Status": "Exists"}
    if f.get("data") == "pigeons":
        # The pigeons with an electronic ring (the ones the program lists before the copy), basketed
        # now (UTC, as the program writes MarkTime).
        lofts = {l.get("loftno"): l.get("loftname", "") for l in store.rows("lofts", sysid=sysid)}
        now = time.strftime("%Y/%m/%d %H:%M:%S", time.gmtime())
        copies = [dict({k: p.get(k, "") for k in "loftno pringno ringno uid sex colorcode nom regnumber feed".split()},
                       random="", marktime=now, loftname=lofts.get(p.get("loftno"), ""))
                  for p in store.rows("pigeons", sysid=sysid) if p.get("ringno", "")]
    else:
        copies = [dict(m) for m in store.rows("markeds", racecode=source.get("racecode", ""), sysid=sysid)]
    for m in copies:
        m.pop("autoinx", None)
        m.pop("builddate", None)
        m.update(sid=uuid.uuid4().hex.upper(), sysid=sysid, racecode=target.get("racecode", ""),
                 libercode=target.get("libercode", ""), liberdate=target.get("liberdate", ""))
        store.upsert("markeds", m)
    return {"Status": "OK"}


def handle(store, f):
    act = f.get("act", "")
    if act in FIELDS:
        if act == "loftmembers":
            return reply_rows(act, store.rows(act, clubno=f.get("sysid", "")))
        if act == "races":
            return reply_rows(act, store.rows(act, username=f.get("username", "")))
        if act == "markeds":
            return reply_rows(act, store.rows(act, racecode=f.get("racecode", ""), sysid=f.get("sysid", "")))
        return reply_rows(act, store.rows(act, sysid=f.get("sysid", "")))
    if act == "races_username":
        names = sorted({r.get("username", "") for r in store.rows("races", sysid=f.get("sysid", ""))} - {""})
        return {"Data": [{"username": n} for n in names] or None}
    if act in ("markeds_insert_batch", "markeds_update_batch"):
        ids = []
        for item in json.loads(f.get("data", "{}")).get("Data") or []:
            ids.append(item.pop("id", ""))
            store.upsert("markeds", {k.lower(): v for k, v in item.items()})
        store.save()
        return {"Status": "OK", "Success": ids, "Failed": []}
    if act == "markeds_replicate":
        answer = replicate(store, f)
        store.save()
        return answer
    table, _, job = act.rpartition("_")
    if table in FIELDS and job in ("insert", "update", "delete"):
        if job == "delete":
            store.tables[table].pop(f.get("sid", ""), None)
        elif table == "loftmembers" and job == "insert" and any(
                m.get("username") == f.get("username") and m.get("sid") != f.get("sid")
                for m in store.tables[table].values()):
            return {"Status": "Exists"}
        else:
            store.upsert(table, f)
        store.save()
        return {"Status": "OK"}
    return None


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    store = None

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8")
        fields = {k.lower(): v[-1] for k, v in parse_qs(body, keep_blank_values=True).items()}
        with self.store.lock:
            answer = handle(self.store, fields)
        data = json.dumps(answer if answer is not None else {"Status": "Unknown act"}).encode("utf-8")
        self.send_response(200 if answer is not None else 400)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)
        self.log_message("%s %s", fields.get("act", ""), fields.get("sid", fields.get("sysid", fields.get("username", ""))))

    def log_request(self, code="-", size="-"):
        pass


def main():
    parser = argparse.ArgumentParser(description="Stand-in for the club server BrivaRen syncs with.")
    parser.add_argument("--port", type=int, default=8080)
    parser.add_argument("--host", default="127.0.0.1")
    parser.add_argument("--store", help="JSON file that keeps the state between runs")
    args = parser.parse_args()
    Handler.store = Store(args.store)
    server = ThreadingHTTPServer((args.host, args.port), Handler)
    print("club server on http://%s:%d/front/index.asp" % (args.host, args.port), flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
