#!/usr/bin/env bash
# Builds DVD Generator and its tests on a clean checkout, then runs the tests under Mono and Xvfb.
set -eo pipefail
cd "$(dirname "$0")"
packages="mono-devel xvfb xdotool p7zip-full genisoimage wget"
dpkg -s $packages >/dev/null 2>&1 || { apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $packages; }
dotnet build tests
out=tests/bin/Debug/net48
stubs/prepare $out
export MONO_IOMAP=all temp=$(mktemp -d)
export MONO_REGISTRY_PATH=$temp/registry
xvfb-run -a -s "-screen 0 1024x768x24" mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    $out/DVD_Generator.Tests.dll -noshadow -noappdomain | tee $temp/xunit.out
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/echo "tests: $((\1-\2-\3-\4)) passed, $((\2+\3)) failed, \4 skipped"/p' $temp/xunit.out | bash
