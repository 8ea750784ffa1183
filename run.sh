#!/usr/bin/env bash
# Builds and starts the program; under Xvfb when there is no display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/BrivaRen/BrivaRen.csproj -nologo -v q
# The shim lets Mono's SerialPort open a pseudo-terminal (the stand-in clock, stubs/clock).
[ -e stubs/ptyshim.so ] || gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
export LD_PRELOAD="$PWD/stubs/ptyshim.so"
cd src/BrivaRen/bin/Debug/net48
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
  exec mono BrivaRen.exe
else
  exec xvfb-run -a -s "-screen 0 1400x900x24" mono BrivaRen.exe
fi
