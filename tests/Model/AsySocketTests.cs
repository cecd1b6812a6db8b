/*
 * Runs two AsySocket instances over loopback, a listening server and a connecting client, and
 * checks text and byte messages in both directions plus the close notifications. Event handlers
 * push into blocking queues that the test drains with a timeout, so order is checked by take order
 * and a missing event fails instead of hanging.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CYLETOR.Ants.App.Model;
using Xunit;

namespace CYLETOR.Ants.App.Tests.Model
{
    public class AsySocketTests
    {
        static int FreePort()
        {
            // Binds port 0 to learn a free port, then releases it for the server to listen on.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static T Take<T>(BlockingCollection<T> queue)
        {
            T item;
            Assert.True(queue.TryTake(out item, 5000));
            return item;
        }

        [Fact]
        public void TwoSocketsExchangeTextAndBytesAndReportClosing()
        {
            int port = FreePort();
            var accepted = new BlockingCollection<AsySocket>();
            var texts = new BlockingCollection<string>();
            var bytes = new BlockingCollection<byte[]>();
            var sent = new BlockingCollection<string>();
            var closed = new BlockingCollection<string>();

            var server = new AsySocket("server");
            // Handlers for an accepted connection are attached here, where the server hands over
            // the new AsySocket.
            server.OnAccept += s =>
            {
                s.OnStringDataAccept += (id, text) => texts.Add("server got " + text);
                s.OnStreamDataAccept += (id, data) => bytes.Add(data);
                s.OnClosed += (id, reason) => closed.Add("accepted " + id);
                accepted.Add(s);
            };
            server.Listen("127.0.0.1", port, 10);

            var client = new AsySocket("client");
            client.OnStringDataAccept += (id, text) => texts.Add(id + " got " + text);
            client.OnStreamDataAccept += (id, data) => bytes.Add(data);
            client.OnSended += (id, message) => sent.Add(id);
            client.OnClosed += (id, reason) => closed.Add(id);
            client.Connect("127.0.0.1", port);
            AsySocket peer = Take(accepted);

            // One text send raises both a text event and a byte event at the peer, and OnSended at
            // the client with its ID.
            client.Send("hello");
            Assert.Equal("server got hello", Take(texts));
            Assert.Equal(new byte[] { 104, 101, 108, 108, 111 }, Take(bytes));
            Assert.Equal("client", Take(sent));

            peer.Send(new byte[] { 1, 2, 250 });
            Assert.Equal(new byte[] { 1, 2, 250 }, Take(bytes));
            // The byte send also raises a text event at the client; it is taken and discarded so
            // the next take sees the welcome text.
            Take(texts);
            peer.Send("welcome");
            Assert.Equal("client got welcome", Take(texts));

            client.Close("done");
            // Both sides report closing in no fixed order, so the strings are sorted before
            // comparing.
            Assert.Equal(new[] { "accepted " + peer.ID, "client" }, new[] { Take(closed), Take(closed) }.OrderBy(id => id));
            server.Close("stop");
        }
    }
}
