#!/usr/bin/env bash
# The start: builds, starts the web stand-in and the game server stand-in with their default data
# (their output goes to web.log and gameserver.log), then the game host with http_proxy pointing at the
# web stand-in. Arguments go to the web stand-in (e.g. --data <folder>).
set -e
cd "$(dirname "$0")"
dotnet build WordQuiz.slnx -nologo -v q >/dev/null
bin=bin/Debug/net10.0
dotnet stubs/WebServer/$bin/WebServer.dll --port 8088 "$@" > web.log 2>&1 &
# 2: the point-event ratio of the shipped checkEvent.do answer, by which the game server multiplies the results' rewards
dotnet stubs/GameServer/$bin/GameServer.dll 5055 2 > gameserver.log 2>&1 &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
sleep 1
http_proxy=http://127.0.0.1:8088 dotnet host/$bin/Host.dll
