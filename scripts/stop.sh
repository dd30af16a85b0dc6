#!/usr/bin/env bash
# Stops what scripts/start.sh and scripts/db.sh started (nginx, fastcgi-mono-server4, MariaDB).
top=$(cd "$(dirname "$0")/.." && pwd)
for pid in "$top"/.run/*.pid; do
  [ -f "$pid" ] && kill "$(cat "$pid")" 2>/dev/null && rm -f "$pid"
done
exit 0
