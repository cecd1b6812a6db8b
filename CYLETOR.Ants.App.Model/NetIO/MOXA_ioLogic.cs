/*
 * Drives the digital outputs of a networked ioLogic module through the MXIO SDK to switch lights
 * and sound alarms on and off, and reads their states back. Connect opens one SDK session and
 * keeps its handle. Open and Close write one channel per requested port, and CheckPort reads all
 * eight outputs in a single call. Every SDK result goes through CheckErr, which logs failures and
 * drops the handle when the connection is lost. A write or read that finds the socket closed
 * reconnects once and retries once. Open, Close and CheckPort accept port numbers or Port objects;
 * string ports always throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;

namespace CYLETOR.Ants.App.Model.NetIO
{
    /// <summary>
    /// 本类的实现参考了ioLogic-E1200系列API帮助文档，并在此基础上进行了封装
    /// 侧重于驱动灯与声光报警器的控制
    /// 适用于MOXA ioLogic-E1212设备
    /// </summary>
    public class MOXA_ioLogic : INetIO
    {
        /// <summary>
        /// Modbus/TCP port passed to MXEIO_Connect.
        /// </summary>
        public const ushort Port = 502;

        private IPAddress m_DeviceIP;

        public IPAddress DeviceIP
        {
            get
            {
                return m_DeviceIP;
            }
        }

        /// <summary>
        /// -1 means no session. CheckErr writes -1 back through its ref parameter after a time-out,
        /// a bad handle or a closed socket, which lets Connect open a new session later.
        /// </summary>
        private int ConnectionHandle = -1;
        /// <summary>
        /// Connect timeout passed to MXEIO_Connect.
        /// </summary>
        private uint Timeout = 5000;

        /// <summary>
        /// Only stores the address; no connection is made until Connect is called.
        /// </summary>
        internal MOXA_ioLogic(IPAddress deviceIP)
        {
            m_DeviceIP = deviceIP;           
        }

        /// <summary>
        /// Appendix A中说明了头文件中函数对应Return Code，在本函数中为了简便取-1为代表未连接状态
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return ConnectionHandle != -1;
            }
        }

        public bool Connect()
        {
            // An existing handle is reused as it is. Every real attempt initialises the SDK again,
            // which pairs with the MXEIO_Exit calls made on disconnect, on connection loss and
            // after a failed attempt.
            if (IsConnected)
                return true;
            //初始化进程 
            MXIOSDK.MXEIO_Init();
            // The SDK returns the new handle through this one-element array. It is copied into
            // ConnectionHandle only when the call reports MXIO_OK.
            int[] iConnectionHandle = new int[1];
            int iRet = MXIOSDK.MXEIO_Connect(System.Text.Encoding.UTF8.GetBytes(DeviceIP.ToString()), Port, Timeout, iConnectionHandle);
            CheckErr(iRet, "MXEIO_Connect", ref ConnectionHandle);
            if (iRet == (int)MXIO_ERROR.MXIO_OK)
            {
                ConnectionHandle = iConnectionHandle[0];
                CYLETOR.Ants.App.Helper.DebugHelper.Write("MXEIO_Connect Success.");
            }
            else if (!IsSessionLost(iRet))
            {
                // CheckErr shuts the SDK down only for a lost session; any other failure ends
                // this attempt's MXEIO_Init here.
                MXIOSDK.MXEIO_Exit();
            }
            return IsConnected;
        }

        public bool Disconnect()
        {
            int iRet = MXIOSDK.MXEIO_Disconnect(ConnectionHandle);
            CheckErr(iRet, "MXEIO_Disconnect", ref ConnectionHandle);
            // Only a successful disconnect shuts the SDK down and clears the handle. If the call
            // fails, CheckErr may already have cleared the handle, and the method still returns
            // true, because it reports only whether a handle remains.
            if(iRet == (int)MXIO_ERROR.MXIO_OK)
            {
            CYLETOR.Ants.App.Helper.DebugHelper.Write("MXEIO_Disconnect return {0}", iRet);

            //结束进程
            MXIOSDK.MXEIO_Exit();

            ConnectionHandle = -1;
            }

            return !IsConnected;
        }

        /// <summary>
        /// Switches each port on by writing 1 to that single channel. The result holds only the
        /// ports that failed, each marked Error. Ports that succeed are left out and keep their
        /// previous status, so an empty result means every write worked.
        /// </summary>
        public Port[] Open(params Port[] ports)
        {
            //logic Module : 0
            byte bStartPort = 0;
            //logic Module : 1
            byte bPortCount = 1;
            //打开某个灯/蜂鸣器
            uint dwSetDOValue = 1;

            int iRet;

            List<Port> lstResult = new List<Port>();
            foreach (Port port in ports)
            {
                // No reconnect is tried here. Reconnection happens only inside OpenOrClosePort
                // after a closed socket.
                if (!IsConnected)
                {
                    CYLETOR.Ants.App.Helper.DebugHelper.Write("IO设备没有连接，无法执行打开端口操作");
                    port.Staus = PortStatus.Error;
                    lstResult.Add(port);
                }
                else
                {
                    bStartPort = (byte)port.Number;
                    iRet = OpenOrClosePort(bStartPort, bPortCount, dwSetDOValue);
                    if (iRet == (int)MXIO_ERROR.MXIO_OK)
                        CYLETOR.Ants.App.Helper.DebugHelper.Write("ioLogic:DO_Writes Set Ch{0} value = ON success.", bStartPort);
                    else
                    {
                        port.Staus = PortStatus.Error;
                        lstResult.Add(port);
                    }
                }
            }

            return lstResult.ToArray();
        }

        /// <summary>
        /// Same as the Port overload, but returns the failed numbers without any status.
        /// </summary>
        public int[] Open(params int[] ports)
        {
            //logic Module : 0
            byte bStartPort = 0;
            //logic Module : 1
            byte bPortCount = 1;
            //打开某个灯/蜂鸣器
            uint dwSetDOValue = 1;

            int iRet;

            List<int> lstResult = new List<int>();
            foreach (int port in ports)
            {
                if (!IsConnected)
                    lstResult.Add(port);
                else
                {
                    bStartPort = (byte)port;
                    iRet = OpenOrClosePort(bStartPort, bPortCount, dwSetDOValue);
                    if (iRet == (int)MXIO_ERROR.MXIO_OK)
                        CYLETOR.Ants.App.Helper.DebugHelper.Write("ioLogic:DO_Writes Set Ch{0} value = ON success.", bStartPort);
                    else
                        lstResult.Add(port);
                }

            }

            return lstResult.ToArray();
        }

        /// <summary>
        /// String ports are never accepted by this module.
        /// </summary>
        public string[] Open(params string[] ports)
        {
            throw new NotSupportedException("ioLogic 不支持端口为字符串类型");
        }

        /// <summary>
        /// Switches each port off by writing 0. Failed ports are returned but, unlike Open, their
        /// status is not changed.
        /// </summary>
        public Port[] Close(params Port[] ports)
        {
            //logic Module : 0
            byte bStartPort = 0;
            //logic Module : 1
            byte bPortCount = 1;
            //关闭某个灯/蜂鸣器
            uint dwSetDOValue = 0;

            int iRet;

            List<Port> lstResult = new List<Port>();
            foreach (Port port in ports)
            {
                if (!IsConnected)
                    lstResult.Add(port);
                else
                {
                    bStartPort = (byte)port.Number;
                    iRet = OpenOrClosePort(bStartPort, bPortCount, dwSetDOValue);
                    if (iRet == (int)MXIO_ERROR.MXIO_OK)
                        CYLETOR.Ants.App.Helper.DebugHelper.Write("ioLogic:DO_Writes Set Ch{0} value = OFF success.", bStartPort);
                    else
                        lstResult.Add(port);
                }

            }

            return lstResult.ToArray();
        }

        /// <summary>
        /// Number-based counterpart of Close; returns the numbers whose write failed.
        /// </summary>
        public int[] Close(params int[] ports)
        {
            //logic Module : 0
            byte bStartPort = 0;
            //logic Module : 1
            byte bPortCount = 1;
            //关闭某个灯/蜂鸣器
            uint dwSetDOValue = 0;
            
            int iRet;

            List<int> lstResult = new List<int>();
            foreach (int port in ports)
            {
                if (!IsConnected)
                    lstResult.Add(port);
                else
                {
                bStartPort = (byte)port;
                iRet = OpenOrClosePort(bStartPort, bPortCount, dwSetDOValue);
                    if (iRet == (int)MXIO_ERROR.MXIO_OK)
                        CYLETOR.Ants.App.Helper.DebugHelper.Write("ioLogic:DO_Writes Set Ch{0} value = OFF success.", bStartPort);
                    else
                        lstResult.Add(port);
                }
            }

            return lstResult.ToArray();
        }

        public string[] Close(params string[] ports)
        {
            throw new NotSupportedException("ioLogic 不支持端口为字符串类型");
        }

        /// <summary>
        /// Reads all eight output states in one call and copies each port's state onto it. The same
        /// array is returned, updated in place.
        /// </summary>
        public Port[] CheckPort(params Port[] ports)
        {
            // An empty request returns at once, without touching the device.
            if (ports.Length == 0) return ports;

            byte bPortCount = 8;
            //logic Module : 0
            byte bStartPort = 0;
            uint[] dwValue = new uint[1];
            //DO: Digital Output
            int iRet = MXIOSDK.DO_Reads(ConnectionHandle, 0, bStartPort, bPortCount, dwValue);
            CheckErr(iRet, "DO_Reads", ref ConnectionHandle);

            //如果是已经连接了却通信失败(Socket closed)，尝试重新连接，成功则重新通信
            if (iRet == (int)MXIO_ERROR.MXIO_ERROR_EIO_SOCKET_CLOSED)
            {
                if (Connect())//如果重新连接成功，尝试再次通信
                {
                    iRet = MXIOSDK.DO_Reads(ConnectionHandle, 0, bStartPort, bPortCount, dwValue);
                    CheckErr(iRet, "DO_Reads", ref ConnectionHandle);
                }
            }

            if (iRet == (int)MXIO_ERROR.MXIO_OK)
            {
                // Bit i of the read value is channel i: a value of 0x05 marks channels 0 and 2
                // On and the other six Off. A port number outside 0 to 7 throws
                // IndexOutOfRangeException when its state is looked up.
                PortStatus[] portInfo = new PortStatus[bPortCount];
                CYLETOR.Ants.App.Helper.DebugHelper.Write("ioLogic:DO_Reads Get Ch{0}~ch{1} DO Direction DO Mode value success.", bStartPort, bStartPort + bPortCount - 1);
                for (int i = 0; i < bPortCount; i++)
                    portInfo[i + bStartPort] = (((dwValue[0] & (0x01 << i)) == 0) ? PortStatus.Off : PortStatus.On);
                foreach (Port p in ports)
                    p.Staus = portInfo[p.Number];
            }
            else
            {
                // When the read still fails after the retry, every requested port is marked Error.
                foreach (Port p in ports)
                    p.Staus = PortStatus.Error;
            }
            return ports;
        }

        /// <summary>
        /// Wraps each number in a new Port, so the caller must read the states from the returned
        /// objects.
        /// </summary>
        public Port[] CheckPort(params int[] ports)
        {
            List<Port> _ports = new List<Port>();
            foreach (int port in ports)
                _ports.Add(new Port(port));
            return CheckPort(_ports.ToArray());
        }

        public Port[] CheckPort(params string[] ports)
        {
            throw new NotSupportedException("ioLogic 不支持端口为字符串类型");
        }
    

        #region 执行SDK端口打开或关闭

        /// <summary>
        /// Writes one value to portCount channels starting at startPort, on slot 0. The callers
        /// always pass a count of 1, with value 1 for on and 0 for off. The result is the SDK code
        /// of the last attempt, which is the retry code when a closed socket led to a successful
        /// reconnect.
        /// </summary>
        private int OpenOrClosePort(byte startPort, byte portCount, uint dwSetDOValue)
        {
            int iRet = MXIOSDK.DO_Writes(ConnectionHandle, 0, startPort, portCount, dwSetDOValue);
            CheckErr(iRet, "DO_Writes", ref ConnectionHandle);
            //如果是已经连接了却通信失败(Socket closed)，尝试重新连接，成功则重新通信
            if (iRet == (int)MXIO_ERROR.MXIO_ERROR_EIO_SOCKET_CLOSED)
            {
                if (Connect())//如果重新连接成功，尝试再次通信
                {
                    iRet = MXIOSDK.DO_Writes(ConnectionHandle, 0, startPort, portCount, dwSetDOValue);
                    CheckErr(iRet, "DO_Writes", ref ConnectionHandle);
                }
            }

            return iRet;
        }

        #endregion

        #region Check Error / Warning Code

        /// <summary>
        /// Maps an SDK code to a readable name for the log only; the result code itself is passed
        /// back unchanged by the callers.
        /// </summary>
        private static void CheckErr(int iRet, string szFunctionName, ref int iConnectionHandle)
        {
            string szRetString = "MXIO_OK";
            if (iRet != (int)MXIO_ERROR.MXIO_OK)
            {
                //Print detail error message.
                switch (iRet)
                {
                    //Modbus protocol error code.
                    case (int)MXIO_ERROR.MXIO_ERROR_ILLEGAL_FUNCTION: szRetString = "ILLEGAL_FUNCTION"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_ILLEGAL_DATA_ADDRESS: szRetString = "ILLEGAL_DATA_ADDRESS"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_ILLEGAL_DATA_VALUE: szRetString = "ILLEGAL_DATA_VALUE"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SLAVE_DEVICE_FAILURE: szRetString = "SLAVE_DEVICE_FAILURE"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SLAVE_DEVICE_BUSY: szRetString = "SLAVE_DEVICE_BUSY"; break;

                    //Ethernet IO Driver error code.
                    case (int)MXIO_ERROR.MXIO_ERROR_EIO_TIME_OUT: szRetString = "EIO_TIME_OUT"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_EIO_INIT_SOCKETS_FAIL: szRetString = "EIO_INIT_SOCKETS_FAIL"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_EIO_CREATING_SOCKET_ERROR: szRetString = "EIO_CREATING_SOCKET_ERROR"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_EIO_RESPONSE_BAD: szRetString = "EIO_RESPONSE_BAD"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_EIO_SOCKET_CLOSED: szRetString = "EIO_SOCKET_DISCONNECT"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_PROTOCOL_TYPE_ERROR: szRetString = "PROTOCOL_TYPE_ERROR"; break;

                    //Serial IO Driver error code.
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_OPEN_FAIL: szRetString = "SIO_OPEN_FAIL"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_TIME_OUT: szRetString = "SIO_TIME_OUT"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_CLOSE_FAIL: szRetString = "SIO_CLOSE_FAIL"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_PURGE_COMM_FAIL: szRetString = "SIO_PURGE_COMM_FAIL"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_FLUSH_FILE_BUFFERS_FAIL: szRetString = "SIO_FLUSH_FILE_BUFFERS_FAIL"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_GET_COMM_STATE_FAIL: szRetString = "SIO_GET_COMM_STATE_FAIL"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_SET_COMM_STATE_FAIL: szRetString = "SIO_SET_COMM_STATE_FAIL"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_SETUP_COMM_FAIL: szRetString = "SIO_SETUP_COMM_FAIL"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_SET_COMM_TIME_OUT_FAIL: szRetString = "SIO_SET_COMM_TIME_OUT_FAIL"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_CLEAR_COMM_FAIL: szRetString = "SIO_CLEAR_COMM_FAIL"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_RESPONSE_BAD: szRetString = "SIO_RESPONSE_BAD"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SIO_TRANSMISSION_MODE_ERROR: szRetString = "SIO_TRANSMISSION_MODE_ERROR"; break;

                    //Specific module error code.
                    case (int)MXIO_ERROR.MXIO_ERROR_PRODUCT_NOT_SUPPORT: szRetString = "PRODUCT_NOT_SUPPORT"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_HANDLE_ERROR: szRetString = "HANDLE_ERROR"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_SLOT_OUT_OF_RANGE: szRetString = "SLOT_OUT_OF_RANGE"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_CHANNEL_OUT_OF_RANGE: szRetString = "CHANNEL_OUT_OF_RANGE"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_COIL_TYPE_ERROR: szRetString = "COIL_TYPE_ERROR"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_REGISTER_TYPE_ERROR: szRetString = "REGISTER_TYPE_ERROR"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_FUNCTION_NOT_SUPPORT: szRetString = "FUNCTION_NOT_SUPPORT"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_OUTPUT_VALUE_OUT_OF_RANGE: szRetString = "OUTPUT_VALUE_OUT_OF_RANGE"; break;
                    case (int)MXIO_ERROR.MXIO_ERROR_INPUT_VALUE_OUT_OF_RANGE: szRetString = "INPUT_VALUE_OUT_OF_RANGE"; break;
                    default: break;
                }

                CYLETOR.Ants.App.Helper.DebugHelper.Write("Function \"{0}\" execution Fail. Error Message : {1}\n", szFunctionName, szRetString);

                // A lost session drops the handle and shuts the SDK down, so the next Connect
                // starts again from MXEIO_Init.
                if (IsSessionLost(iRet))
                {
                    iConnectionHandle = -1;
                    MXIOSDK.MXEIO_Exit();
                }
            }
        }

        /// <summary>
        /// These three codes are treated as a lost session.
        /// </summary>
        private static bool IsSessionLost(int iRet)
        {
            return iRet == (int)MXIO_ERROR.MXIO_ERROR_EIO_TIME_OUT ||
                iRet == (int)MXIO_ERROR.MXIO_ERROR_HANDLE_ERROR ||
                iRet == (int)MXIO_ERROR.MXIO_ERROR_EIO_SOCKET_CLOSED;
        }

        #endregion
    }

    /// <summary>
    /// One output port, addressed by number or by code. MOXA_ioLogic uses only Number, so a Port
    /// built from a code alone is addressed as channel 0. Staus is filled in by CheckPort and by
    /// Open on failure.
    /// </summary>
    public class Port
    {
        public Port(int number)
        {
            this.Number = number;
        }

        public Port(string code)
        {
            this.Code = code;
        }

        public Port(int number, string code)
            : this(number)
        {
            this.Code = code;
        }

        public int Number
        {
            get; set;
        }

        public string Code
        {
            get; set;
        }

        public PortStatus Staus
        {
            get; set;
        }
    }
}
