#!/usr/bin/env bash
# Builds the program and the service stand-in, starts the stand-in on 127.0.0.1 and then the
# program under Mono pointed at it with the program's own server arguments. The program reads
# the user's actions from standard input (the host's command language: stubs/Xamarin.Mac/README.md).
#
#   bash run.sh [--home DIR] [--port N] [--account LOGIN:PASSWORD[:OPTIONS]]... [-- PROGRAM ARGS]
#
#   --home DIR   run with HOME=DIR, a scratch profile (settings, keychain, working folder and the
#                stand-in's data stay there); default: your HOME
#   --port N     the stand-in's port (default 8765)
#   --account    an account the stand-in makes at start (stubs/ServiceStandIn/README.md)
#   --no-build   start what was built last
set -euo pipefail
cd "$(dirname "$0")"
# launchd is not on this host: the schedule sheet calls /bin/launchctl, so its stand-in goes there.
[ -e /bin/launchctl ] || install -m 755 stubs/launchctl/launchctl /bin/launchctl || echo "run.sh: cannot install /bin/launchctl (stubs/launchctl)" >&2

home="$HOME"
port=8765
build=1
standin_args=()
while [ $# -gt 0 ]; do
  case "$1" in
    --home) home="$2"; shift 2 ;;
    --port) port="$2"; shift 2 ;;
    --account) standin_args+=(--account "$2"); shift 2 ;;
    --no-build) build=0; shift ;;
    --) shift; break ;;
    *) break ;;
  esac
done
mkdir -p "$home"
home="$(cd "$home" && pwd)"

if [ "$build" = 1 ]; then
  dotnet build stubs/ServiceStandIn/ServiceStandIn.csproj -nologo -v q 1>&2
  dotnet build DorbeVex/DorbeVex.csproj -nologo -v q 1>&2
fi

server="http://127.0.0.1:$port"
log="$home/standin.log"
mono stubs/ServiceStandIn/bin/Debug/ServiceStandIn.exe --port "$port" --data "$home/standin-data" "${standin_args[@]}" >"$log" 2>&1 &
standin=$!
trap 'kill $standin 2>/dev/null || true' EXIT
for _ in $(seq 1 100); do
  (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
  kill -0 $standin 2>/dev/null || { cat "$log" >&2; exit 1; }
  sleep 0.2
done
echo "service stand-in on $server (log: $log)" >&2

HOME="$home" mono DorbeVex/bin/Debug/DorbeVex.exe \
  --infiniscaleServer "$server" --backupServer "$server" --uploadServer "$server" \
  --centralMngmtServer "$server" --emailServer "$server" "$@"
