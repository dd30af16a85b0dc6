#!/usr/bin/env bash
# Starts the project's private MariaDB (data under .run/mysql, port DB_PORT, 3307 as in
# Web.config) and loads the schema, the seed and the demo users when the data folder is new,
# or anew with --reset.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
run="$top/.run"; data="$run/mysql"; sock="$run/mysqld.sock"; port="${DB_PORT:-3307}"
mkdir -p "$run"
load=0
if [ ! -d "$data/mysql" ]; then
  mariadb-install-db --user=root --datadir="$data" >"$run/install-db.log" 2>&1
  load=1
fi
if ! mariadb --socket="$sock" -e 'select 1' >/dev/null 2>&1; then
  mariadbd --no-defaults --user=root --datadir="$data" --port="$port" --bind-address=127.0.0.1 \
    --socket="$sock" --pid-file="$run/mysqld.pid" >"$run/mysqld.log" 2>&1 &
  for _ in $(seq 120); do mariadb --socket="$sock" -e 'select 1' >/dev/null 2>&1 && break; sleep 0.5; done
fi
if [ "$load" = 1 ] || [ "${1:-}" = --reset ]; then
  mariadb --socket="$sock" -e "DROP DATABASE IF EXISTS simuladores; CREATE DATABASE simuladores CHARACTER SET utf8mb4;
    CREATE USER IF NOT EXISTS 'simuladores'@'127.0.0.1' IDENTIFIED BY 'simuladores';
    GRANT ALL ON simuladores.* TO 'simuladores'@'127.0.0.1';"
  cat "$top"/Cytevia.Dal/Database/*.sql "$top"/stubs/Database/*.sql | mariadb --socket="$sock" simuladores
fi
