#!/usr/bin/env bash
# Builds every project of the solution and runs the tests (the README's build-and-test command).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Galtenix.sln -v q -clp:NoSummary
dotnet test tests/Galtenix.Tests/Galtenix.Tests.csproj --no-build -v q --logger "console;verbosity=normal"
