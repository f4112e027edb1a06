#!/usr/bin/env bash
# Builds and starts DBat with the SQL Server stand-in serving the ATSII instance on this machine.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build DBat.slnx -nologo -v q || exit 1
data=~/.dbat-sqldata
mkdir -p "$data"
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port 1433 --data "$data" --instance ATSII \
    --script ATSII=src/ATSIICore/ATSIISchema.sql --script ATSII=src/ATSIICore/ATSIISampleData.sql > "$data/server.log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 1 100); do grep -q listening "$data/server.log" && break; sleep 0.2; done
if [ -n "${DISPLAY:-}" ]; then
    mono src/bin/Debug/net48/DBat.exe
else
    xvfb-run -a -s "-screen 0 1280x1024x24" mono src/bin/Debug/net48/DBat.exe
fi
