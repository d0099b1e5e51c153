#!/usr/bin/env bash
# Starts the services stand-in on 127.0.0.1:8091 (called by scripts/start.sh with the .run folder).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
run=$1
if [ -f "$run/services.pid" ] && kill -0 "$(cat "$run/services.pid")" 2>/dev/null; then exit 0; fi
dotnet build "$here/Services.csproj" -nologo -v q -o "$run/services-bin" > "$run/services-build.log" 2>&1 || { cat "$run/services-build.log"; exit 1; }
DOTNET_hostBuilder__reloadConfigOnChange=false setsid dotnet "$run/services-bin/Services.dll" > "$run/services.log" 2>&1 &
echo $! > "$run/services.pid"
for i in $(seq 1 60); do curl -s -o /dev/null http://127.0.0.1:8091/ && break; sleep 0.5; done
