#!/usr/bin/env bash
# Runs the Windows build of PathUpdate under Wine in a fresh prefix.
cd "$(dirname "$0")" && dotnet publish src/PathUpdate --os win -a x64 --sc -o out -v q || exit 1
export WINEDEBUG=-all WINEPREFIX=$(mktemp -d)
key='HKLM\System\CurrentControlSet\Control\Session Manager\Environment'
passed=0 failed=0
check() # pattern of the output, exit code and machine PATH; arguments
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
check '*PATH updated*exit 0*EXPAND_SZ*%SystemRoot%*;C:?Tools' 'C:\Tools'
check '*c:?tools  is already in PATH*exit 254*;C:?Tools' 'c:\tools '
echo "$passed passed, $failed failed"
[ $failed = 0 ]
