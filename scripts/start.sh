#!/usr/bin/env bash
# Starts MILALIX on this machine: builds if needed, MariaDB from .run/mysql, the database scripts,
# the stand-ins under stubs/, fastcgi-mono-server4 and nginx on 127.0.0.1. Prints the sign-in URL.
# Stop it all with scripts/stop.sh (it stops only what this script started, by the pid files in .run/).
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
run="$top/.run"
web="$top/001_MILALIX/src"
port=${MILALIX_PORT:-8080}
mkdir -p "$run"

if [ ! -f "$web/bin/MILALIX.dll" ] || [ -n "$(find "$top/001_MILALIX" "$top/002_ConShopBLL" "$top/stubs" -name '*.cs' -newer "$web/bin/MILALIX.dll" -print -quit)" ]; then
  dotnet build "$web/MILALIX.csproj" -nologo -v q
fi

# MariaDB from a data folder of the project's own
if [ ! -d "$run/mysql/mysql" ]; then
  mariadb-install-db --no-defaults --user=root --datadir="$run/mysql" --lower-case-table-names=1 --auth-root-authentication-method=normal > "$run/mysql-install.log" 2>&1
fi
if ! [ -f "$run/mysqld.pid" ] || ! kill -0 "$(cat "$run/mysqld.pid")" 2>/dev/null; then
  setsid mysqld --no-defaults --user=root --datadir="$run/mysql" --socket="$run/mysqld.sock" --port=3306 \
    --bind-address=127.0.0.1 --pid-file="$run/mysqld.pid" --lower-case-table-names=1 \
    --sql-mode=NO_ENGINE_SUBSTITUTION --event-scheduler=ON --log-error="$run/mysqld.err" > /dev/null 2>&1 &
  for i in $(seq 1 60); do [ -S "$run/mysqld.sock" ] && mysqladmin --socket="$run/mysqld.sock" -uroot ping >/dev/null 2>&1 && break; sleep 0.5; done
fi
db() { mysql --socket="$run/mysqld.sock" -uroot "$@"; }
db -e "CREATE USER IF NOT EXISTS 'milalix'@'127.0.0.1' IDENTIFIED BY 'milalix'; GRANT ALL ON *.* TO 'milalix'@'127.0.0.1'; FLUSH PRIVILEGES;"
if [ -z "$(db -N -e "SHOW DATABASES LIKE 'portaldb'")" ]; then
  "$top/scripts/load-db.sh"
fi

# stand-ins of outside services, if any
for s in "$top"/stubs/*/start.sh; do
  [ -f "$s" ] && bash "$s" "$run"
done

# the site: fastcgi-mono-server4 behind nginx
if ! [ -f "$run/fastcgi.pid" ] || ! kill -0 "$(cat "$run/fastcgi.pid")" 2>/dev/null; then
  mkdir -p "$web/Uploads"
  MONO_IOMAP=all setsid fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:9000 /printlog=false > "$run/fastcgi.log" 2>&1 &
  echo $! > "$run/fastcgi.pid"
fi
cat > "$run/nginx.conf" <<NGINX
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 256; }
http {
  access_log off;
  client_body_temp_path $run/nginx-body;
  fastcgi_temp_path $run/nginx-fastcgi;
  proxy_temp_path $run/nginx-proxy;
  uwsgi_temp_path $run/nginx-uwsgi;
  scgi_temp_path $run/nginx-scgi;
  client_max_body_size 50m;
  server {
    listen 127.0.0.1:$port;
    root $web;
    location / {
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_read_timeout 300;
    }
  }
}
NGINX
if ! [ -f "$run/nginx.pid" ] || ! kill -0 "$(cat "$run/nginx.pid")" 2>/dev/null; then
  nginx -c "$run/nginx.conf"
fi
for i in $(seq 1 120); do
  code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$port/Login.aspx" || true)
  [ "$code" = "200" ] && break; sleep 1
done
echo "MILALIX is up: http://127.0.0.1:$port/Login.aspx"
