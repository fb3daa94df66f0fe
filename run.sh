#!/bin/bash
# Usage: ./run.sh 002_ValmeNiaDemos 8080 serves that app (001 or 002) on 127.0.0.1:8080 until Ctrl-C:
# fastcgi-mono-server4 runs it behind nginx, which also serves the www.asp.net stand-in on the next port.
set -e
app=$(realpath "$1/src") port=$2 tmp=$(mktemp -d)
cat > "$tmp/nginx.conf" <<END
user root;
pid $tmp/nginx.pid;
error_log stderr;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:$port;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME $app\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$tmp/fastcgi.sock;
    }
  }
  server {
    listen 127.0.0.1:$((port + 1));
    access_log /dev/stdout;
    root $(realpath "$(dirname "$0")/stubs/www.asp.net");
  }
}
END
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$tmp"' EXIT
http_proxy=http://127.0.0.1:$((port + 1)) fastcgi-mono-server4 /applications=/:"$app" /socket=unix:"$tmp/fastcgi.sock" &
nginx -c "$tmp/nginx.conf" -g 'daemon off;' &
wait -n
