#!/usr/bin/env bash
# Builds the solution and runs every test under Mono (the README's one command).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build SquareApi.sln -c Release -nologo -clp:NoSummary
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
filter=()
if [ "$(uname -m)" != x86_64 ]; then
  echo "Not x86_64: the package's SQLite.Interop.dll exists for x86_64 only, so tests with the trait Needs=SQLite.Interop are left out."
  filter=(-notrait "Needs=SQLite.Interop")
fi
xvfb-run -a mono "$runner" tests/SquareApi.Tests/bin/Release/net48/SquareApi.Tests.dll -noshadow "${filter[@]}"
