#!/usr/bin/env bash
# Builds the site, starts it (scripts/start.sh), runs the tests in tests/ against it, and stops it after.
set -uo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$top/001_MILALIX/src/MILALIX.csproj" -nologo -v q || exit 1
bash "$top/scripts/start.sh" && bash "$top/scripts/load-db.sh" || { bash "$top/scripts/stop.sh"; exit 1; }
dotnet test "$top/tests/MILALIX.Tests.csproj" -nologo --logger "console;verbosity=normal" 2>&1 | tee "$top/.run/test.log"
rc=${PIPESTATUS[0]}
passed=$(grep -oP '^\s*Passed:\s*\K[0-9]+' "$top/.run/test.log" | tail -1)
failed=$(grep -oP '^\s*Failed:\s*\K[0-9]+' "$top/.run/test.log" | tail -1)
echo "${passed:-0} passed, ${failed:-0} failed"
bash "$top/scripts/stop.sh"
exit $rc
