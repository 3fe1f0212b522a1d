#!/usr/bin/env bash
# Starts the game on a phone-sized screen: Xvfb 720x1280 with matchbox-window-manager, and
# OpenAL Soft's null output for the sound. The left mouse button is the finger. The stand-in
# leaderboard server runs beside it on 127.0.0.1.
set -euo pipefail
cd "$(dirname "$0")"
export ALSOFT_DRIVERS=null
export DISPLAY="${SCREEN_DISPLAY:-:99}"
trap 'kill $(jobs -p) 2>/dev/null' EXIT
dotnet build SantaRaiser.slnx >/dev/null
export HIGHSCORES_ENDPOINT=http://127.0.0.1:5099
dotnet stubs/Leaderboard/bin/Debug/net10.0/Leaderboard.dll --urls "$HIGHSCORES_ENDPOINT" &
Xvfb "$DISPLAY" -screen 0 720x1280x24 -nolisten tcp >/dev/null 2>&1 &
sleep 1
for _ in $(seq 50); do curl -sf "$HIGHSCORES_ENDPOINT/api/scores" >/dev/null && break || sleep 0.2; done
matchbox-window-manager -use_titlebar no >/dev/null 2>&1 &
echo "SantaRaiser on display $DISPLAY, leaderboard at $HIGHSCORES_ENDPOINT"
dotnet src/Droid/bin/Debug/net10.0/Droid.dll
