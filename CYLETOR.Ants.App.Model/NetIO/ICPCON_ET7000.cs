/*
 * Drives a networked digital I/O device over a TCP socket. Each Open or Close call copies a fixed
 * command template, writes the port number and an on or off flag into it, and sends it. CheckPort
 * sends a fixed status command and turns one reply byte into per-port states. Sending and
 * receiving run on separate threads: SendData clears the shared receiveData buffer and the
 * waitReceive event, sends, then waits up to Timeout for the background Receive loop to store a
 * reply and signal. Connect replaces the socket and restarts the receive thread, while Disconnect
 * stops the thread before closing the socket.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Model.NetIO
{
    public class ICPCON_ET7000 : INetIO
    {


        #region IO指令

        /// <summary>
        /// Byte offsets within the copied IOControlCommand: the port number goes to index 9 and the
        /// on/off flag to index 10. CheckPort also uses PortControlBit as the minimum reply length.
        /// </summary>
        const int PortNumberBit = 9;
        const int PortControlBit = 10;
        /// <summary>
        /// Written at PortControlBit: 0xFF by Open, 0x00 by Close.
        /// </summary>
        const int PortOpenFlag = 0xFF;
        const int PortCloseFlag = 0x00;
        /// <summary>
        /// 端口号
        /// </summary>
        public const ushort Port = 502;

        /// <summary>
        /// IO设备的IP地址
        /// </summary>
        private IPAddress m_DeviceIP;
        /// <summary>
        /// IO设备的IP地址
        /// </summary>
        /// <value></value>
        public IPAddress DeviceIP
        {
            get { return m_DeviceIP; }
        }

        /// <summary>
        /// IO控制指令集合
        /// </summary>
        private byte[] IOControlCommand = new byte[] {
                    0x01, 0x02, 0X00, 0X00, 0X00, 0X06, 0X01, 0X05, 0X00, 0X00, 0X00, 0X00 };
        /// <summary>
        /// IO状态指令集合
        /// </summary>
        private byte[] IOStatusCommand = new byte[] {
                    0x01, 0x02, 0X00, 0X00, 0X00, 0X06, 0X01, 0X01, 0X00, 0X00, 0X00, 0X08 };

        #endregion

        #region Socket通讯

        /// <summary>
        /// 默认的等待超时(毫秒)
        /// </summary>
        uint Timeout = 5000;

        /// <summary>
        /// 连接通讯
        /// </summary>
        Socket socket = null;
        /// <summary>
        /// Shared between the Receive thread, which fills it, and SendData, which clears it before
        /// each send and copies it after the wait.
        /// </summary>
        byte[] receiveData = null;

        /// <summary>
        /// 是否退出
        /// </summary>
        bool isExit = false;
        /// <summary>
        /// 接收线程线
        /// </summary>
        Thread receiveThread = null;
        /// <summary>
        /// Signalled by Receive when data arrives and waited on by ReceiveData; being auto-reset,
        /// one signal releases one wait.
        /// </summary>
        AutoResetEvent waitReceive = new AutoResetEvent(false);
        #endregion

        /// <summary>
        /// IO服务构造函数
        /// </summary>
        /// <param name="deviceIP"></param>
        internal ICPCON_ET7000(IPAddress deviceIP)
        {
            this.m_DeviceIP = deviceIP;
        }
        /// <summary>
        /// 是否连接设备
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // A null socket means no socket has been created yet; otherwise Socket.Connected
                // reflects the state as of the last socket operation.
                if (socket == null)
                    return false;
                return socket.Connected;
            }
        }
        /// <summary>
        /// Socket连接
        /// </summary>
        public bool Connect()
        {
            if (IsConnected) //已经连接
                return true;
            //进行连接
            if (socket != null) WinSockHelper.Close(ref socket);
            // The old socket is closed first, and a receive thread is started whatever the
            // outcome; the return value reports whether the new socket is connected.
            socket = WinSockHelper.ConnectSocket(this.DeviceIP.ToString(), Port, (int)Timeout);
            //创建线程
            CreateReceiveThread();

            return IsConnected;
        }
        /// <summary>
        /// 打开端口
        /// </summary>
        /// <param name="port"></param>
        public Port[] Open(params Port[] ports)
        {
            // One connection attempt is made up front; if it fails, each port is reported as
            // failed without being sent.
            if (!IsConnected)
            {
                Connect();
            }
            byte portNumber = 0x00;
            List<Port> failedPorts = new List<Port>();
            foreach (Port port in ports)
            {
                if (!IsConnected)
                {
                    DebugHelper.Write("IO设备没有连接，无法执行打开端口操作");
                    failedPorts.Add(port);
                }
                else
                {
                    // The number is cast to byte, so only its low eight bits are sent; e.g. port
                    // 258 is sent as 2.
                    portNumber = (byte)port.Number;
                    byte[] portData = new byte[IOControlCommand.Length];
                    IOControlCommand.CopyTo(portData, 0);
                    portData[PortNumberBit] = portNumber;
                    portData[PortControlBit] = PortOpenFlag;

                    byte[] receiveBuffer = SendData(portData);

                    // Success means only that some reply arrived in time; the contents of the
                    // reply are not checked.
                    if (DataTypeHelper.IsListNullOrEmpty<byte>(receiveBuffer))
                    {
                        failedPorts.Add(port);
                    }
                    else
                    {
                        DebugHelper.Write("ICPCON:DO_Writes Set Ch{0} value = ON success.", portNumber);
                    }
                }
            }
            // An empty array means every port was switched; otherwise the caller gets back the
            // same Port objects that failed.
            return failedPorts.ToArray();
        }
        /// <summary>
        /// 打开端口
        /// </summary>
        /// <param name="port"></param>
        public int[] Open(params int[] ports)
        {
            if (!IsConnected)
            {
                Connect();
            }

            byte portNumber = 0x00;
            List<int> failedPorts = new List<int>();

            foreach (int port in ports)
            {
                if (!IsConnected)
                {
                    DebugHelper.Write("IO设备没有连接，无法执行打开端口操作");
                    failedPorts.Add(port);
                }
                else
                {
                    // Same steps as the Port overload, with the int itself as the port number.
                    portNumber = (byte)port;
                    byte[] portData = new byte[IOControlCommand.Length];
                    IOControlCommand.CopyTo(portData, 0);
                    portData[PortNumberBit] = portNumber;
                    portData[PortControlBit] = PortOpenFlag;

                    byte[] receiveBuffer = SendData(portData);

                    if (DataTypeHelper.IsListNullOrEmpty<byte>(receiveBuffer))
                    {
                        failedPorts.Add(port);
                    }
                    else
                    {
                        DebugHelper.Write("ICPCON:DO_Writes Set Ch{0} value = ON success.", portNumber);
                    }
                }
            }
            return failedPorts.ToArray();
        }
        /// <summary>
        /// 打开端口
        /// </summary>
        /// <param name="port"></param>
        public string[] Open(params string[] ports)
        {
            // String ports have no conversion to a byte port number here, so each string overload
            // throws.
            throw new NotSupportedException("ICPCON 不支持端口为字符串类型");
        }
        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <param name="port"></param>
        public Port[] Close(params Port[] ports)
        {
            if (!IsConnected)
            {
                Connect();
            }
            byte portNumber = 0x00;
            List<Port> failedPorts = new List<Port>();
            foreach (Port port in ports)
            {
                if (!IsConnected)
                {
                    DebugHelper.Write("IO设备没有连接，无法执行关闭端口操作");
                    failedPorts.Add(port);
                }
                else
                {
                    portNumber = (byte)port.Number;
                    byte[] portData = new byte[IOControlCommand.Length];
                    IOControlCommand.CopyTo(portData, 0);
                    portData[PortNumberBit] = portNumber;
                    // The only difference from Open is the 0x00 flag at index 10.
                    portData[PortControlBit] = PortCloseFlag;

                    byte[] receiveBuffer = SendData(portData);

                    if (DataTypeHelper.IsListNullOrEmpty<byte>(receiveBuffer))
                    {
                        failedPorts.Add(port);
                    }
                    else
                    {
                        DebugHelper.Write("ICPCON:DO_Writes Set Ch{0} value = OFF success.", portNumber);
                    }
                }
            }
            return failedPorts.ToArray();
        }
        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <param name="port"></param>
        public int[] Close(params int[] ports)
        {
            if (!IsConnected)
            {
                Connect();
            }

            byte portNumber = 0x00;
            List<int> failedPorts = new List<int>();

            foreach (int port in ports)
            {
                if (!IsConnected)
                {
                    DebugHelper.Write("IO设备没有连接，无法执行关闭端口操作");
                    failedPorts.Add(port);
                }
                else
                {
                    portNumber = (byte)port;
                    byte[] portData = new byte[IOControlCommand.Length];
                    IOControlCommand.CopyTo(portData, 0);
                    portData[PortNumberBit] = portNumber;
                    portData[PortControlBit] = PortCloseFlag;

                    byte[] receiveBuffer = SendData(portData);

                    if (DataTypeHelper.IsListNullOrEmpty<byte>(receiveBuffer))
                    {
                        failedPorts.Add(port);
                    }
                    else
                    {
                        DebugHelper.Write("ICPCON:DO_Writes Set Ch{0} value = OFF success.", portNumber);
                    }
                }
            }
            return failedPorts.ToArray();
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <param name="port"></param>
        public string[] Close(params string[] ports)
        {
            throw new NotSupportedException("ICPCON 不支持端口为字符串类型");
        }

        /// <summary>
        /// 查询指定端口号的端口的当前状态
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public Port[] CheckPort(params Port[] ports)
        {
            // An empty request returns at once without connecting or sending.
            if (ports.Length == 0)
                return ports;

            if (!IsConnected)
            {
                Connect();
            }

            byte minPortNumber = 0x00;
            // The reply is read as one status byte covering eight ports, numbered 0 to 7.
            byte portLength = 0x08;

            PortStatus[] portStatuss = new PortStatus[portLength];

            //获取IO设备端口状态的返回数据
            byte[] returnData = SendData(this.IOStatusCommand);

            bool hasError = false;


            if (DataTypeHelper.IsListNullOrEmpty<byte>(returnData))
            {
                hasError = true;
                DebugHelper.Write("ICPCON:接收端口状态查询结果失败，没有返回信息");
            }
            else //返回数据正常
            {
                //解析数据
                int realPosition = 0;
                // Replies shorter than 10 bytes are rejected, and longer ones are read from their
                // last 10 bytes, with realPosition as the start of that tail. E.g. a 12-byte reply
                // gives realPosition 2, so the success check reads byte 9 and the status byte is
                // byte 11.
                if (returnData.Length < PortControlBit)
                {
                    hasError = true;
                    DebugHelper.Write("ICPCON:接收端口状态查询结果失败，返回信息不完整");
                }
                else if (returnData.Length > PortControlBit)
                {
                    realPosition = returnData.Length - PortControlBit;
                }
                // The code treats 0x01 at offset 7 of the tail as a successful query; any other
                // value marks the whole result as an error.
                if (!hasError && returnData[realPosition + 7] == 0x01) //查询成功
                {
                    for (int i = 0; i < portLength; i++)
                    {
                        // Bit i of the status byte gives port i; e.g. a status byte of 0x05 sets
                        // ports 0 and 2 On and the other six Off.
                        portStatuss[i + minPortNumber] =
                            ((returnData[realPosition + 9] & (1 << i)) == 0) ? PortStatus.Off : PortStatus.On;
                    }
                }
                else //没有查询成功
                {
                    hasError = true;
                }
            }

            // Each requested port gets a state, written into the caller's own Port objects; on any
            // error all of them become Error.
            foreach (Port port in ports)
            {
                if (hasError)
                {
                    port.Staus = PortStatus.Error;
                }
                else
                {
                    // Port.Number indexes the eight-entry array directly.
                    port.Staus = portStatuss[port.Number];
                }
            }

            return ports;
        }
        /// <summary>
        /// 查询指定端口号的端口的当前状态
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public Port[] CheckPort(params int[] ports)
        {
            // Builds new Port objects from the numbers, so the states are available only in the
            // returned array.
            List<Port> portList = new List<Port>();
            foreach (int port in ports)
            {
                Port p = new Port(port);
                portList.Add(p);
            }
            return this.CheckPort(portList.ToArray());
        }
        /// <summary>
        /// 查询指定端口号的端口的当前状态
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public Port[] CheckPort(params string[] ports)
        {
            throw new NotSupportedException("ICPCON 不支持端口为字符串类型");
        }

        #region Socket通讯实现
        /// <summary>
        /// 断开连接.
        /// </summary>
        public bool Disconnect()
        {
            // The thread is ended first, so Receive is not left reading from a socket that is
            // being closed.
            DestoryReceiveThread();
            if (WinSockHelper.Close(ref socket))
            {
                DebugHelper.Write("ICPCON_Disconnect");
            }
            else
            {
                DebugHelper.Write("ICPCON_Disconnect Failed");
            }
            // Returns true when the socket is no longer connected, even if Close reported a
            // failure.
            return !IsConnected;
        }

        private byte[] SendData(byte[] buffer)
        {
            if (!IsConnected)
            {
                if (!Connect())
                {
                    return null;
                }
            }
            // Clearing receiveData and the event before sending means a reply left over from an
            // earlier request is not taken as the answer to this one.
            receiveData = null;
            waitReceive.Reset();
            if (WinSockHelper.Send(buffer, ref socket))
            {
                if (ReceiveData())
                {
                    // The reply is copied into a new array, so the array returned is separate from
                    // the shared buffer.
                    List<byte> returnData = new List<byte>();
                    returnData.AddRange(receiveData);
                    return returnData.ToArray();
                }
            }
            return null;
        }
        /// <summary>
        /// 接收数据
        /// </summary>
        private bool ReceiveData()
        {
            // Waits at most Timeout milliseconds; a null receiveData after the wait, whether from
            // a timeout or from no data, means failure.
            waitReceive.WaitOne((int)Timeout);
            waitReceive.Reset();
            if (receiveData != null)
            {
                DebugHelper.Write("接收到ICPCON数据：");
                Print(receiveData);
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 调试信息
        /// </summary>
        /// <param name="data"></param>
        private void Print(byte[] data)
        {
            if (DataTypeHelper.IsListNullOrEmpty<byte>(data))
                return;
            string[] ss = new string[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                // Logs the bytes as comma-separated decimal values; e.g. {1, 2, 255} is written as
                // "1,2,255".
                ss[i] = data[i].ToString();
            }
            string line = string.Join(",", ss);
            DebugHelper.Write("   {0}", line);
        }
        #endregion

        #region 线程操作
        /// <summary>
        /// 创建接收线程
        /// </summary>
        private void CreateReceiveThread()
        {
            try
            {
                if (receiveThread != null)
                {
                    // Any previous receive thread is aborted first; the finally block starts a new
                    // thread even if Abort throws.
                    receiveThread.Abort();
                }
            }
            finally
            {
                // isExit is cleared before the new thread starts, since DestoryReceiveThread
                // leaves it true.
                isExit = false;
                receiveThread = new Thread(Receive);
                // A background thread does not keep the process alive when the application exits.
                receiveThread.IsBackground = true;
                receiveThread.SetApartmentState(ApartmentState.STA);
                receiveThread.Start();
            }
        }
        /// <summary>
        /// 接收线程
        /// </summary>
        private void Receive()
        {
            while (!isExit)
            {
                try
                {
                    // The loop returns once the socket reports it is not connected, and also stops
                    // when isExit is set.
                    if (!socket.Connected)
                        return;
                    if (WinSockHelper.Receive(ref receiveData, ref socket))
                    {
                        // Signals ReceiveData only when WinSockHelper.Receive reports success; any
                        // exception pauses the loop for one second before it tries again.
                        waitReceive.Set();
                    }
                }
                catch
                {
                    Thread.Sleep(1000);
                }
            }
        }
        /// <summary>
        /// 删除接收线程
        /// </summary>
        private void DestoryReceiveThread()
        {
            if (receiveThread != null)
            {
                try
                {
                    // isExit is set before Abort, so the loop condition also ends the thread at
                    // its next check.
                    isExit = true;
                    receiveThread.Abort();
                    receiveThread = null;
                }
                finally
                {
                    receiveThread = null;
                }
            }
        }
        #endregion
    }
}
