#!/usr/bin/env bash
# Builds the solution and runs the tests under Xvfb and Mono, with a throw-away home folder so that
# profiles, logs and the Mono registry of the user are not touched.
set -euo pipefail
cd "$(dirname "$0")/../.."
dotnet build FCproExplorerExtension.slnx
test_home="$(mktemp -d)"
trap 'rm -rf "$test_home"' EXIT
HOME="$test_home" DOTNET_CLI_HOME="$test_home" MONO_IOMAP=all xvfb-run -a dotnet test FCproExplorerExtension.slnx --no-build "$@"
