#!/usr/bin/env bash
# Builds every project and runs the tests. The engine's tests need a display (Xvfb when there is
# none) and a sound device (OpenAL Soft's null output).
set -euo pipefail
cd "$(dirname "$0")"
export ALSOFT_DRIVERS=null
# The best score goes to isolated storage under XDG_DATA_HOME: keep the run's apart.
export XDG_DATA_HOME="$(mktemp -d)"
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :97 -screen 0 720x1280x24 -nolisten tcp >/dev/null 2>&1 &
  trap "kill $!" EXIT
  export DISPLAY=:97
  sleep 1
fi
dotnet build SantaRaiser.slnx
dotnet test SantaRaiser.slnx --no-build
