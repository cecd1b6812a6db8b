// Stand-in for the ioLogic SDK's .NET binding (MXIOSDK, MXIO_ERROR), which cannot be had here.
// Only the members that MOXA_ioLogic calls, doing the work over Modbus/TCP: digital outputs are
// coils, written one at a time (function 05) and read together (function 01).
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

public enum MXIO_ERROR
{
    MXIO_OK = 0,
    MXIO_ERROR_ILLEGAL_FUNCTION = 1001,
    MXIO_ERROR_ILLEGAL_DATA_ADDRESS,
    MXIO_ERROR_ILLEGAL_DATA_VALUE,
    MXIO_ERROR_SLAVE_DEVICE_FAILURE,
    MXIO_ERROR_SLAVE_DEVICE_BUSY,
    MXIO_ERROR_EIO_TIME_OUT = 2001,
    MXIO_ERROR_EIO_INIT_SOCKETS_FAIL,
    MXIO_ERROR_EIO_CREATING_SOCKET_ERROR,
    MXIO_ERROR_EIO_RESPONSE_BAD,
    MXIO_ERROR_EIO_SOCKET_CLOSED,
    MXIO_ERROR_PROTOCOL_TYPE_ERROR,
    MXIO_ERROR_SIO_OPEN_FAIL = 3001,
    MXIO_ERROR_SIO_TIME_OUT,
    MXIO_ERROR_SIO_CLOSE_FAIL,
    MXIO_ERROR_SIO_PURGE_COMM_FAIL,
    MXIO_ERROR_SIO_FLUSH_FILE_BUFFERS_FAIL,
    MXIO_ERROR_SIO_GET_COMM_STATE_FAIL,
    MXIO_ERROR_SIO_SET_COMM_STATE_FAIL,
    MXIO_ERROR_SIO_SETUP_COMM_FAIL,
    MXIO_ERROR_SIO_SET_COMM_TIME_OUT_FAIL,
    MXIO_ERROR_SIO_CLEAR_COMM_FAIL,
    MXIO_ERROR_SIO_RESPONSE_BAD,
    MXIO_ERROR_SIO_TRANSMISSION_MODE_ERROR,
    MXIO_ERROR_PRODUCT_NOT_SUPPORT = 4001,
    MXIO_ERROR_HANDLE_ERROR,
    MXIO_ERROR_SLOT_OUT_OF_RANGE,
    MXIO_ERROR_CHANNEL_OUT_OF_RANGE,
    MXIO_ERROR_COIL_TYPE_ERROR,
    MXIO_ERROR_REGISTER_TYPE_ERROR,
    MXIO_ERROR_FUNCTION_NOT_SUPPORT,
    MXIO_ERROR_OUTPUT_VALUE_OUT_OF_RANGE,
    MXIO_ERROR_INPUT_VALUE_OUT_OF_RANGE,
}

public static class MXIOSDK
{
    private static readonly object sync = new object();
    private static readonly Dictionary<int, Socket> connections = new Dictionary<int, Socket>();
    private static int nextHandle = 1;
    private static ushort transaction;

    /// <summary>
    /// This stub does nothing and returns MXIO_OK, whereas the SDK's MXEIO_Init sets up the
    /// library's socket resources before other calls.
    /// </summary>
    public static int MXEIO_Init()
    {
        return (int)MXIO_ERROR.MXIO_OK;
    }

    /// <summary>Closes every connection; their handles then report a closed socket.</summary>
    public static void MXEIO_Exit()
    {
        lock (sync)
        {
            foreach (var socket in connections.Values)
                socket.Close();
        }
    }

    public static int MXEIO_Connect(byte[] ip, ushort port, uint timeout, int[] handle)
    {
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        try
        {
            IAsyncResult pending = socket.BeginConnect(Encoding.UTF8.GetString(ip).TrimEnd('\0'), port, null, null);
            if (!pending.AsyncWaitHandle.WaitOne((int)timeout) || !socket.Connected)
            {
                socket.Close();
                return (int)MXIO_ERROR.MXIO_ERROR_EIO_TIME_OUT;
            }
            socket.EndConnect(pending);
        }
        catch (Exception)
        {
            socket.Close();
            return (int)MXIO_ERROR.MXIO_ERROR_EIO_TIME_OUT;
        }
        socket.ReceiveTimeout = (int)timeout;
        socket.SendTimeout = (int)timeout;
        lock (sync)
        {
            handle[0] = nextHandle++;
            connections[handle[0]] = socket;
        }
        return (int)MXIO_ERROR.MXIO_OK;
    }

