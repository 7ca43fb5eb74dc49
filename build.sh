#!/usr/bin/env bash
# Builds the solution and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ALNOVEX.sln -nologo -v q
dotnet test ALNOVEX.sln --no-build -nologo -v q
