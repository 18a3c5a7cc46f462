#!/usr/bin/env bash
# Builds the site and starts MariaDB, the SMTP listener, fastcgi-mono-server4 and nginx on
# 127.0.0.1. With FRESH=1 the database is created anew from db/schema.sql.
set -euo pipefail

root=$(cd "$(dirname "$0")/.." && pwd)
run="$root/.run"
site_port=8085
fastcgi_port=9005
db_port=3316

bash "$root/scripts/setup.sh"
mkdir -p "$run"

dotnet build "$root/src/evberex.csproj" -nologo -v q

# Database
if [ "${FRESH:-0}" = "1" ]; then
    rm -rf "$run/mysql"
fi
new_db=0
if [ ! -d "$run/mysql" ]; then
    mysql_install_db --user=root --datadir="$run/mysql" >"$run/mysql_install.log" 2>&1
    new_db=1
fi
mariadbd --user=root --datadir="$run/mysql" --socket="$run/mysql.sock" --port=$db_port \
    --bind-address=127.0.0.1 --pid-file="$run/mariadb.pid" >"$run/mariadb.log" 2>&1 &
for i in $(seq 1 60); do
    mysql -S "$run/mysql.sock" -uroot -e "select 1" >/dev/null 2>&1 && break
    sleep 1
done
if [ "$new_db" = "1" ]; then
    mysql -S "$run/mysql.sock" -uroot <<SQL
CREATE DATABASE evberex;
CREATE USER 'evberex'@'127.0.0.1' IDENTIFIED BY 'evberex';
GRANT ALL PRIVILEGES ON evberex.* TO 'evberex'@'127.0.0.1';
SQL
    mysql -S "$run/mysql.sock" -uroot evberex < "$root/db/schema.sql"
fi

# SMTP listener: each message lands as a file in .run/mail/new
mkdir -p "$run/mail/tmp" "$run/mail/new" "$run/mail/cur"
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox "$run/mail" \
    >"$run/smtp.log" 2>&1 &
echo $! >"$run/smtp.pid"

# Web host
MONO_IOMAP=all LANG=C fastcgi-mono-server4 /applications=/:"$root/src" \
    /socket=tcp:127.0.0.1:$fastcgi_port >"$run/fastcgi.log" 2>&1 &
echo $! >"$run/fastcgi.pid"

mkdir -p "$run/nginx"
cat >"$run/nginx.conf" <<CONF
user root;
daemon off;
pid $run/nginx.pid;
error_log $run/nginx/error.log;
events { worker_connections 64; }
http {
    access_log $run/nginx/access.log;
    client_body_temp_path $run/nginx/body;
    fastcgi_temp_path $run/nginx/fastcgi;
    proxy_temp_path $run/nginx/proxy;
    uwsgi_temp_path $run/nginx/uwsgi;
    scgi_temp_path $run/nginx/scgi;
    client_max_body_size 50m;
    server {
        listen 127.0.0.1:$site_port;
        root $root/src;
        location / {
            fastcgi_pass 127.0.0.1:$fastcgi_port;
            include /etc/nginx/fastcgi_params;
            fastcgi_index default.aspx;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -c "$run/nginx.conf" >"$run/nginx/stdout.log" 2>&1 &

# The first request compiles the pages; wait until the login page answers.
for i in $(seq 1 120); do
    code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$site_port/Account/Login.aspx" || true)
    [ "$code" = "200" ] && break
    sleep 1
done
echo "evberex is running at http://127.0.0.1:$site_port/Account/Login.aspx (stop it with scripts/stop.sh)"
