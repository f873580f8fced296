#!/bin/sh
# The job's test: builds, runs the program in a fresh working folder, checks what it copied and started, and that stopserver ended before the copy.
root=$(cd "$(dirname "$0")" && pwd)
dotnet build "$root/src" -nologo -v q || exit 1
w=$(mktemp -d); trap 'rm -rf "$w"' EXIT; cd "$w"
cp -r "$root/stubs" '\bin'; sed -i '2i sleep 1; cat "${0%/*}/a.TSA.dll" > seen' '\bin/almTechUtils.exe'; mkdir -p 'u\alaUpdatesExe\\bin'
echo old > '\bin/a.TSA.dll'; echo new > 'u\alaUpdatesExe\\bin/a.TSA.dll'
echo two > 'u\alaUpdatesExe\\bin/TSA.cfg'; echo other > 'u\alaUpdatesExe\\bin/other.dll'
TEMP=u "$root/src/bin/Debug/net10.0/CopyTsaToBin"
for i in 1 2 3 4 5 6 7 8 9 10; do [ "$(grep -c . '\bin/calls.log' 2>/dev/null)" = 2 ] && break; sleep 0.5; done
if grep -qx old seen && grep -qx new '\bin/a.TSA.dll' && grep -qx two '\bin/TSA.cfg' && [ ! -e '\bin/other.dll' ] &&
  grep -qx 'almTechUtils.exe /operation=stopserver' '\bin/calls.log' && grep -qx 'eldefen.tsa.exe Updates.exe' '\bin/calls.log'
then echo '1 passed, 0 failed'; else echo '0 passed, 1 failed'; exit 1; fi
