#!/bin/sh
# Stand-in for the controller upload tool named in the configurator's profile (<Upload>). The
# controller is stood for by the folder "controller" in the device folder of the project: it holds
# the configuration (.bnt) the controller carries. Upload copies it to the upload file.
#   upload.sh <name> <temp/name> <temp>   (standard 2014: writes <temp/name>)
#   upload.sh <temp/temp>                 (older standards: writes <temp/temp>.5bn)
if [ $# -ge 3 ]; then
    src="$3/../controller/$1.bnt"
    dst="$2"
else
    src=$(ls "$(dirname "$(dirname "$1")")"/controller/*.bnt 2>/dev/null | head -n 1)
    dst="$1.5bn"
fi
[ -f "$src" ] || { echo "upload: no controller file $src" >&2; exit 1; }
cp "$src" "$dst"
