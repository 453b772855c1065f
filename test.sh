#!/usr/bin/env bash
# Publishes PathUpdate for Windows and runs the real PathUpdate.exe under Wine in a fresh prefix.
cd "$(dirname "$0")" && dotnet publish src/PathUpdate --os win --sc -o out -v q || exit 1
export WINEDEBUG=-all WINEPREFIX=$(mktemp -d)
key='HKLM\System\CurrentControlSet\Control\Session Manager\Environment'
passed=0 failed=0
check() # pattern for the output, its exit code and then the machine PATH; arguments
{
    output=$(wine out/PathUpdate.exe "${@:2}"; echo "exit $?"; wine reg query "$key" /v PATH | tr -d "\r")
    if [[ $output == $1 ]]
    then
        passed=$((passed + 1))
    else
        failed=$((failed + 1))
        echo "FAIL: PathUpdate ${*:2}"$'\n'"$output"
    fi
}
check '*Missing parameter.*Call PathUpdate <somepath>*exit 255*'
check '*PATH updated*exit 0*;C:?Tools' 'C:\Tools'
check '*c:?tools  is already in PATH*exit 254*;C:?Tools' 'c:\tools '
echo "$passed passed, $failed failed"
[ $failed = 0 ]
