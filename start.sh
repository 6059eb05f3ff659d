#!/usr/bin/env bash
# Builds DVD Generator, prepares its folder, starts the stand-in distribution server (content and sample
# i386 folder in run/), then starts the program from its folder, on $DISPLAY or else on an Xvfb screen :99.
set -e
cd "$(dirname "$0")"
if [ -z "$DISPLAY" ]; then exec xvfb-run -n 99 -s "-ac -screen 0 1024x768x24" "$0" "$@"; fi
dotnet build src
out=$PWD/src/bin/Debug/net48
stubs/prepare $out
[ -d run/RELEASE ] || stubs/content.py run
rm -f run/port
stubs/server.py run run/port 2>run/server.log & trap "kill $!" EXIT
while [ ! -s run/port ]; do sleep 0.1; done
export MONO_IOMAP=all temp=${temp:-/tmp} PATH=$out:$PATH http_proxy=http://127.0.0.1:$(cat run/port)
cd $out
mono DVD_Generator.exe
