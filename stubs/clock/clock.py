#!/usr/bin/env python3
"""Stand-in racing clock on a pseudo-terminal (the program's Sys.ClockCOM), for V8, V9 or V10.

Prints the pty's path, then answers the program over it in the chosen protocol (v8.py, v9.py,
v10.py; each keeps a dispatch table, which files named e.g. v9_<topic>.py can add commands to). The clock keeps what is
uploaded to it (loft, pigeons) for as long as it runs, and answers from that.
Mono's SerialPort needs stubs/ptyshim.so (LD_PRELOAD) to open the pty.

    python3 stubs/clock/clock.py --mode V10 --club C1 --loft 0001
"""
import argparse
import glob
import hashlib
import importlib
import json
import os
import select
import stat
import sys
import tty

sys.dont_write_bytecode = True   # nothing is written next to the stand-in's sources


class Clock:
    """What the clock keeps, shared by the protocol modules."""

    def __init__(self, fd, args):
        self.fd = fd
        self.club = args.club
        self.loft = args.loft
        self.device_id = args.device_id.upper()
        self.fw = args.fw
        self.loft_info = {}   # loft fields uploaded to the clock (V8 setLoftInfo)
        self.pigeons = []     # uploaded birds, each in the protocol's own field names
        self.pending = []     # reply frames still to send, one for each ack from the program
        self.buf = b""        # bytes received and not yet handled
        self.answers = args.answers   # replies still to send (None: no limit)

    def send(self, data):
        if self.answers is not None:
            if self.answers <= 0:
                return
            self.answers -= 1
        os.write(self.fd, data)

    def stream(self, frames):
        """Sends the first frame now and each following one after the program's ack."""
        self.pending = list(frames)
        self.acked()

    def acked(self):
        if self.pending:
            self.send(self.pending.pop(0))

    @staticmethod
    def checksum(text):
        """First 4 bytes of MD5 as 8 uppercase hex digits (the V9/V10 checksum)."""
        return hashlib.md5(text.encode("utf-8")).hexdigest()[:8].upper()

    def handle(self, commands, data, encoding, answer, is_ack):
        """Answers one V9/V10 JSON message: an ack of a streamed record (is_ack) sends the next
        one, a command runs from the protocol's table. answer(id, method, code) is the protocol's
        result frame, for a malformed message or params (2), an unknown method (3) or a wrong
        checksum (4)."""
        try:
            msg = json.loads(data.decode(encoding))
            id_, method, params = msg.get("id", 0), msg.get("method"), msg.get("params")
        except (ValueError, AttributeError):
            self.send(answer(0, "", 2))           # format error
            return
        if is_ack(msg):
            self.acked()
            return
        params = params or {}
        if method not in commands:
            self.send(answer(id_, method, 3))     # method not supported
            return
        handler, fields = commands[method]
        source = str(id_) + method + "".join(str(params.get(f, "")) for f in fields)
        if params.get("checksum") != self.checksum(source):
            self.send(answer(id_, method, 4))     # checksum error
            return
        try:
            handler(self, id_, params)
        except (ValueError, TypeError, KeyError):
            self.send(answer(id_, method, 2))     # format error

def command_table():
    """A V9/V10 protocol's table (method -> (handler, params its checksum covers)) and the
    decorator that fills it: @command("Method", "param", ...)."""
    table = {}

    def command(method, *fields):
        def register(handler):
            table[method] = (handler, fields)
            return handler
        return register
    return table, command


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--mode", choices=["V8", "V9", "V10"], default="V10")
    p.add_argument("--club", default="C1", help="club code (Sys.ClubNo)")
    p.add_argument("--loft", default="0001", help="loft number the clock is set to")
    p.add_argument("--device-id", default="0A1B2C3D", help="clock id, 8 hex digits")
    p.add_argument("--fw", help="firmware version text (default per mode)")
    p.add_argument("--mute", action="store_true", help="read but never answer (a clock that is off)")
    p.add_argument("--answers", type=int, help="send this many replies, then none (a clock unplugged mid-transfer)")
    args = p.parse_args()
    args.fw = args.fw or {"V8": "V8.0", "V9": "V9.5.50_20", "V10": "V10.1.0.0"}[args.mode]
    protocol = importlib.import_module(args.mode.lower())
    # More commands of a protocol may live in files named after it, e.g. v9_race.py for V9.
    here = os.path.dirname(os.path.abspath(__file__))
    for extra in sorted(glob.glob(os.path.join(here, args.mode.lower() + "_*.py"))):
        importlib.import_module(os.path.basename(extra)[:-3])

    master, slave = os.openpty()
    tty.setraw(slave)   # the slave stays open here too, so the program may open and close it
    print(os.ttyname(slave), flush=True)
    clock = Clock(master, args)

    # Started from a pipe (e.g. by a test), the clock ends when that pipe closes.
    watch = [sys.stdin] if stat.S_ISFIFO(os.fstat(0).st_mode) else []
    while True:
        ready, _, _ = select.select([master] + watch, [], [])
        if sys.stdin in ready and not sys.stdin.buffer.read1(4096):
            return
        if master in ready:
            data = os.read(master, 4096)
            if not args.mute:
                clock.buf += data
                protocol.feed(clock)


if __name__ == "__main__":
    main()
