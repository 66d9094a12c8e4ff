#!/usr/bin/env bash
# Starts PostgreSQL, creates and loads the database, builds, then serves the page at
# http://127.0.0.1:8080/noticedata.aspx until stopped.
set -e
cd "$(dirname "$0")"
pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
if ! su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname = 'backend'\"" | grep -q 1
then
    su postgres -c "psql -c \"CREATE ROLE backend LOGIN PASSWORD 'backend'\" -c 'CREATE DATABASE backend OWNER backend'"
fi
PGPASSWORD=backend psql -q -h 127.0.0.1 -U backend -d backend -f db/schema.sql
dotnet build src -nologo -v q
trap exit TERM INT
trap 'kill $(jobs -p) 2>/dev/null' EXIT
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD" -c nginx.conf &
wait
