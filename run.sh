#!/usr/bin/env bash
# ./run.sh start: builds the site and serves it on http://127.0.0.1:8080 until stopped.
# ./run.sh test: builds it, makes a fresh database, starts it, runs the tests and stops it.
set -eu
cd "$(dirname "$0")"
dotnet build src -v q -nologo
db=src/App_Data/Database1.db
if [ "${1:-}" = test ]; then rm -f "$db"; fi
[ -f "$db" ] || sqlite3 "$db" < src/App_Data/schema.sql
export MAIL_LOG=/tmp/mega-mail.log MEGA_DB="$PWD/$db"
python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 > "$MAIL_LOG" 2>&1 &
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 > /tmp/mega-mono.log 2>&1 &
nginx -p "$PWD/" -c "$PWD/nginx.conf" &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
if [ "${1:-}" = test ]; then
  for i in $(seq 60); do curl -s -o /dev/null http://127.0.0.1:8080/Home/Login && break; sleep 1; done
  dotnet test tests -nologo
else
  echo "Open http://127.0.0.1:8080/"; wait
fi
