#!/usr/bin/env bash
# Starts the replacement server (stubs/Server) and then the app on the device stand-in (stubs/Android/Device),
# pointed at that server. The device reads `tap <text>`, `type <field> <text>`, `back` and `quit` from standard input
# (stubs/Android/Device/Program.cs lists the rest: scan, push, notification, close, screen).
set -euo pipefail
cd "$(dirname "$0")"
port=${DALNONO_PORT:-5080}
dotnet build stubs/Server/Server.csproj -nologo -v q -clp:ErrorsOnly >&2
dotnet build stubs/Android/Device/Device.csproj -nologo -v q -clp:ErrorsOnly >&2
dotnet run --no-build --project stubs/Server -- --urls "http://127.0.0.1:$port" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until curl -sf "http://127.0.0.1:$port/" >/dev/null; do sleep 0.2; done
DALNONO_SERVER="http://127.0.0.1:$port" dotnet run --no-build --project stubs/Android/Device
