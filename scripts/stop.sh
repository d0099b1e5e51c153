#!/usr/bin/env bash
# Stops what scripts/start.sh started, by the pid files it keeps in .run/.
top=$(cd "$(dirname "$0")/.." && pwd)
run="$top/.run"
for p in "$run"/*.pid; do
  [ -f "$p" ] || continue
  pid=$(cat "$p")
  kill "$pid" 2>/dev/null && for i in $(seq 1 40); do kill -0 "$pid" 2>/dev/null || break; sleep 0.25; done
  rm -f "$p"
done
