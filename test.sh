#!/bin/bash
# Builds the Unity stand-in, the game, the start and the tests, then runs the tests under Mono.
# The last line is the plain "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q -clp:ErrorsOnly || exit 1
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none | tee /tmp/shop-tests.log
rc=$?
total=$(grep -o "Total: [0-9]*" /tmp/shop-tests.log | tail -1 | grep -o "[0-9]*")
failed=$(( $(grep -o "Failed: [0-9]*" /tmp/shop-tests.log | tail -1 | grep -o "[0-9]*") + $(grep -o "Errors: [0-9]*" /tmp/shop-tests.log | tail -1 | grep -o "[0-9]*") ))
echo "$(( ${total:-0} - ${failed:-0} )) passed, ${failed:-0} failed"
exit $rc
