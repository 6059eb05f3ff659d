#!/usr/bin/env bash
# Builds DVD Generator, prepares its folder and starts it from there, on $DISPLAY or else on an Xvfb screen :99.
set -e
cd "$(dirname "$0")"
if [ -z "$DISPLAY" ]; then exec xvfb-run -n 99 -s "-ac -screen 0 1024x768x24" "$0" "$@"; fi
dotnet build src
out=src/bin/Debug/net48
stubs/prepare $out
export MONO_IOMAP=all temp=${temp:-/tmp}
cd $out
exec mono DVD_Generator.exe
