#!/usr/bin/env bash
# Builds the library, the example and the tests, then runs the tests under mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q
cd tests/bin/Debug/net48
set +e
xvfb-run -a -s "-screen 0 1024x768x24" mono xunit.console.exe Tests.dll -xml results.xml
status=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("results.xml").getroot().find("assembly")
print(f"{a.get('passed')} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed, {a.get('skipped')} skipped")
PY
exit $status
