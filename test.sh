#!/usr/bin/env bash
# Installs what is missing (Mono, libgdiplus, Xvfb), builds the solution and runs the tests.
# The last line printed is "N passed, N failed".
set -e
cd "$(dirname "$0")"
if ! dpkg -s mono-devel libgdiplus xvfb xauth >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel libgdiplus xvfb xauth >/dev/null
fi
dotnet build BrinoNo.slnx -nologo -v q -clp:ErrorsOnly
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Debug/BrinoNo.Tests.dll -noshadow -nologo -xml tests/bin/results.xml "$@"
code=$?
set -e
[ -f tests/bin/results.xml ] || { echo "0 passed, 1 failed"; exit 1; }
total=$(grep -o 'total="[0-9]*"' tests/bin/results.xml | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' tests/bin/results.xml | head -1 | grep -o '[0-9]*')
errors=$(grep -o 'errors="[0-9]*"' tests/bin/results.xml | head -1 | grep -o '[0-9]*')
skipped=$(grep -o 'skipped="[0-9]*"' tests/bin/results.xml | head -1 | grep -o '[0-9]*')
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$code" -eq 0 ] && [ "$failed" -eq 0 ]
