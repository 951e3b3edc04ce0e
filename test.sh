#!/bin/sh
# Builds the library, its tests and the example, then runs the tests under Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build AlraVio.sln
PACKAGES="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
xvfb-run -a mono "${PACKAGES}xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/AlraVio.Tests.dll "$@"
