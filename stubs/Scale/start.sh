#!/usr/bin/env bash
# Starts the stand-in scale (scale.c, built here with gcc) on the device end of a pty pair made by socat, whose other
# end is the link /dev/ttyUSB0, a port the POS's port lists offer (SerialPort.GetPortNames). The scale answers the
# activation byte with the weight written in /tmp/serial-stand-in/weight.txt. Arguments: the scale settings'
# activation byte, first byte, last byte and length (default 5 2 3 6).
set -euo pipefail
dir=/tmp/serial-stand-in
mkdir -p $dir
gcc -O2 -o $dir/scale "$(dirname "$0")/scale.c"
socat pty,link=/dev/ttyUSB0,raw,echo=0 pty,link=$dir/scale-device,raw,echo=0 >>$dir/scale.log 2>&1 &
until [ -e $dir/scale-device ]; do sleep 0.1; done
$dir/scale $dir/scale-device $dir/weight.txt "${1:-5}" "${2:-2}" "${3:-3}" "${4:-6}" >>$dir/scale.log 2>&1 &
