#!/bin/bash
# Builds the library; "test" runs the NUnit tests under Mono, "example" runs the example program.
set -e
cd "$(dirname "$0")"
packages="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
case "$1" in
  test)
    dotnet build Tests/Tests.csproj -c Release
    mono "$packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe" Tests/bin/Release/net48/Tests.dll --noresult
    ;;
  example)
    dotnet build Example/Example.csproj -c Release
    mono Example/bin/Release/net48/Example.exe
    ;;
  *)
    dotnet build LanteMexEvriNor.csproj -c Release
    ;;
esac
