#!/usr/bin/env bash
# Installs what the site needs on this Debian host (as root) and sets up the host names and
# time zone that the code looks up. Each step is skipped when it is already done.
set -euo pipefail

packages="mono-devel mono-fastcgi-server4 nginx-light mariadb-server python3-aiosmtpd"
missing=""
for p in $packages; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi

# Mono finds time zones as files of the tz database; the code asks for "India Standard Time".
if [ ! -e "/usr/share/zoneinfo/India Standard Time" ]; then
    ln -s Asia/Kolkata "/usr/share/zoneinfo/India Standard Time"
fi

# The login page sends its mail to mail.sender.example; the SMTP listener runs on this machine.
if ! grep -q "mail.sender.example" /etc/hosts; then
    echo "127.0.0.1 mail.sender.example" >> /etc/hosts
fi
