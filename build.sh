#!/usr/bin/env bash
# Builds the solution and runs the tests. The test process (alone) trusts the stand-in Server's test CA.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ALNOVEX.sln -nologo -v q
bundle="$(mktemp)"
trap 'rm -f "$bundle"' EXIT
cat /etc/ssl/certs/ca-certificates.crt stubs/Server/ca.crt > "$bundle"
SSL_CERT_FILE="$bundle" dotnet test ALNOVEX.sln --no-build -nologo -v q
