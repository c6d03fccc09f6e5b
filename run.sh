#!/bin/bash
# Builds the site and serves it on 127.0.0.1: nginx in front of fastcgi-mono-server4.
# Usage: ./run.sh [web root] [port]   (defaults: site/ and 8080)
set -e
cd "$(dirname "$0")"
ROOT="$(realpath "${1:-site}")"
PORT="${2:-8080}"
if [ -z "$SKIP_BUILD" ]; then
    dotnet build Site.csproj -nologo -v q
fi
if [ "$ROOT" != "$(realpath site)" ]; then
    mkdir -p "$ROOT/bin"
    cp -r site/bin/. "$ROOT/bin/"
fi
mkdir -p "$ROOT/App_Data" "$ROOT/upload" "$ROOT/js"
cp stubs/menujs.js "$ROOT/js/"
if [ ! -f "$ROOT/App_Data/site.db" ]; then
    cat db/schema.sql db/seed.sql | sqlite3 "$ROOT/App_Data/site.db"
fi
RUN="$(mktemp -d /tmp/site-run.XXXXXX)"
SOCKET="$RUN/mono.sock"
sed -e "s#@PORT@#$PORT#g" -e "s#@ROOT@#$ROOT#g" -e "s#@SOCKET@#$SOCKET#g" -e "s#@RUN@#$RUN#g" conf/nginx.conf > "$RUN/nginx.conf"
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$ROOT" /socket=unix:"$SOCKET" /printlog=false > "$RUN/mono.log" 2>&1 &
MONO_PID=$!
trap 'kill $MONO_PID $NGINX_PID 2>/dev/null; rm -rf "$RUN"' EXIT INT TERM
for i in $(seq 1 100); do [ -S "$SOCKET" ] && break; sleep 0.1; done
nginx -p "$RUN" -c "$RUN/nginx.conf" &
NGINX_PID=$!
echo "serving $ROOT on http://127.0.0.1:$PORT/"
wait $NGINX_PID
