#!/bin/sh
# Builds and starts the example program. It needs a display; without one, run it as
# xvfb-run -a ./demo.sh
set -e
cd "$(dirname "$0")"
dotnet build examples/Demo/Demo.csproj
exec mono examples/Demo/bin/Debug/net48/Demo.exe
