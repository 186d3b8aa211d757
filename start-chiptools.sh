#!/usr/bin/env bash
# Starts ChipTools with what it needs: the back-end stand-in (stubs/Backend) on port 5080, the local service
# (mono-service, port 16666, emulated keys in its SenseLockKeys folder) and the local database created from the
# shipped schema. Under no display it runs inside xvfb-run. The stand-in and the service stop when ChipTools exits.
set -e
cd "$(dirname "$0")"
dotnet build DALDARA.sln -c Release -nologo -v q
out=bin/Release/net48
data="${XDG_CONFIG_HOME:-$HOME/.config}"
mkdir -p "$data"
[ -f "$data/database.db" ] || sqlite3 "$data/database.db" < src/DALDARA.ChipTools.Database/schema.sql
mono stubs/Backend/$out/DALDARA.Backend.Stub.exe 5080 & backend=$!
lock=$(mktemp -u /tmp/daldara-service.XXXX.lock)
(cd src/DALDARA.Service.WindowsService/$out && mkdir -p SenseLockKeys && mono-service -l:"$lock" DALDARA.Service.WindowsService.exe)
trap 'kill $backend 2>/dev/null; [ -f "$lock" ] && kill "$(cat "$lock")" 2>/dev/null' EXIT
sleep 2
cd src/DALDARA.ChipTools/$out
if [ -n "$DISPLAY" ]; then mono DALDARA.ChipTools.exe; else xvfb-run -a mono DALDARA.ChipTools.exe; fi
