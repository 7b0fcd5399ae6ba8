#!/usr/bin/env bash
# Starts the app for development: the Alnotra server stand-in (stubs/AlnotraServer, https on
# localhost:7102-7104 with a certificate it makes itself) and the web host that stands in for the
# MAUI window (stubs/WebHost). Open http://127.0.0.1:5080 once both are up; Ctrl+C stops both.
set -euo pipefail
cd "$(dirname "$0")"

# Built one after the other: the two share the project's libraries.
dotnet build stubs/AlnotraServer/AlnotraServer.csproj -nologo -v q
dotnet build stubs/WebHost/WebHost.csproj -nologo -v q

trap 'trap - EXIT INT TERM; kill 0 2>/dev/null' EXIT INT TERM
dotnet run --no-build --project stubs/AlnotraServer &
dotnet run --no-build --project stubs/WebHost &
wait
