#!/usr/bin/env bash
# Starts the game with its stand-ins: the highscore server (stubs/server.py), the sound
# device (stubs/alsoft.conf writes the sound to /tmp/arkanoid-sound.wav), and Xvfb when no display is set.
cd "$(dirname "$0")/.." || exit 1
(cd src && dotnet build -nologo -v q) || exit 1
python3 stubs/server.py 8731 data/Campaigns &
server=$!
trap 'kill $server' EXIT
export MONO_IOMAP=all ALSOFT_CONF="$PWD/stubs/alsoft.conf"
if [ -n "${DISPLAY:-}" ]; then
	mono src/bin/Debug/net48/Arkanoid.exe
else
	xvfb-run -a -s "-screen 0 1024x768x24" mono src/bin/Debug/net48/Arkanoid.exe
fi
