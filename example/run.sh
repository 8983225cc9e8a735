#!/usr/bin/env bash
# Starts the program as a user would: the stand-in update server, a stand-in pedal, then the
# example, which does Unity's part. The stand-ins are stopped afterwards.
# usage: bash example/run.sh [USB_ID]   (default: an Invicta pedal)
set -euo pipefail
cd "$(dirname "$0")/.."
usb_id=${1:-"vid_2433&pid_f100&rev_0200&col02"}
port=${PORT:-8765}
devices=$(mktemp -d)
dotnet build example/Example.csproj -v quiet -nologo -clp:ErrorsOnly
dotnet build stubs/StandIn/StandIn.csproj -v quiet -nologo -clp:ErrorsOnly
python3 -m http.server "$port" --bind 127.0.0.1 --directory example/update-server >/dev/null 2>&1 &
server=$!
dotnet stubs/StandIn/bin/Debug/net10.0/StandIn.dll --folder "$devices" --id "$usb_id" --positions 0.2,0.6,0 --clutch &
pedal=$!
trap 'kill $server $pedal 2>/dev/null; wait $pedal 2>/dev/null; rm -rf "$devices"' EXIT
sleep 1
dotnet example/bin/Debug/net10.0/Example.dll "$devices" "http://127.0.0.1:$port/"
