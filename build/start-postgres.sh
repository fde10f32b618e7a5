#!/usr/bin/env bash
# Starts a throwaway PostgreSQL on 127.0.0.1:55432 with a test database (one per checkout) loaded from
# database/schema.sql, installing PostgreSQL from Debian's packages when missing.
# Prints the connection string; tests read it from GALTENIX_TEST_DB.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! ls /usr/lib/postgresql/*/bin/initdb >/dev/null 2>&1; then
  (apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql) >&2
fi
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
data=/tmp/galtenix-pg
port=55432
db=galtenix_test_$(pwd | md5sum | cut -c1-8)
exec 9>/tmp/galtenix-pg.lock; flock 9
if [ "$(id -u)" = 0 ]; then run=(su postgres -s /bin/bash -c); else run=(bash -c); fi
if ! "${run[@]}" "$bin/pg_ctl -D $data status" >/dev/null 2>&1; then
  rm -rf "$data"; mkdir -p "$data"; [ "$(id -u)" = 0 ] && chown postgres "$data"
  "${run[@]}" "$bin/initdb -D $data -U postgres -A trust -E UTF8 --locale=C.UTF-8" >/dev/null
  "${run[@]}" "$bin/pg_ctl -D $data -o '-p $port -k /tmp -c listen_addresses=127.0.0.1' -l $data/log -w start" >/dev/null 9>&-  # the server must not inherit (and hold) the lock
fi
psql -h 127.0.0.1 -p $port -U postgres -qc "DROP DATABASE IF EXISTS $db" >/dev/null
psql -h 127.0.0.1 -p $port -U postgres -qc "CREATE DATABASE $db" >/dev/null
psql -h 127.0.0.1 -p $port -U postgres -d $db -q -v ON_ERROR_STOP=1 -f database/schema.sql >/dev/null
echo "Host=127.0.0.1;Port=$port;Username=postgres;Database=$db"
