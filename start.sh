#!/usr/bin/env bash
# Builds the site and serves it on 127.0.0.1:PORT until Ctrl-C: nginx in front of
# fastcgi-mono-server4, and a mail sink (aiosmtpd) that keeps each mail in RUN_DIR/mail/new.
# Usage: ./start.sh [PORT=8080] [SERVED_ROOT=src] [RUN_DIR=.run]
# The FastCGI and SMTP ports are PORT+2 and PORT+1.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${1:-8080}
root=$(cd "${2:-$here/src}" && pwd)
run=$(mkdir -p "${3:-$here/.run}" && cd "${3:-$here/.run}" && pwd)
smtp=$((port + 1))
fcgi=$((port + 2))

dotnet build "$here/src/FenviTec.Publisher.WebUI.csproj" -nologo -v q >"$run/build.log" || { cat "$run/build.log"; exit 1; }
if [ "$root" != "$here/src" ]; then
    mkdir -p "$root/bin" && cp -r "$here/src/bin/." "$root/bin/"
fi

# machine-specific settings, kept out of git: the served root's path, the PayPal checkout stand-in and the mail sink
printf '<appSettings>\n  <add key="App_Path" value="%s" />\n  <add key="PayPal_Url" value="http://127.0.0.1:%s/PayPal/checkout" />\n</appSettings>\n' "$root" "$port" >"$root/App_Path.config"
printf '<smtp deliveryMethod="Network">\n  <network host="127.0.0.1" port="%s" />\n</smtp>\n' "$smtp" >"$root/Smtp.config"

mkdir -p "$run/mail/new" "$run/mail/cur" "$run/mail/tmp" "$run/nginx"
cat >"$run/nginx/nginx.conf" <<CONF
daemon off;
user $(id -un) $(id -gn);
pid $run/nginx/nginx.pid;
error_log $run/nginx/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/nginx/body;
    fastcgi_temp_path $run/nginx/fastcgi;
    proxy_temp_path $run/nginx/proxy;
    uwsgi_temp_path $run/nginx/uwsgi;
    scgi_temp_path $run/nginx/scgi;
    server {
        listen 127.0.0.1:$port;
        root $root;
        location = / { return 302 /Default.aspx; }
        include $here/stubs/PayPal/checkout.conf;
        location / {
            fastcgi_pass 127.0.0.1:$fcgi;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF

trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM
/usr/bin/aiosmtpd -n -l "127.0.0.1:$smtp" -c aiosmtpd.handlers.Mailbox "$run/mail" &
fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$fcgi >"$run/fastcgi.log" 2>&1 &
/usr/sbin/nginx -p "$run/nginx" -e "$run/nginx/error.log" -c "$run/nginx/nginx.conf" &
echo "FenviTec Publisher on http://127.0.0.1:$port/ (mail in $run/mail/new); Ctrl-C stops it."
wait