    public static int MXEIO_Disconnect(int handle)
    {
        lock (sync)
        {
            Socket socket;
            if (!connections.TryGetValue(handle, out socket))
                return (int)MXIO_ERROR.MXIO_ERROR_HANDLE_ERROR;
            connections.Remove(handle);
            socket.Close();
            return (int)MXIO_ERROR.MXIO_OK;
        }
    }

    /// <summary>Writes channel start+i from bit i of value, one coil at a time.</summary>
    public static int DO_Writes(int handle, byte slot, byte start, byte count, uint value)
    {
        // The slot argument is ignored in this stub, unlike the SDK, which uses it to select the
        // I/O slot. Here each channel number maps straight to a coil address.
        for (int i = 0; i < count; i++)
        {
            ushort coil = (ushort)(start + i);
            bool on = (value & (1u << i)) != 0;
            byte[] reply;
            int ret = Exchange(handle, new byte[] { 0x05, (byte)(coil >> 8), (byte)coil, (byte)(on ? 0xFF : 0x00), 0x00 }, out reply);
            if (ret != (int)MXIO_ERROR.MXIO_OK)
                return ret;
            if (reply.Length != 5 || reply[1] != (byte)(coil >> 8) || reply[2] != (byte)coil)
                return (int)MXIO_ERROR.MXIO_ERROR_EIO_RESPONSE_BAD;
        }
        return (int)MXIO_ERROR.MXIO_OK;
    }

    /// <summary>Reads count channels from start; bit i of value[0] is channel start+i.</summary>
    public static int DO_Reads(int handle, byte slot, byte start, byte count, uint[] value)
    {
        byte[] reply;
        int ret = Exchange(handle, new byte[] { 0x01, 0x00, start, 0x00, count }, out reply);
        if (ret != (int)MXIO_ERROR.MXIO_OK)
            return ret;
        int bytes = (count + 7) / 8;
        if (reply.Length != 2 + bytes || reply[1] != bytes)
            return (int)MXIO_ERROR.MXIO_ERROR_EIO_RESPONSE_BAD;
        uint mask = 0;
        for (int i = 0; i < bytes; i++)
            mask |= (uint)reply[2 + i] << (8 * i);
        value[0] = mask;
        return (int)MXIO_ERROR.MXIO_OK;
    }

    /// <summary>Sends one request (function code and data) and returns the reply's PDU.</summary>
    private static int Exchange(int handle, byte[] pdu, out byte[] reply)
    {
        reply = null;
        Socket socket;
        lock (sync)
        {
            if (!connections.TryGetValue(handle, out socket))
                return (int)MXIO_ERROR.MXIO_ERROR_HANDLE_ERROR;
            ushort id = ++transaction;
            var frame = new byte[7 + pdu.Length];
            frame[0] = (byte)(id >> 8);
            frame[1] = (byte)id;
            frame[4] = (byte)((pdu.Length + 1) >> 8);
            frame[5] = (byte)(pdu.Length + 1);
            frame[6] = 1;
            Array.Copy(pdu, 0, frame, 7, pdu.Length);
            try
            {
                socket.Send(frame);
                byte[] header = ReadExactly(socket, 7);
                int length = (header[4] << 8) | header[5];
                if (header[0] != frame[0] || header[1] != frame[1] || length < 2)
                    return (int)MXIO_ERROR.MXIO_ERROR_EIO_RESPONSE_BAD;
                reply = ReadExactly(socket, length - 1);
            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode == SocketError.TimedOut)
                    return (int)MXIO_ERROR.MXIO_ERROR_EIO_TIME_OUT;
                return (int)MXIO_ERROR.MXIO_ERROR_EIO_SOCKET_CLOSED;
            }
            catch (ObjectDisposedException)
            {
                return (int)MXIO_ERROR.MXIO_ERROR_EIO_SOCKET_CLOSED;
            }
        }
        if (reply[0] != pdu[0])
            return (int)MXIO_ERROR.MXIO_ERROR_EIO_RESPONSE_BAD;
        return (int)MXIO_ERROR.MXIO_OK;
    }

    private static byte[] ReadExactly(Socket socket, int count)
    {
        var buffer = new byte[count];
        for (int read = 0; read < count; )
        {
            int n = socket.Receive(buffer, read, count - read, SocketFlags.None);
            if (n == 0)
                throw new SocketException((int)SocketError.ConnectionReset);
            read += n;
        }
        return buffer;
    }
}
