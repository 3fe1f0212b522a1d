#!/usr/bin/env bash
# Builds every project and runs the tests. The engine's tests need a display (Xvfb when there is
# none) and a sound device (OpenAL Soft's null output); the best-score test needs the stand-in
# leaderboard server, started here on 127.0.0.1.
set -euo pipefail
cd "$(dirname "$0")"
export ALSOFT_DRIVERS=null
# The best score goes to isolated storage under XDG_DATA_HOME: keep the run's apart.
export XDG_DATA_HOME="$(mktemp -d)"
trap 'kill $(jobs -p) 2>/dev/null' EXIT
dotnet build SantaRaiser.slnx
export HIGHSCORES_ENDPOINT=http://127.0.0.1:5098
dotnet stubs/Leaderboard/bin/Debug/net10.0/Leaderboard.dll --urls "$HIGHSCORES_ENDPOINT" &
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :97 -screen 0 720x1280x24 -nolisten tcp >/dev/null 2>&1 &
  export DISPLAY=:97
  sleep 1
fi
for _ in $(seq 50); do curl -sf "$HIGHSCORES_ENDPOINT/api/scores" >/dev/null && break || sleep 0.2; done
dotnet test SantaRaiser.slnx --no-build --logger "console;verbosity=normal"
