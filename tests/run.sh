#!/usr/bin/env bash
# The test command: resets the private MariaDB, builds and starts the program (scripts/start.sh),
# runs the xunit tests under Mono, stops what it started and prints the count of passed and
# failed tests.
set -uo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
bash "$top/scripts/stop.sh"
bash "$top/scripts/db.sh" --reset || exit 1
bash "$top/scripts/start.sh" || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
cd "$top/tests/Cytevia.Tests/bin/Debug/net48" || exit 1
MONO_IOMAP=all mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" Cytevia.Tests.dll -noshadow -xml results.xml "$@"
rc=$?
bash "$top/scripts/stop.sh"
python3 -c "import xml.etree.ElementTree as t; a=t.parse('results.xml').getroot().find('assembly'); print(a.get('passed'), 'passed,', int(a.get('failed')) + int(a.get('errors', 0)), 'failed')" || rc=1
exit $rc
