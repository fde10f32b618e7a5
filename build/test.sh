#!/usr/bin/env bash
# Builds every project of the solution, starts the test database and runs the tests
# (the README's build-and-test command).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Galtenix.sln -v q -clp:NoSummary
GALTENIX_TEST_DB=$(bash build/start-postgres.sh)
export GALTENIX_TEST_DB
dotnet test tests/Galtenix.Tests/Galtenix.Tests.csproj --no-build -v q --logger "console;verbosity=normal"
