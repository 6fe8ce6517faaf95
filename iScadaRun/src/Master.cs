/*
 * Sends Modbus TCP read requests and turns their replies into callbacks keyed by the caller's
 * Variable. The pending table is shared by three threads under lock(pending): the Read methods add
 * entries, the reader thread removes them as replies arrive, and a timer removes those waiting
 * over two seconds. Each entry is removed by just one of reply, timeout, loss or disconnect.
 * Handlers may run on the reader thread, the timer thread or the thread that called the read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using iScadaBasic;

namespace iScadaRun
{
    /// <summary>
    /// Modbus TCP client for one device. Each read is sent at once with its own transaction id,
    /// so several can be outstanding; a reader thread matches every reply to the Variable given
    /// with its request and raises OnResponseData or OnException on that thread.
    /// </summary>
    public class Master
    {
        public delegate void ResponseData(Variable id, byte function, byte[] values);
        public delegate void ExceptionData(Variable id, byte function, byte exception);

        public event ResponseData OnResponseData;
        public event ExceptionData OnException;

        /// <summary>
        /// Codes reported through OnException in place of a device exception code: 255 after the
        /// timeout, 254 once the link broke, 253 when it never connected.
        /// </summary>
        public const byte excTimeout = 255;
        public const byte excConnectionLost = 254;
        public const byte excNotConnected = 253;
        private const int timeout = 2000;       //ms a request waits for its reply

        private class Request
        {
            public Variable id;
            public byte function;
            public DateTime sent;
        }

        private TcpClient client;
        private NetworkStream stream;
        /// <summary>
        /// connected is true only between a successful connect and the first disconnect or loss;
        /// lost tells a broken link (254) from one never made or closed by disconnect (253).
        /// </summary>
        private bool connected;
        private bool lost;
        /// <summary>
        /// Last transaction id used; the first request gets 1, and it is read and changed only
        /// under the lock.
        /// </summary>
        private ushort tid;
        private Dictionary<ushort, Request> pending = new Dictionary<ushort, Request>();
        private Timer timer;

        /// <summary>
        /// Connects to ip:port. A failed connection does not throw: every read then reports
        /// 253 (not connected) through OnException.
        /// </summary>
        public Master(string ip, int port)
        {
            client = new TcpClient();
            try
            {
                client.Connect(ip, port);
            }
            catch (SocketException)
            {
                // Leaves connected false and starts neither timer nor reader, so Send reports 253
                // at once.
                return;
            }
            client.NoDelay = true;
            stream = client.GetStream();
            connected = true;
            timer = new Timer(CheckTimeouts, null, 500, 500);
            Thread reader = new Thread(Receive);
            reader.IsBackground = true;
            reader.Start();
        }

        // For bit reads length is the number of coils/inputs; for register reads it is the
        // length of the value in bytes (two per register), e.g. 4 for an Int32 or a Single.
        public void ReadCoils(Variable id, byte unit, int startAddress, int length)
        {
            Send(id, unit, 1, startAddress, length);
        }

        public void ReadDiscreteInputs(Variable id, byte unit, int startAddress, int length)
        {
            Send(id, unit, 2, startAddress, length);
        }

        public void ReadHoldingRegister(Variable id, byte unit, int startAddress, int length)
        {
            // Byte length to register count, rounding up: length 4 gives 2 registers, length 3
            // also 2.
            Send(id, unit, 3, startAddress, (length + 1) / 2);
        }

        public void ReadInputRegister(Variable id, byte unit, int startAddress, int length)
        {
            Send(id, unit, 4, startAddress, (length + 1) / 2);
        }

        public void disconnect()
        {
            lock (pending)
            {
                connected = false;
                pending.Clear();
            }
            if (timer != null)
            {
                timer.Dispose();
            }
            client.Close();
        }

        private void Send(Variable id, byte unit, byte function, int startAddress, int quantity)
        {
            ushort t = 0;
            bool up;
            lock (pending)
            {
                // Sampling the state and registering the request in one locked step means a loss
                // cannot slip between them unreported.
                up = connected;
                if (up)
                {
                    t = ++tid;
                    Request req = new Request();
                    req.id = id;
                    req.function = function;
                    req.sent = DateTime.Now;
                    pending[t] = req;
                }
            }
            if (!up)
            {
                RaiseException(id, function, lost ? excConnectionLost : excNotConnected);
                return;
            }
            // MBAP header (transaction id, protocol 0, length 6, unit) and the read PDU
            byte[] frame = { (byte)(t >> 8), (byte)t, 0, 0, 0, 6, unit, function,
                (byte)(startAddress >> 8), (byte)startAddress, (byte)(quantity >> 8), (byte)quantity };
            try
            {
                stream.Write(frame, 0, frame.Length);
            }
            catch (IOException)
            {
                // A failed write treats the link as lost, which also reports this request, already
                // pending, with 254.
                Lost();
            }
            catch (ObjectDisposedException)
            {
                Lost();
            }
        }

        private void Receive()
        {
            byte[] head = new byte[7];
            while (ReadExact(head, 7))
            {
                // The MBAP length counts the unit byte plus the PDU, so the PDU is one less: a
                // length of 7 gives a 6-byte PDU.
                int len = (head[4] << 8) + head[5] - 1;
                if (len < 2)
                {
                    // A PDU under two bytes cannot hold a function and a count or code, so the
                    // stream is treated as broken.
                    break;
                }
                byte[] pdu = new byte[len];
                if (!ReadExact(pdu, len))
                {
                    break;
                }
                Request req;
                lock (pending)
                {
                    ushort t = (ushort)((head[0] << 8) + head[1]);
                    if (!pending.TryGetValue(t, out req))
                    {
                        // A reply whose id is not pending (already timed out, or after disconnect)
                        // is dropped and reading goes on.
                        continue;
                    }
                    pending.Remove(t);
                }
                // The high bit set on the function byte marks an exception reply; pdu[1] is then
                // the device's exception code.
                if ((pdu[0] & 0x80) != 0)
                {
                    RaiseException(req.id, req.function, pdu[1]);
                }
                else if (OnResponseData != null)
                {
                    // the data bytes after the byte count
                    byte[] values = new byte[Math.Min((int)pdu[1], pdu.Length - 2)];
                    // The count is clipped to the bytes received, so a count larger than the PDU
                    // never reads past it.
                    Array.Copy(pdu, 2, values, 0, values.Length);
                    OnResponseData(req.id, pdu[0], values);
                }
            }
            // Every way out of the loop (closed stream, read error, bad length) ends here; after
            // disconnect Lost does nothing.
            Lost();
        }

        private bool ReadExact(byte[] buf, int count)
        {
            try
            {
                for (int n = 0, r; n < count; n += r)
                {
                    r = stream.Read(buf, n, count - n);
                    // Read may return fewer bytes than asked, so it loops; 0 means the peer closed
                    // the connection.
                    if (r == 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }

        // The connection broke (not by disconnect): every waiting request and every later read
        // reports 254.
        private void Lost()
        {
            List<Request> failed;
            lock (pending)
            {
                // Only the first call acts; a later one, or one after disconnect, returns without
                // reporting.
                if (!connected)
                {
                    return;
                }
                connected = false;
                lost = true;
                failed = new List<Request>(pending.Values);
                pending.Clear();
            }
            timer.Dispose();
            client.Close();
            foreach (Request req in failed)
            {
                RaiseException(req.id, req.function, excConnectionLost);
            }
        }

        private void CheckTimeouts(object state)
        {
            List<Request> expired = new List<Request>();
            lock (pending)
            {
                // Iterates a copy so entries can be removed from pending inside the loop.
                foreach (KeyValuePair<ushort, Request> kv in new List<KeyValuePair<ushort, Request>>(pending))
                {
                    // Checked every 500 ms, so a request fails between about 2000 and 2500 ms
                    // after it was sent.
                    if ((DateTime.Now - kv.Value.sent).TotalMilliseconds > timeout)
                    {
                        expired.Add(kv.Value);
                        pending.Remove(kv.Key);
                    }
                }
            }
            foreach (Request req in expired)
            {
                RaiseException(req.id, req.function, excTimeout);
            }
        }

        private void RaiseException(Variable id, byte function, byte exception)
        {
            if (OnException != null)
            {
                OnException(id, function, exception);
            }
        }
    }
}
