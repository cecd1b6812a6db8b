/*
 * Wraps blocking TCP sockets with timeouts and boolean results. ConnectSocket resolves a host and
 * returns the first of its addresses that connects, and Send, Receive and Close take that socket
 * by reference. All four log errors through DebugHelper and return null or false instead of
 * throwing. Send and Receive refuse a null or unconnected socket, so ConnectSocket has to succeed
 * first.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CYLETOR.Ants.App.Helper {
    /// <summary>
    /// Winsock帮助类
    /// </summary>
    public class WinSockHelper {
        /// <summary>
        /// 连接Socket
        /// </summary>
        /// <param name="server"></param>
        /// <param name="port"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static Socket ConnectSocket(string server, int port, int timeout) {
            Socket s = null;
            IPHostEntry hostEntry = null;

            try {
                // A resolution failure is logged and returns null without trying any address.
                hostEntry = Dns.GetHostEntry(server);
            } catch (Exception ex) {
                DebugHelper.Write(ex);
                return s;
            }

            // Addresses are tried in DNS order. The first that connects is returned and the rest
            // are skipped, and if none connects the result is null.
            foreach (var address in hostEntry.AddressList) {
                IPEndPoint ipe = new IPEndPoint(address, port);
                Socket tempSocket = new Socket(ipe.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // timeout is in milliseconds and serves both as the send timeout and as the wait
                // for each connect attempt, so the total wait can reach timeout once per address.
                tempSocket.SendTimeout = timeout;
                tempSocket.Poll(timeout, SelectMode.SelectError);
                try {
                    IAsyncResult connecting = tempSocket.BeginConnect(ipe, null, null);
                    // BeginConnect plus a bounded wait gives a connect timeout. On expiry a
                    // TimedOut SocketException is raised and caught below, the socket is closed
                    // and the next address is tried.
                    if (!connecting.AsyncWaitHandle.WaitOne(timeout)) {
                        throw new SocketException((int)SocketError.TimedOut);
                    }
                    tempSocket.EndConnect(connecting);
                } catch (SocketException sEx) {
                    DebugHelper.Write(sEx);
                    tempSocket.Close();
                    continue;
                } catch (Exception ex) {
                    DebugHelper.Write(ex);
                    tempSocket.Close();
                    continue;
                }

                if (tempSocket.Connected) {
                    s = tempSocket;
                    break;
                }
            }
            return s;
        }

        /// <summary>
        /// Send 数据
        /// </summary>
        /// <param name="bytes">数据源</param>
        /// <param name="socket">输入是已经连接正常的Socket:SocketHelper.ConnectSocket</param>
        /// <returns></returns>
        public static bool Send(byte[] bytes, ref Socket socket) {
            try {
                // Null and unconnected sockets are turned into exceptions, so they take the same
                // log-and-return-false path as send errors.
                if (socket == null) {
                    throw new NullReferenceException("socket 没有赋值");
                }
                if (!socket.Connected) {
                    throw new NotSupportedException("socket 没有连接");
                }
                socket.Send(bytes);
                return true;
            } catch (Exception ex) {
                DebugHelper.Write(ex);
                return false;
            }
        }

        /// <summary>
        /// 接受来自Socket的数据
        /// </summary>
        /// <param name="buffers">数据接收</param>
        /// <param name="socket">已经连接正常的Socket:SocketHelper.ConnectSocket</param>
        /// <returns></returns>
        public static bool Receive(ref byte[] buffers, ref Socket socket) {
            try {
                if (socket == null) {
                    throw new NullReferenceException("socket 没有赋值");
                }
                if (!socket.Connected) {
                    throw new NotSupportedException("socket 没有连接");
                }
                List<byte> receiveList = new List<byte>();
                byte[] bytes = new byte[256];
                int i = 0;
                //循环接收数据，直接没有数据
                do {
                    // The first Receive blocks until data arrives or the peer closes. The loop
                    // then reads further 256-byte chunks only while bytes are already buffered, so
                    // a message still in transit may arrive in parts across calls.
                    i = socket.Receive(bytes, 256, SocketFlags.None);
                    for (int n = 0; n < i; n++) receiveList.Add(bytes[n]);
                } while (i > 0 && socket.Available > 0);
                //复制数据到结构体
                buffers = receiveList.ToArray();
                // buffers now holds exactly the bytes read. If the peer closed at once, it is an
                // empty array and the result is still true.
                return true;
            } catch (ThreadAbortException) {
                // The runtime raises ThreadAbortException again at the end of this catch, so false
                // is returned only if the abort was reset.
                DebugHelper.Write("Socket 停止接收数据");
                return false;
            } catch (SocketException ex) {
                DebugHelper.Write("Socket 接收数据发生异常，Code:{0}，Message:{1}", ex.ErrorCode, ex.Message);
                return false;
            } catch (Exception ex) {
                DebugHelper.Write(ex);
                return false;
            }
        }

        /// <summary>
        /// 关闭Socket
        /// </summary>
        /// <param name="socket">已经连接正常的Socket:SocketHelper.ConnectSocket</param>
        /// <returns></returns>
        public static bool Close(ref Socket socket) {
            try {
                if (socket == null) {
                    throw new NullReferenceException("socket 没有赋值");
                }
                // Shutdown is called only on a connected socket, while Close still releases an
                // unconnected one. The caller's variable keeps pointing at the closed socket.
                if (socket.Connected) {
                    socket.Shutdown(SocketShutdown.Both);
                }
                socket.Close();
                return true;
            } catch (Exception ex) {
                DebugHelper.Write(ex);
                return false;
            }
        }
    }
}
