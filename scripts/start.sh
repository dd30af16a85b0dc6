#!/usr/bin/env bash
# Starts the program as it is meant to run: the private MariaDB (scripts/db.sh), the ASP.NET
# application under fastcgi-mono-server4 (content root ApiSimulators/src) and nginx on
# 127.0.0.1:PORT (8080 unless set) in front of it, which also serves PathUploads at /files/.
# Stop it with scripts/stop.sh.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
run="$top/.run"; port="${PORT:-8080}"; fcgi="${FCGI_PORT:-9000}"
bash "$top/scripts/db.sh"
dotnet build "$top/Cytevia.slnx" -nologo -v q >"$run/build.log" || { cat "$run/build.log"; exit 1; }
mkdir -p "$run/uploads" "$run/nginx"
cd "$run"
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$top/ApiSimulators/src/" /socket=tcp:127.0.0.1:"$fcgi" \
  >"$run/fastcgi.log" 2>&1 &
echo $! >"$run/fastcgi.pid"
cat >"$run/nginx/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/nginx/error.log;
events {}
http {
  access_log $run/nginx/access.log;
  client_body_temp_path $run/nginx; proxy_temp_path $run/nginx; fastcgi_temp_path $run/nginx;
  uwsgi_temp_path $run/nginx; scgi_temp_path $run/nginx;
  client_max_body_size 50m;
  server {
    listen 127.0.0.1:$port;
    root $top/ApiSimulators/src;
    location /files/ { alias $run/uploads/; }
    location / {
      fastcgi_pass 127.0.0.1:$fcgi;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
nohup nginx -c "$run/nginx/nginx.conf" >"$run/nginx/nginx.out" 2>&1 &
for _ in $(seq 120); do
  curl -sf -o /dev/null "http://127.0.0.1:$port/api/reporte/getlistsimulador" && break
  sleep 1
done
echo "The simulators API listens on http://127.0.0.1:$port/ (stop it with scripts/stop.sh)"
