#!/usr/bin/env bash
# The one start command: builds the player and the server stand-in, starts the server on loopback in the background,
# runs the player with the given arguments, and stops the server at the end.
#   ./run.sh [--data DIR] [--script FILE] [--time-limit SECONDS]      (e.g. ./run.sh --script player/scripts/j1-login.txt)
# Ports: LOGIN_PORT, GAME_PORT, CDN_PORT (defaults 7001, 7002, 7080). Without --data the phone is new (a fresh folder).
# The server keeps its accounts in DIR/server-state.json, so a second run with the same --data finds the same account.
# SERVER_MODE=QA asks the server for the QA mode (the game config's selected_mode; default: data/game.json's, LIVE).
set -euo pipefail
cd "$(dirname "$0")"

LOGIN_PORT="${LOGIN_PORT:-7001}"
GAME_PORT="${GAME_PORT:-7002}"
CDN_PORT="${CDN_PORT:-7080}"

if [ -n "${BUILDTAG:-}" ]; then
	SERVER_DLL="/tmp/build-$BUILDTAG/GameServer/bin/Debug/net10.0/GameServer.dll"
	PLAYER_DLL="/tmp/build-$BUILDTAG/Player/bin/Debug/net10.0/Player.dll"
else
	SERVER_DLL="stubs/GameServer/bin/Debug/net10.0/GameServer.dll"
	PLAYER_DLL="player/bin/Debug/net10.0/Player.dll"
fi

build() {
	local out
	if ! out="$(dotnet build "$1" -nologo -v q -clp:ErrorsOnly 2>&1)"; then
		echo "$out" >&2
		exit 1
	fi
}
build stubs/GameServer/GameServer.csproj
build player/Player.csproj

WORK="$(mktemp -d)"
SERVER_LOG="$WORK/gameserver.log"
# The phone's data folder: the last --data given (as the player reads it), else a fresh one.
DATA="$WORK/data"
ARGS=("$@")
for ((i = 0; i + 1 < ${#ARGS[@]}; i++)); do
	if [ "${ARGS[i]}" = "--data" ]; then
		DATA="${ARGS[i + 1]}"
	fi
done
mkdir -p "$DATA"
MODE_ARGS=()
if [ -n "${SERVER_MODE:-}" ]; then
	MODE_ARGS=(--mode "$SERVER_MODE")
fi
dotnet "$SERVER_DLL" --login-port "$LOGIN_PORT" --game-port "$GAME_PORT" --cdn-port "$CDN_PORT" --state "$DATA/server-state.json" "${MODE_ARGS[@]}" >"$SERVER_LOG" 2>&1 &
SERVER_PID=$!
trap 'kill "$SERVER_PID" 2>/dev/null || true; wait "$SERVER_PID" 2>/dev/null || true' EXIT

for _ in $(seq 1 300); do
	if grep -q "ready" "$SERVER_LOG"; then
		break
	fi
	if ! kill -0 "$SERVER_PID" 2>/dev/null; then
		echo "run.sh: the server stopped:" >&2
		cat "$SERVER_LOG" >&2
		exit 1
	fi
	sleep 0.1
done
if ! grep -q "ready" "$SERVER_LOG"; then
	echo "run.sh: the server did not get ready (log: $SERVER_LOG)" >&2
	exit 1
fi
echo "run.sh: server ready (log: $SERVER_LOG)"

set +e
dotnet "$PLAYER_DLL" --data "$DATA" --login-port "$LOGIN_PORT" --cdn "http://127.0.0.1:$CDN_PORT/" "$@"
STATUS=$?
set -e
exit $STATUS
