#!/usr/bin/env bash
# Builds everything and runs all the tests under Mono inside Xvfb; ends with "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q 001_NumericLeftRight/example/Example.csproj
dotnet build -nologo -v q 002_Aldetix/Aldetix.csproj
dotnet build -nologo -v q tests/Tests.csproj
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
set +e
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none | tee tests/bin/xunit.out
status=${PIPESTATUS[0]}
awk -F'[:,] *' '/Tests  Total:/ { print $2 - $4 - $6 - $8 " passed, " $4 + $6 " failed, " $8 " skipped" }' tests/bin/xunit.out
exit $status
