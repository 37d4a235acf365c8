#!/usr/bin/env bash
# Stand-in for the Windows shell-folder setting that StartLoading reads (HKCU
# software\microsoft\windows\currentversion\explorer\shell folders, value AppData): writes Mono's
# file for that key under $HOME, with AppData set to the folder given as the argument.
# Usage: stubs/shell-folders.sh FOLDER
set -e
key="$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/explorer/shell folders"
mkdir -p "$key"
printf '<values><value name="AppData" type="string">%s</value></values>\n' "$(realpath -m "$1")" > "$key/values.xml"
