#!/usr/bin/env bash
# Stops what scripts/start.sh and scripts/db.sh started (nginx, fastcgi-mono-server4, MariaDB).
top=$(cd "$(dirname "$0")/.." && pwd)
for file in "$top"/.run/*.pid; do
  [ -f "$file" ] || continue
  pid=$(cat "$file")
  kill "$pid" 2>/dev/null
  for _ in $(seq 60); do kill -0 "$pid" 2>/dev/null || break; sleep 0.5; done
  rm -f "$file"
done
exit 0
