#!/usr/bin/env bash
# Builds the game and starts it in the named network namespace "interview" (loopback only, with
# multicast routed there), made once; two ./play.sh in two terminals are two players on one LAN.
# Arguments go to the start: --data DIR keeps that player's Config.xml and PlayerPrefs in DIR.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build --nologo -v quiet example >&2
ns=interview
if ! ip netns list | grep -qw "$ns"; then
  ip netns add "$ns"
  ip netns exec "$ns" sh -c 'ip link set lo up; ip link set lo multicast on; ip route add 224.0.0.0/4 dev lo src 127.0.0.1'
fi
exec ip netns exec "$ns" dotnet example/bin/Debug/net10.0/Example.dll "$@"
