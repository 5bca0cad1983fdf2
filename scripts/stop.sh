#!/bin/bash
# Stops the nginx and fastcgi-mono-server4 that scripts/start.sh started (MariaDB keeps running).
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$ROOT/.run"
[ -f "$RUN/nginx/nginx.pid" ] && kill "$(cat "$RUN/nginx/nginx.pid")" 2>/dev/null
[ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null
rm -f "$RUN/nginx/nginx.pid" "$RUN/fastcgi.pid"
exit 0
