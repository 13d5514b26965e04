#!/usr/bin/env bash
# Builds and starts the backend stand-in (127.0.0.1:5000), the Discord stand-in and the launcher
# on http://127.0.0.1:5080/. What they write goes to a scratch folder, MXB_SCRATCH
# (default /tmp/mxb-launcher), which gets a copy of the sample documents and game folders.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
scratch=${MXB_SCRATCH:-/tmp/mxb-launcher}

cd "$root"
npm ci --silent
for project in src stubs/Backend stubs/DiscordIpc; do dotnet build "$project" -v q -nologo; done
cp stubs/LauncherUpdater.exe src/bin/Debug/net10.0/

mkdir -p "$scratch/run"
[ -d "$scratch/Documents" ] || cp -r stubs/Documents "$scratch/"
[ -d "$scratch/game" ] || cp -r stubs/game "$scratch/"

export MXB_SERVER=http://127.0.0.1:5000/
export STEAM_USER=${STEAM_USER-AlexRider} STEAM_ID=${STEAM_ID-76561198000000001}
export STEAM_GAME_DIR="$scratch/game" XDG_DOCUMENTS_DIR="$scratch/Documents" XDG_RUNTIME_DIR="$scratch/run"

trap 'kill $(jobs -p) 2>/dev/null' EXIT
cd "$scratch"
dotnet "$root/stubs/Backend/bin/Debug/net10.0/Backend.dll" --contentRoot "$root/stubs/Backend" --urls http://127.0.0.1:5000 &
dotnet "$root/stubs/DiscordIpc/bin/Debug/net10.0/DiscordIpc.dll" &
sleep 2
dotnet "$root/src/bin/Debug/net10.0/MxBikesLauncher.dll" --urls http://127.0.0.1:5080
