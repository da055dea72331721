#!/usr/bin/env bash
# Stand-in for a serial line, for testing without a serial device: a socat pseudo-terminal pair
# (/tmp/ttyMB0 for the slave, /tmp/ttyMB1 for a master) and tty_modem_shim.so preloaded into the
# command, so that Mono's SerialPort can open a pseudo-terminal. Runs the command given with the
# line up, then takes the line down: bash stubs/serial_line.sh COMMAND [ARGS...]
set -eu
here=$(cd "$(dirname "$0")" && pwd)
[ "$here/tty_modem_shim.so" -nt "$here/tty_modem_shim.c" ] ||
    gcc -shared -fPIC -O2 -o "$here/tty_modem_shim.so" "$here/tty_modem_shim.c" -ldl
socat pty,raw,echo=0,link=/tmp/ttyMB0 pty,raw,echo=0,link=/tmp/ttyMB1 &
line=$!
trap 'kill $line 2>/dev/null' EXIT
for i in $(seq 50); do [ -e /tmp/ttyMB1 ] && break; sleep 0.1; done
LD_PRELOAD="$here/tty_modem_shim.so${LD_PRELOAD:+:$LD_PRELOAD}" "$@"
