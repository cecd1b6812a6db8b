/*
 * An asynchronous TCP socket with an ID. A listening AsySocket accepts connections, each one raised
 * through OnAccept as a new AsySocket that is already receiving. Received data goes into a
 * StateObject and is raised both as text and as bytes with the socket's ID. No framing: each
 * receive is raised as it comes.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace CYLETOR.Ants.App.Model
{
    public class AsySocket
    {
        private Socket socket;
        /// <summary>
        /// This flag is set under the lock, so only the first Close call shuts the socket down and
        /// raises OnClosed. Every later call, whichever callback it comes from, returns at once.
        /// </summary>
        private bool closed;

        public event AcceptEventHandler OnAccept;
        public event StringDataAcceptHandler OnStringDataAccept;
        public event StreamDataAcceptHandler OnStreamDataAccept;
        public event AsySocketEventHandler OnSended;
        public event AsySocketClosedEventHandler OnClosed;

        public AsySocket(string id)
        {
            ID = id;
        }

        /// <summary>
        /// Wraps a socket returned by EndAccept. Its ID is the remote endpoint written as ip:port
        /// text.
        /// </summary>
        private AsySocket(Socket accepted)
        {
            socket = accepted;
            ID = accepted.RemoteEndPoint.ToString();
        }

        public string ID { get; private set; }

        /// <summary>
        /// 在指定地址和端口监听并异步接受连接
        /// </summary>
        public void Listen(string ip, int port, int backlog)
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Bind(new IPEndPoint(IPAddress.Parse(ip), port));
            socket.Listen(backlog);
            // Accepting continues in AcceptCallback, which posts BeginAccept again after each
            // connection, so one Listen call serves every later client.
            socket.BeginAccept(AcceptCallback, null);
        }

        /// <summary>
        /// 连接到监听者，并开始接收数据
        /// </summary>
        public void Connect(string ip, int port)
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(new IPEndPoint(IPAddress.Parse(ip), port));
            // Connect blocks until it succeeds, and its exceptions reach the caller uncaught.
            // Receiving starts only after a successful connect.
            BeginReceive();
        }

        public void Send(string data)
        {
            Send(Encoding.UTF8.GetBytes(data));
        }

        public void Send(byte[] data)
        {
            try
            {
                // Completion is reported in SendCallback. If the send cannot even be started, the
                // socket is closed with the exception message as the reason.
                socket.BeginSend(data, 0, data.Length, SocketFlags.None, SendCallback, null);
            }
            catch (Exception ex)
            {
                Close(ex.Message);
            }
        }

        public void Close(string reason)
        {
            lock (this)
            {
                if (closed) return;
                closed = true;
            }
            try
            {
                // Shutdown can throw when the peer has already dropped the connection. That
                // exception is swallowed so that Close still releases the socket and raises
                // OnClosed.
                if (socket.Connected) socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            socket.Close();
            if (OnClosed != null) OnClosed(ID, reason);
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            try
            {
                var accepted = new AsySocket(socket.EndAccept(ar));
                // OnAccept runs before receiving starts, so a handler can subscribe to the new
                // socket's data events without missing its first bytes.
                if (OnAccept != null) OnAccept(accepted);
                accepted.BeginReceive();
                socket.BeginAccept(AcceptCallback, null);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                // Closing the listener makes EndAccept throw ObjectDisposedException, and the
                // empty catch above ends the accept loop quietly. Any other error closes the
                // listening socket itself.
                Close(ex.Message);
            }
        }

        private void BeginReceive()
        {
            // Each connection uses one StateObject for its whole life, and its buffer is reused
            // for every receive.
            Receive(new StateObject { workSocket = socket });
        }

        /// <summary>
        /// 用同一个StateObject（及其缓冲区）继续接收
        /// </summary>
        private void Receive(StateObject state)
        {
            try
            {
                // Each read is capped at StateObject.BufferSize, so a longer message arrives split
                // across several data events.
                socket.BeginReceive(state.buffer, 0, StateObject.BufferSize, SocketFlags.None, ReceiveCallback, state);
            }
            catch (Exception ex)
            {
                Close(ex.Message);
            }
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            var state = (StateObject)ar.AsyncState;
            int read;
            try
            {
                read = state.workSocket.EndReceive(ar);
            }
            catch (Exception ex)
            {
                Close(ex.Message);
                return;
            }
            // EndReceive returns 0 when the remote side has closed its end of the connection.
            if (read == 0)
            {
                Close("远端已关闭连接");
                return;
            }
            // The bytes are copied out because the shared buffer is overwritten by the next
            // receive started below.
            var data = new byte[read];
            Array.Copy(state.buffer, data, read);
            // The byte handlers run before the string handlers, and both run on the receive
            // completion thread.
            if (OnStreamDataAccept != null) OnStreamDataAccept(ID, data);
            if (OnStringDataAccept != null) OnStringDataAccept(ID, Encoding.UTF8.GetString(data));
            // The next receive is posted only after both handlers return, so a slow handler holds
            // back further data.
            Receive(state);
        }

        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                int sent = socket.EndSend(ar);
                // OnSended receives the number of bytes sent, as text, in place of data.
                if (OnSended != null) OnSended(ID, sent.ToString());
            }
            catch (Exception ex)
            {
                Close(ex.Message);
            }
        }
    }
}
