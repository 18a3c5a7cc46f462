#!/usr/bin/env bash
# Builds the site, starts it on a fresh database, runs the tests against it and stops it again.
set -euo pipefail

root=$(cd "$(dirname "$0")/.." && pwd)
bash "$root/scripts/stop.sh"
trap 'bash "$root/scripts/stop.sh"' EXIT
FRESH=1 bash "$root/scripts/start.sh"
export EVBEREX_URL="http://127.0.0.1:8085/"
export EVBEREX_MAILDIR="$root/.run/mail"
dotnet test "$root/tests/evberex.Tests.csproj" -nologo
