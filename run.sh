#!/usr/bin/env bash
# Builds the back office library, starts a fresh MariaDB, and serves src/BackOffice through
# mono-fastcgi-server4 behind nginx on http://127.0.0.1:8080/ until stopped (Ctrl+C).
# "./run.sh test" runs the tests under tests/ against it instead, then stops everything.
set -e
cd "$(dirname "$0")"
root=$PWD
run=$root/.run

missing=""
for package in mono-devel mono-fastcgi-server4 nginx-light mariadb-server; do
    dpkg -s $package >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi

dotnet build src/BackOfficeClass -o src/BackOffice/bin
cp stubs/SignIn.aspx src/BackOffice/
rm -rf "$run"
mkdir -p "$run"
trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT

mariadb-install-db --user=root --datadir="$run/db" --auth-root-authentication-method=normal >/dev/null
mariadbd --user=root --datadir="$run/db" --socket="$run/db.sock" --pid-file="$run/db.pid" \
    --bind-address=127.0.0.1 --port=3307 &
until mariadb -uroot --socket="$run/db.sock" -e 'select 1' >/dev/null 2>&1; do sleep 1; done
mariadb -uroot --socket="$run/db.sock" < db/schema.sql

fastcgi-mono-server4 /applications=/:"$root/src/BackOffice" /socket=tcp:127.0.0.1:9000 &
cat > "$run/nginx.conf" <<'CONF'
daemon off;
pid .run/nginx.pid;
error_log stderr;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root src/BackOffice;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME $document_root$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
nginx -p "$root" -c "$run/nginx.conf" &
until (echo > /dev/tcp/127.0.0.1/8080) 2>/dev/null; do sleep 1; done

if [ "$1" = test ]; then
    dotnet test tests
    exit
fi
echo "Serving http://127.0.0.1:8080/RewardManagementSetBranch.aspx?KeyID=1"
wait
