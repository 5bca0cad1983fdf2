#!/bin/bash
# Starts the site on http://127.0.0.1:${TA_PORT:-8080}/ : MariaDB (the database is created from db/schema.sql and
# db/seed.sql when it is not there), fastcgi-mono-server4 on the web root site/, and nginx with the project's own config.
# TA_PORT, TA_FCGI_PORT and TA_DB (the database named in site/web.config) may be set to run a second copy beside it.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
PORT="${TA_PORT:-8080}"
FCGI_PORT="${TA_FCGI_PORT:-9000}"
DB="${TA_DB:-timeattendance}"
RUN="$ROOT/.run"
mkdir -p "$RUN/nginx" "$ROOT/site/App_Data/mail"

[ -d "$ROOT/site/bin" ] || dotnet build "$ROOT/TimeAttendance.csproj" -nologo -v q

if ! mysqladmin ping >/dev/null 2>&1; then
  service mariadb start >/dev/null
fi
if ! mysql -e "USE \`$DB\`" 2>/dev/null; then
  mysql -e "CREATE DATABASE \`$DB\`; CREATE USER IF NOT EXISTS 'ta'@'127.0.0.1' IDENTIFIED BY 'ta'; GRANT ALL ON \`$DB\`.* TO 'ta'@'127.0.0.1';"
  cat "$ROOT"/db/schema.sql "$ROOT"/db/seed.sql | mysql "$DB"
fi

export MONO_IOMAP=all
nohup fastcgi-mono-server4 /applications=/:"$ROOT/site" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"

cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events { worker_connections 256; }
http {
  access_log off;
  client_body_temp_path $RUN/nginx/body;
  fastcgi_temp_path $RUN/nginx/fastcgi;
  proxy_temp_path $RUN/nginx/proxy;
  uwsgi_temp_path $RUN/nginx/uwsgi;
  scgi_temp_path $RUN/nginx/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$PORT;
    location = / { return 302 /Index.aspx; }
    location = /index.aspx { return 302 /Index.aspx\$is_args\$args; }
    location / {
      root $ROOT/site;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
nginx -c "$RUN/nginx.conf" -p "$RUN/nginx/"

for i in $(seq 1 60); do
  if curl -s -o /dev/null "http://127.0.0.1:$PORT/Index.aspx"; then break; fi
  sleep 1
done
echo "Site: http://127.0.0.1:$PORT/Index.aspx"
