#!/usr/bin/env bash
# Starts SybeVan under Mono: installs its data (templates, language) into its data folder, where
# the user's UserProfiles.aml2 is left as it is, and builds the program first if it is not built.
# The handset stand-in reads the file named by ESYTOUCH_HID (default /tmp/esytouch-handset).
set -e
here=$(cd "$(dirname "$0")" && pwd)
data="${XDG_CONFIG_HOME:-$HOME/.config}/Elmevia/SybeVan/data"
mkdir -p "$data/language"
cp "$here/data/DefaultProfileList.aml2" "$data/"
cp "$here/data/language/"*.lang "$data/language/"
exe="$here/bin/Debug/net48/SybeVan.exe"
[ -f "$exe" ] || dotnet build "$here/SybeVan.csproj" -v q -nologo
export ESYTOUCH_HID="${ESYTOUCH_HID:-/tmp/esytouch-handset}"
# Under Mono a process is named after its executable: the program runs in a copy of the runtime
# named SybeVan, so that a second copy finds the first by its name and refuses to start.
runtime="$here/bin/SybeVan"
[ -x "$runtime" ] || { mkdir -p "$here/bin"; cp "$(readlink -f "$(command -v mono)")" "$runtime"; }
exec "$runtime" "$exe" "$@"
