#!/usr/bin/env bash
# Installs what is missing, builds the program, the stand-ins and the tests, and runs the tests
# under Xvfb. Prints "N passed, N failed" last; exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")"

need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb xauth"
command -v gcc >/dev/null || need="$need gcc"
[ -e /usr/lib/x86_64-linux-gnu/libsqlite3.so.0 ] || [ -e /usr/lib/aarch64-linux-gnu/libsqlite3.so.0 ] || need="$need libsqlite3-0"
if [ -n "$need" ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
fi

# The shim lets Mono's SerialPort open the stand-in clock's pseudo-terminal (stubs/clock).
gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
shim="$PWD/stubs/ptyshim.so"
gcc -shared -fPIC -O2 -o stubs/reader/libSCReader2.so stubs/reader/screader2.c
dotnet build tests/BrivaRen.Tests/BrivaRen.Tests.csproj -nologo -v q

out=tests/BrivaRen.Tests/bin/Debug/net48
runner=$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe | head -1)
rc=0
# The tests write lists but open no viewer: xdg-open does nothing during the run.
noview=$(mktemp -d)
printf '#!/bin/sh\nexit 0\n' > "$noview/xdg-open"
chmod +x "$noview/xdg-open"
# Mono never ends playing a sound (the ring reader's ok.wav) where ALSA finds no sound card, and
# keeps a CPU busy for the rest of the run: the tests play to ALSA's null device.
printf 'pcm.!default { type null }\n' > "$noview/asound.conf"
(cd "$out" && PATH="$noview:$PATH" ALSA_CONFIG_PATH="$noview/asound.conf" MONO_IOMAP=all xvfb-run -a -s "-screen 0 1400x900x24" env LD_PRELOAD="$shim" mono "$runner" BrivaRen.Tests.dll -parallel none -noshadow -xml results.xml) || rc=$?
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find('assembly')
    total, failed, errors = int(a.get('total')), int(a.get('failed')), int(a.get('errors'))
    print(f"{total - failed} passed, {failed + errors} failed")
except Exception as e:
    print("0 passed, 1 failed")
PY
exit $rc
