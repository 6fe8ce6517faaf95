#!/usr/bin/env bash
# Builds the whole solution and runs the xunit tests under Mono and Xvfb.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build iScada.sln -nologo -v q
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}" /opt/nuget/packages -path '*xunit.runner.console/2.9.3/tools/net48/xunit.console.exe' 2>/dev/null | head -1)
export MONO_IOMAP=all
# A fresh HOME: Mono's file dialog remembers its last folder in ~/.mono, and a folder since deleted stops the dialog.
export HOME=$(mktemp -d)
LD_PRELOAD="$PWD/tests/iScada.Tests/bin/Debug/net48/libptyioctl.so" xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/iScada.Tests/bin/Debug/net48/iScada.Tests.dll -noshadow -xml test-results.xml "$@"
