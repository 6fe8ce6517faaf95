using System;
using System.IO.Ports;

namespace iScadaRun
{
    /// <summary>
    /// Modbus RTU master on one serial port. Each SendFc* sends a request frame and waits for the
    /// reply on the caller's thread; it returns false on a timeout, an exception reply or a bad
    /// frame (wrong address, function, byte count or CRC).
    /// </summary>
    public class MasterRTU
    {
        private const int timeout = 500;       //ms to wait for each part of a reply
        private SerialPort port;

        /// <summary>
        /// Opens the port; throws when it can't be opened.
        /// </summary>
        public void Open(string portName, int baudRate, int dataBits, Parity parity, StopBits stopBits)
        {
            port = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
            port.ReadTimeout = timeout;
            port.Open();
        }

        public void Close()
        {
            if (port != null)
            {
                port.Close();
            }
        }

        // FC01 read coils: values[i] = 0/1
        public bool SendFc1(byte slave, ushort start, ushort count, ref short[] values)
        {
            return ReadBits(slave, 1, start, count, values);
        }

        // FC02 read discrete inputs: values[i] = 0/1
        public bool SendFc2(byte slave, ushort start, ushort count, ref short[] values)
        {
            return ReadBits(slave, 2, start, count, values);
        }

        // FC03 read holding registers
        public bool SendFc3(byte slave, ushort start, ushort count, ref ushort[] values)
        {
            return ReadRegisters(slave, 3, start, count, values);
        }

        // FC04 read input registers
        public bool SendFc4(byte slave, ushort start, ushort count, ref ushort[] values)
        {
            return ReadRegisters(slave, 4, start, count, values);
        }

        private bool ReadBits(byte slave, byte function, ushort start, ushort count, short[] values)
        {
            byte[] data = Request(slave, function, start, count, (count + 7) / 8);
            if (data == null)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                values[i] = (short)((data[3 + i / 8] >> (i % 8)) & 1);
            }
            return true;
        }

        private bool ReadRegisters(byte slave, byte function, ushort start, ushort count, ushort[] values)
        {
            byte[] data = Request(slave, function, start, count, count * 2);
            if (data == null)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                values[i] = (ushort)((data[3 + 2 * i] << 8) + data[4 + 2 * i]);
            }
            return true;
        }

        // Sends the request and returns the whole reply frame (data from index 3), or null.
        private byte[] Request(byte slave, byte function, ushort start, ushort count, int size)
        {
            byte[] frame = { slave, function, (byte)(start >> 8), (byte)start, (byte)(count >> 8), (byte)count, 0, 0 };
            SetCrc(frame);
            byte[] reply = new byte[5 + size];
            try
            {
                port.DiscardInBuffer();
                port.Write(frame, 0, frame.Length);
                // An exception reply (function | 0x80) fails here; its rest is discarded by the
                // next request.
                if (!Read(reply, 0, 3) || reply[0] != slave || reply[1] != function || reply[2] != size
                    || !Read(reply, 3, size + 2))
                {
                    return null;
                }
            }
            catch (TimeoutException)
            {
                return null;
            }
            ushort crc = Crc(reply, reply.Length - 2);
            if (reply[reply.Length - 2] != (byte)crc || reply[reply.Length - 1] != (byte)(crc >> 8))
            {
                return null;
            }
            return reply;
        }

        private bool Read(byte[] buf, int offset, int count)
        {
            for (int n = 0, r; n < count; n += r)
            {
                r = port.Read(buf, offset + n, count - n);
                if (r <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        private static void SetCrc(byte[] frame)
        {
            ushort crc = Crc(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
        }

        // CRC-16/Modbus (poly 0xA001 reflected, start 0xFFFF), sent low byte first
        private static ushort Crc(byte[] buf, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= buf[i];
                for (int b = 0; b < 8; b++)
                {
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
                }
            }
            return crc;
        }
    }
}
