#!/bin/bash
# Builds, starts the site on a fresh copy of the database, runs the tests of tests/ against it, and stops what it started.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
DB="${TA_DB:-timeattendance}"
cd "$ROOT"
dotnet build TimeAttendance.csproj -nologo -v q
if ! mysqladmin ping >/dev/null 2>&1; then service mariadb start >/dev/null; fi
mysql -e "DROP DATABASE IF EXISTS \`$DB\`"
rm -rf site/App_Data/mail
bash scripts/stop.sh
bash scripts/start.sh
trap 'bash "$ROOT/scripts/stop.sh"' EXIT
set -o pipefail
TA_SITE="$ROOT/site" dotnet test tests/TimeAttendance.Tests.csproj -nologo | tee "$ROOT/.run/test.log"
# The closing line in the plain form: "N passed, N failed".
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\),.*/\2 passed, \1 failed/p' "$ROOT/.run/test.log" | tail -1
