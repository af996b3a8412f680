#!/usr/bin/env bash
# Builds everything, then runs the tests in a private network namespace that has only loopback,
# with multicast routed there (the game announces hosted games by UDP multicast).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build --nologo -v quiet
unshare -n bash -c '
  ip link set lo up
  ip link set lo multicast on
  ip route add 224.0.0.0/4 dev lo src 127.0.0.1
  dotnet test --no-build --nologo "$@"' bash "$@"
