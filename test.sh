#!/usr/bin/env bash
# Builds DVD Generator and its tests on a clean checkout, then runs the tests under Mono and Xvfb, with the
# stand-in distribution server serving $temp/server.
set -eo pipefail
cd "$(dirname "$0")"
packages="mono-devel xvfb xdotool p7zip-full genisoimage wget"
dpkg -s $packages >/dev/null 2>&1 || { apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $packages; }
dotnet build tests
out=$PWD/tests/bin/Debug/net48
stubs/prepare $out
export MONO_IOMAP=all temp=$(mktemp -d)
export MONO_REGISTRY_PATH=$temp/registry PATH=$out:$PATH
stubs/content.py $temp/server
stubs/server.py $temp/server $temp/port 2>$temp/server.log & trap "kill $!" EXIT
while [ ! -s $temp/port ]; do sleep 0.1; done
export http_proxy=http://127.0.0.1:$(cat $temp/port)
cd $out
# The runner can hang on its way out while a Run is parked in its SLEEP loop: it is ended once it has
# printed its summary.
: > $temp/xunit.out
setsid xvfb-run -a -s "-screen 0 1024x768x24" mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    DVD_Generator.Tests.dll -noshadow -noappdomain "$@" > $temp/xunit.out 2>&1 &
runner=$!
tail -f --pid=$runner $temp/xunit.out &
while kill -0 $runner 2>/dev/null && ! grep -q "Total: .*Skipped" $temp/xunit.out; do sleep 1; done
sleep 5
kill -- -$runner 2>/dev/null || true
set -- $(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' $temp/xunit.out) 1 0 1 0
echo "tests: $(($1-$2-$3-$4)) passed, $(($2+$3)) failed, $4 skipped"
[ $(($2+$3)) = 0 ]
