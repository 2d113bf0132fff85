#!/usr/bin/env bash
# Stand-in for the pole display on a serial port (settings usePole and poleCom, written by SalesScreen.SendToSerialPort):
# on the device end of a pty pair made by socat, whose other end is the link /dev/ttyUSB1 (a port the POS's port lists
# offer), it appends the lines it receives to /tmp/serial-stand-in/pole.txt.
set -euo pipefail
dir=/tmp/serial-stand-in
mkdir -p $dir
socat pty,link=/dev/ttyUSB1,raw,echo=0 pty,link=$dir/pole-device,raw,echo=0 >>$dir/pole.log 2>&1 &
until [ -e $dir/pole-device ]; do sleep 0.1; done
cat $dir/pole-device >>$dir/pole.txt 2>>$dir/pole.log &
