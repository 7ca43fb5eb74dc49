#!/usr/bin/env bash
# Starts the program on this machine: the stand-in Server (every back end, as an HTTP proxy on 127.0.0.1) and the
# stand-in device, which launches MainActivity and reads commands (tap N, type N TEXT, ...) from standard input.
set -euo pipefail
cd "$(dirname "$0")/.."
port="${ALNOVEX_PROXY_PORT:-8877}"
dotnet build stubs/Server/Server.csproj -nologo -v q > /dev/null
dotnet build stubs/Device/Device.csproj -nologo -v q > /dev/null
bundle="$(mktemp)"
cat /etc/ssl/certs/ca-certificates.crt stubs/Server/ca.crt > "$bundle"
dotnet run --no-build --project stubs/Server/Server.csproj -- "$port" "${TMPDIR:-/tmp}/alnovex-server" > "${TMPDIR:-/tmp}/alnovex-server.log" 2>&1 &
server=$!
trap 'kill $server 2> /dev/null; rm -f "$bundle"' EXIT
until (exec 3<> "/dev/tcp/127.0.0.1/$port") 2> /dev/null; do sleep 0.2; done
HTTPS_PROXY="http://127.0.0.1:$port" HTTP_PROXY="http://127.0.0.1:$port" NO_PROXY="127.0.0.1,localhost" SSL_CERT_FILE="$bundle" \
    dotnet run --no-build --project stubs/Device/Device.csproj
