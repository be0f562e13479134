#!/usr/bin/env bash
# Starts the microblog back office on 127.0.0.1: fastcgi-mono-server4 serves the web root, nginx passes to it.
# PORT (default 8080) is nginx's port, PORT+1 the FastCGI one; WEB_ROOT (default src/) is the site. Ctrl-C stops it.
set -u
here=$(cd "$(dirname "$0")" && pwd)
port=${PORT:-8080}
root=${WEB_ROOT:-$here/src}
run=$(mktemp -d)
chmod 755 "$run"
cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    client_max_body_size 4m;
    server {
        listen 127.0.0.1:$port;
        root $root;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$((port + 1));
        }
    }
}
CONF
pids=""
stop() { kill $pids 2>/dev/null; wait; rm -rf "$run"; exit 0; }
trap stop INT TERM
fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$((port + 1)) &
pids="$!"
nginx -c "$run/nginx.conf" -e "$run/error.log" -g 'daemon off;' &
pids="$pids $!"
echo "http://127.0.0.1:$port/manage/Microblog/MircGuide.aspx"
wait -n
stop
