#!/usr/bin/env bash
# Builds everything, starts the SQL Server stand-in on this machine and runs the tests under Xvfb.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build DBat.slnx -nologo -v q || exit 1
data=$(mktemp -d)
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port 1433 --data "$data" --instance ATSII > "$data/server.log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -rf "$data"' EXIT
for i in $(seq 1 100); do grep -q listening "$data/server.log" && break; sleep 0.2; done
kill -0 $server 2>/dev/null || { cat "$data/server.log"; echo "0 passed, 1 failed"; exit 1; }
xvfb-run -a -s "-screen 0 1280x1024x24" mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
    tests/DBat.Tests/bin/Debug/net48/DBat.Tests.dll -parallel none "$@" | tee "$data/tests.log"
rc=${PIPESTATUS[0]}
total=$(grep -o 'Total: [0-9]*' "$data/tests.log" | tail -1 | grep -o '[0-9]*')
failed=$(grep -o 'Failed: [0-9]*' "$data/tests.log" | tail -1 | grep -o '[0-9]*')
errors=$(grep -o 'Errors: [0-9]*' "$data/tests.log" | tail -1 | grep -o '[0-9]*')
failed=$(( ${failed:-0} + ${errors:-0} ))
echo "$(( ${total:-0} - failed )) passed, $failed failed"
exit $rc
