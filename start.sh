#!/usr/bin/env bash
# Starts the game on a phone-sized screen: Xvfb 720x1280 with matchbox-window-manager, and
# OpenAL Soft's null output for the sound. The left mouse button is the finger.
set -euo pipefail
cd "$(dirname "$0")"
export ALSOFT_DRIVERS=null
export DISPLAY="${SCREEN_DISPLAY:-:99}"
Xvfb "$DISPLAY" -screen 0 720x1280x24 -nolisten tcp >/dev/null 2>&1 &
screen=$!
trap 'kill $(jobs -p) 2>/dev/null' EXIT
sleep 1
matchbox-window-manager -use_titlebar no >/dev/null 2>&1 &
echo "SantaRaiser on display $DISPLAY (Xvfb $screen): DISPLAY=$DISPLAY import -window root shot.png; DISPLAY=$DISPLAY xdotool mousedown 1"
dotnet run --project src/Droid
