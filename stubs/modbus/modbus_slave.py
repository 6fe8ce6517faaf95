#!/usr/bin/python3
"""Stand-in for the Modbus device (PLC, I/O module) that the iScada runtime polls.

Serves coils, discrete inputs, holding and input registers from a small JSON table, either as a
Modbus TCP slave on 127.0.0.1:PORT or as a Modbus RTU slave on a serial line (one end of a socat
pty pair). Runs on Debian's python3-pymodbus (3.0.0rc1): use /usr/bin/python3.

  modbus_slave.py tcp PORT TABLE.json
  modbus_slave.py rtu DEVICE TABLE.json [BAUD]      (8 data bits, no parity, 1 stop bit)

TABLE.json maps each block ("co" coils, "di" discrete inputs, "hr" holding registers, "ir" input
registers) to {"start address": [values...]}, zero-based, e.g. {"hr": {"0": [1, 2]}}. Every unit
id gets the same table; an address outside it answers exception 2 (illegal data address).
"""
import json
import sys

from pymodbus.datastore import ModbusServerContext, ModbusSlaveContext, ModbusSparseDataBlock
from pymodbus.server.async_io import StartSerialServer, StartTcpServer
from pymodbus.transaction import ModbusRtuFramer

mode, where = sys.argv[1], sys.argv[2]
with open(sys.argv[3], encoding="utf-8") as f:
    table = json.load(f)
blocks = {k: ModbusSparseDataBlock({int(a): v for a, v in table.get(k, {}).items()})
          for k in ("co", "di", "hr", "ir")}
context = ModbusServerContext(slaves=ModbusSlaveContext(zero_mode=True, **blocks), single=True)
if mode == "tcp":
    StartTcpServer(context=context, address=("127.0.0.1", int(where)), allow_reuse_address=True)
else:
    StartSerialServer(context=context, framer=ModbusRtuFramer, port=where,
                      baudrate=int(sys.argv[4]) if len(sys.argv) > 4 else 9600)
