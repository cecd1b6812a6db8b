// Stand-in for the site's network I/O modules: serves one loopback address at TCP port 502 as a
// Modbus/TCP module with eight coils, all off at start and shared by every connection to it.
// Read coils (01) and write single coil (05) are answered; any other function gets an exception reply.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Site
{
    public class IOModule
    {
        public const int ModbusPort = 502;
        public const int CoilCount = 8;

        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private readonly bool[] coils = new bool[CoilCount];

        public IOModule(IPAddress address)
        {
            Address = address;
            listener = new TcpListener(address, ModbusPort);
        }

        public IPAddress Address { get; private set; }

        /// <summary>A copy of the coils' states.</summary>
        public bool[] Coils
        {
            get { lock (coils) return (bool[])coils.Clone(); }
        }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (clients)
            {
                foreach (var client in clients) client.Close();
                clients.Clear();
            }
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    byte[] header = ReadExactly(stream, 7);
                    if (header == null) break;
                    int length = (header[4] << 8) | header[5];
                    byte[] pdu = length > 1 ? ReadExactly(stream, length - 1) : new byte[0];
                    if (pdu == null || pdu.Length == 0) break;
                    byte[] reply = Handle(pdu);
                    var frame = new byte[7 + reply.Length];
                    Array.Copy(header, frame, 4);
                    frame[4] = (byte)((reply.Length + 1) >> 8);
                    frame[5] = (byte)(reply.Length + 1);
                    frame[6] = header[6];
                    Array.Copy(reply, 0, frame, 7, reply.Length);
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                client.Close();
                lock (clients) clients.Remove(client);
            }
        }

        /// <summary>Answers one request PDU (function code and data).</summary>
        private byte[] Handle(byte[] pdu)
        {
            byte function = pdu[0];
            if (pdu.Length != 5 || (function != 0x01 && function != 0x05))
                return new byte[] { (byte)(function | 0x80), 0x01 };
            int address = (pdu[1] << 8) | pdu[2];
            int value = (pdu[3] << 8) | pdu[4];
            lock (coils)
            {
                if (function == 0x05)
                {
                    if (address >= CoilCount) return new byte[] { 0x85, 0x02 };
                    if (value != 0xFF00 && value != 0x0000) return new byte[] { 0x85, 0x03 };
                    coils[address] = value == 0xFF00;
                    return (byte[])pdu.Clone();
                }
                // In this stub a quantity of zero gets exception code 02. The Modbus specification
                // gives code 03 for a quantity out of range and uses 02 only for a bad address
                // range.
                if (value < 1 || address + value > CoilCount) return new byte[] { 0x81, 0x02 };
                var reply = new byte[] { 0x01, 0x01, 0x00 };
                for (int i = 0; i < value; i++)
                    if (coils[address + i]) reply[2] |= (byte)(1 << i);
                return reply;
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count; )
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return buffer;
        }
    }
}
