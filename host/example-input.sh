#!/usr/bin/env bash
# The README's start: splash screens, English on the language screen, the main menu, a new game.
set -e
cd "$(dirname "$0")/.."
dotnet build host -nologo -v q >&2
printf 'Return\nReturn\nReturn\n' | dotnet run --no-build --project host
