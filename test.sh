#!/usr/bin/env bash
# Builds everything and runs all tests, under Xvfb when no display is set; ends with the line
# "N passed, N failed". A test still running after 5 minutes stops the run, and is named.
set -u
cd "$(dirname "$0")"
if [ -z "${DISPLAY:-}" ]; then
    # -noreset: otherwise Xvfb resets when its last client leaves, and drops a client that connects
    # meanwhile (a tray or a program started then fails with "cannot open display").
    Xvfb :97 -screen 0 1280x1024x24 -noreset >/dev/null 2>&1 &
    xvfb=$!
    export DISPLAY=:97
    sleep 1
fi
out=$(mktemp)
dotnet test tests/Tests.csproj --blame-hang-timeout 5m --blame-hang-dump-type none 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
passed=$(grep -oP 'Passed:\s+\K[0-9]+' "$out" | tail -1)
failed=$(grep -oP 'Failed:\s+\K[0-9]+' "$out" | tail -1)
[ "$rc" -ne 0 ] && [ -z "$failed" ] && failed=1
rm -f "$out"
[ -n "${xvfb:-}" ] && kill "$xvfb"
echo "${passed:-0} passed, ${failed:-0} failed"
exit "$rc"
