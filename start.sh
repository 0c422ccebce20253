#!/usr/bin/env bash
# Builds, starts PostgreSQL, loads db/ into a new database, copies the build into web/bin and
# serves web/ at http://127.0.0.1:8080/ (nginx -> fastcgi-mono-server4). Stays in the foreground.
# Run from the repo root as root. ./start.sh --reset drops and reloads the database.
set -euo pipefail
cd "$(dirname "$0")"
RUN=$PWD/.run WEB=$PWD/web
export MONO_IOMAP=all

stop() { # stop nginx or mono (also what an earlier run left) by its pid file, and wait for it
  [ -f "$RUN/$1.pid" ] || return 0
  local p; p=$(cat "$RUN/$1.pid"); rm -f "$RUN/$1.pid"
  kill "$p" 2>/dev/null || return 0
  for i in $(seq 50); do kill -0 "$p" 2>/dev/null || break; sleep 0.2; done
}
stop nginx; stop mono

dotnet build Welririx.csproj -c Release

# PostgreSQL: role and database welririx.
pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start
for i in $(seq 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
pg() { runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 "$@"; }
pg <<'SQL'
DO $$ BEGIN
  IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'welririx') THEN
    CREATE ROLE welririx LOGIN CREATEDB PASSWORD 'welririx';
  END IF;
END $$;
SQL
if [ "${1:-}" = --reset ]; then pg -c 'DROP DATABASE IF EXISTS welririx WITH (FORCE)'; fi
if [ -z "$(pg -tAc "SELECT 1 FROM pg_database WHERE datname = 'welririx'")" ]; then
  pg -c 'CREATE DATABASE welririx OWNER welririx'
  for f in db/schema.sql db/data.sql; do
    if [ -f "$f" ]; then PGPASSWORD=welririx psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U welririx -d welririx -f "$f"; fi
  done
fi

mkdir -p "$WEB/bin" "$RUN/tmp"
cp bin/Release/net48/*.dll bin/Release/net48/*.pdb "$WEB/bin/"

cat > "$RUN/nginx.conf" <<EOF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 256; }
http {
  include /etc/nginx/mime.types;
  default_type application/octet-stream;
  access_log $RUN/nginx-access.log;
  client_body_temp_path $RUN/tmp/body;
  fastcgi_temp_path $RUN/tmp/fastcgi;
  proxy_temp_path $RUN/tmp/proxy;
  uwsgi_temp_path $RUN/tmp/uwsgi;
  scgi_temp_path $RUN/tmp/scgi;
  server {
    listen 127.0.0.1:8080;
    root $WEB;
    index Default.aspx;
    location ~* \.(css|js|png|gif|jpg|jpeg|ico|svg)\$ { }
    location / {
      fastcgi_pass 127.0.0.1:9000;
      fastcgi_index Default.aspx;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
EOF

trap 'stop nginx; stop mono' EXIT
trap 'exit 130' INT TERM
fastcgi-mono-server4 /applications=/:"$WEB"/ /socket=tcp:127.0.0.1:9000 &
MONO=$!
echo $MONO > "$RUN/mono.pid"
for i in $(seq 30); do grep -qi '0100007F:2328 00000000:0000 0A' /proc/net/tcp && break; sleep 1; done # 9000 listening
nginx -c "$RUN/nginx.conf"
echo "Welririx: http://127.0.0.1:8080/"
wait $MONO
