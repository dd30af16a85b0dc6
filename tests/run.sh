#!/usr/bin/env bash
# The test command: resets the private MariaDB (scripts/db.sh), builds the solution and runs the
# xunit tests under Mono, then prints the count of passed and failed tests.
set -uo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
bash "$top/scripts/db.sh" --reset || exit 1
dotnet build "$top/Cytevia.slnx" -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
cd "$top/tests/Cytevia.Tests/bin/Debug/net48" || exit 1
MONO_IOMAP=all mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" Cytevia.Tests.dll -noshadow -xml results.xml "$@"
rc=$?
python3 -c "import xml.etree.ElementTree as t; a=t.parse('results.xml').getroot().find('assembly'); print(a.get('passed'), 'passed,', int(a.get('failed')) + int(a.get('errors', 0)), 'failed')" || rc=1
exit $rc
