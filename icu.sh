#!/usr/bin/env bash
# Usage: bash icu.sh test | start
# Builds everything into bin/, starts the SQL Server replacement (stubs/mssql) on 127.0.0.1:14330,
# then runs the tests (test) or the program (start) in bin/ the way the display PC runs them,
# and stops the replacement by its process id when they end.
set -u
cd "$(dirname "$0")"
case "${1:-}" in
  test) data= ;;
  start) data=stubs/mssql/data.sql ;;
  *) echo "usage: bash icu.sh test|start" >&2; exit 2 ;;
esac
python3 stubs/mssql/server.py 14330 ICU.DAL/sql/schema.sql $data & server=$!
trap 'kill $server' EXIT
dotnet build tests/ICU.Tests.csproj -nologo -v q || exit 1
export MONO_IOMAP=all LANG=da_DK.UTF-8
cd bin
if [ "$1" = test ]; then
  mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/nunit.consolerunner/3.16.3/tools/nunit3-console.exe" ICU.Tests.dll
else
  mono ICU.exe
fi
