#!/bin/sh
# Stand-in for the disassembler named in the configurator's profile (<Disassembler>): turns the
# uploaded file (here already a .bnt, see upload.sh) into the project file to merge.
#   disassemble.sh <uploaded file, with or without .5bn> <merge .bnt>
if [ -f "$1" ]; then src="$1"; else src="$1.5bn"; fi
[ -f "$src" ] || { echo "disassemble: no uploaded file $src" >&2; exit 1; }
cp "$src" "$2"
