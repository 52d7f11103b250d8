#!/usr/bin/env bash
# Starts the game: the game-server stand-in in the background, then the player stand-in, which loads
# the first level and runs frames (30 a second) until the game quits or the frame count is reached,
# playing the play file if one is given (README, "Play"). Exits with the player's status.
# Usage: ./start.sh [frames] [play]
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/GameServer/GameServer.csproj -v:q -nologo >/dev/null
dotnet build stubs/Player/Player.csproj -v:q -nologo >/dev/null
# The player's data folder; the server keeps its accounts and players there too.
export UNITY_STANDIN_DATA="${UNITY_STANDIN_DATA:-$(mktemp -d)}"
# The server stops at the end of its standard input: a pipe this script holds open until it ends.
exec 3> >(dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll)
server=$!
sleep 1
status=0
dotnet stubs/Player/bin/Debug/net10.0/Player.dll "${1:-900}" ${2:+"$(realpath "$2")"} || status=$?
exec 3>&-
wait $server
exit $status
