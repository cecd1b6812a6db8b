/*
 * Covers the time synchronizer, the debug text writer, and the client and service channel
 * registries against a real TimeService hosted on a fixed net.tcp address. Client channels are
 * looked up by name, service channels by client key, channel name and context key, and both
 * registries are static, so tests remove what they added and restore static settings in finally.
 * The synchronizer is a shared singleton that keeps the last offset it read from the service and
 * is disposed at the end of each test that uses it.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using CYLETOR.Ants.App.Helper;
using CYLETOR.Ants.App.Model;
using CYLETOR.Ants.App.Model.TimeServiceRef;
using Site;
using Xunit;

namespace CYLETOR.Ants.App.Tests.Model
{
    /// <summary>Tests that share the time service port and the DateTimeSynchronizer singleton.</summary>
    [CollectionDefinition("Time service", DisableParallelization = true)]
    public class TimeServiceCollection { }

    [Collection("Time service")]
    public class ChannelTests
    {
        /// <summary>
        /// Each test opens its own host on this address and closes it before the next one binds.
        /// </summary>
        const string Address = "net.tcp://127.0.0.1:8733/TimeService";

        static void AssertHoursAhead(double hours, DateTime time)
        {
            // Allows a minute either side: for 2 hours the difference must lie between 119 and 121
            // minutes.
            Assert.InRange((time - DateTime.Now).TotalMinutes, hours * 60 - 1, hours * 60 + 1);
        }

        [Fact]
        public void SynchronizerKeepsTheServiceOffsetAndReusesItWhenTheServiceIsGone()
        {
            ServiceHost host = new TimeService().Open(Address);
            try
            {
                // The parameterless client takes its endpoint from configuration and sets the
                // service's clock one hour ahead.
                var client = new TimeServiceClient();
                Assert.True(client.SetServerTime(DateTime.Now.AddHours(1)));
                client.Close();

                AssertHoursAhead(1, DateTimeSynchronizer.Current.GetStandarTime());
                Assert.False(DateTimeSynchronizer.Current.TimeServiceError);
                AssertHoursAhead(1, DateTimeSynchronizer.Current.GetSyntheticTime());

                // With the host closed the synchronizer can no longer reach the service, so it
                // flags the error yet keeps returning times with the last known one-hour offset.
                host.Close();
                AssertHoursAhead(1, DateTimeSynchronizer.Current.GetStandarTime());
                Assert.True(DateTimeSynchronizer.Current.TimeServiceError);
                AssertHoursAhead(1, DateTimeSynchronizer.Current.GetSyntheticTime());
            }
            finally
            {
                // Abort also covers an assertion failing before the host was closed.
                host.Abort();
                DateTimeSynchronizer.Current.Dispose();
            }
        }

        [Fact]
        public void OutPutTextWriterRaisesDebugMessagesWithSyntheticTime()
        {
            var service = new TimeService();
            ServiceHost host = service.Open(Address);
            try
            {
                // Set on the service instance directly, then read once through the synchronizer so
                // the offset is known before the message is written.
                service.SetServerTime(DateTime.Now.AddHours(2));
                DateTimeSynchronizer.Current.GetStandarTime();

                string token = Guid.NewGuid().ToString("N");
                TextWriterAgrs raised = null;
                var writer = new OutPutTextWriter();
                // Other output may pass through the writer, so only the event carrying this run's
                // token is kept.
                writer.OutPutTextWriterHandler += (sender, e) => { if (e.Message.Contains(token)) raised = e; };
                DebugHelper.Init(writer);
                DebugHelper.Write("zone armed {0}", token);

                Assert.NotNull(raised);
                Assert.EndsWith("zone armed " + token, raised.Message);
                Assert.Equal(DebugType.DebugTrack, raised.Type);
                // HappenTime follows the synthetic two-hour-ahead clock, not the local one.
                AssertHoursAhead(2, raised.HappenTime);
            }
            finally
            {
                host.Close();
                DateTimeSynchronizer.Current.Dispose();
            }
        }

        [Fact]
        public void ClientChannelInvokesTracksStatusAndReconnects()
        {
            var service = new TimeService();
            ServiceHost host = service.Open(Address);
            // detectingIntervalTime is static, so it is saved here and restored in finally; 300 ms
            // makes the last AddClientChannel argument run often enough to be counted.
            int oldInterval = ClientChannel.detectingIntervalTime;
            try
            {
                service.SetServerTime(DateTime.Now.AddHours(3));
                var reconnecting = new ManualResetEvent(false);
                var events = new ClientChannelEvents { eventReconnectingHandler = (sender, args) => reconnecting.Set() };
                int activations = 0;
                ClientChannel.detectingIntervalTime = 300;

                // The last argument counts how often the channel calls it and returns an empty
                // array.
                Channel channel = ClientChannel.AddClientChannel("time", new TimeServiceClient(), "time-context", events,
                    "GetServerTime", () => { Interlocked.Increment(ref activations); return new object[0]; });
                Proxy proxy = ClientChannel.Get("time");
                // The returned channel is the same object Get finds by name, and it starts
                // Offline.
                Assert.Same(channel, proxy);
                Assert.Equal(ChannelStatus.Offline, proxy.Status);
                int statusEvents = 0;
                proxy.eventProxyStatusChangeHandler += (sender, args) => statusEvents++;

                ClientChannel.Connecting("time");
                Assert.Equal(ChannelStatus.Connecting, proxy.Status);
                ClientChannel.Connected("time");
                // A repeated Connected raises no event, so only two status events occur:
                // Connecting and Connected.
                ClientChannel.Connected("time");
                Assert.True(proxy.IsConnected);
                Assert.Equal(2, statusEvents);

                // Invoke calls the named method on the registered client; an unknown channel name
                // gives null.
                object serverTime = ClientChannel.Invoke("time", null,
                    new ProxyEventArgs { InterfaceMethodName = "GetServerTime", InterfaceParameters = new object[0] });
                AssertHoursAhead(3, (DateTime)serverTime);
                Assert.Null(ClientChannel.Invoke("unknown", null, new ProxyEventArgs { InterfaceMethodName = "GetServerTime" }));

                // At a 300 ms interval, 1.5 s leaves room for several calls; the test asks for at
                // least two.
                Thread.Sleep(1500);
                Assert.True(activations >= 2);

                // Marking the channel dirty sets it Offline with a third status event, and the
                // reconnecting handler is expected to fire within 15 s.
                ClientChannel.Dirty("time", true);
                Assert.Equal(ChannelStatus.Offline, proxy.Status);
                Assert.Equal(3, statusEvents);
                Assert.True(reconnecting.WaitOne(15000));

                var second = new TimeServiceClient();
                // Remove closes the client registered last under the name and drops the name.
                ClientChannel.AddClientChannel("time", second, "time-context", events, "GetServerTime", null);
                ClientChannel.Remove("time");
                Assert.False(ClientChannel.Contains("time"));
                Assert.Equal(CommunicationState.Closed, second.State);
            }
            finally
            {
                ClientChannel.detectingIntervalTime = oldInterval;
                host.Close();
            }
        }

        public class Receiver
        {
            /// <summary>
            /// Calls is locked because asynchronous callbacks may add to it from another thread;
            /// Called signals each call.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public readonly AutoResetEvent Called = new AutoResetEvent(false);

            public void Notify(string text, int number)
            {
                lock (Calls) Calls.Add(text + " " + number);
                Called.Set();
            }
        }

        /// <summary>
        /// Only passes the callback instance through to Channel's constructor.
        /// </summary>
        class LocalChannel : Channel
        {
            public LocalChannel(object callbackInstance) : base(callbackInstance) { }
        }

        [Fact]
        public void ChannelWithoutActivatorInvokesAndReportsItsClosing()
        {
            var receiver = new Receiver();
            var channel = new LocalChannel(receiver);
            ChannelInvokeEventArgs args = Call("direct", 5);
            args.ThrowException = true;
            // EventHandler runs Notify on the receiver using the method name and parameters
            // carried in the args.
            channel.EventHandler(null, args);
            Assert.Contains("direct 5", receiver.Calls);

            bool failed = false;
            channel.RemoteFailure += (sender, e) => failed = true;
            // A closed channel raises RemoteFailure.
            channel.Channel_Closed(null, EventArgs.Empty);
            Assert.True(failed);
        }

        static ICommunicationObject NewContext()
        {
            // An unopened factory with no security, used only as the context object passed to
            // ServiceChannel.Add.
            return new ChannelFactory<ITimeService>(new NetTcpBinding(SecurityMode.None), new EndpointAddress(Address));
        }

        static ChannelInvokeEventArgs Call(string text, int number)
        {
            return new ChannelInvokeEventArgs { InterfaceMethodName = "Notify", InterfaceParameters = new object[] { text, number } };
        }

        [Fact]
        public void ServiceChannelReplacesAChannelAddedAgain()
        {
            var receiver = new Receiver();
            try
            {
                // Adding the same client, name and context twice keeps one entry, and another
                // channel name under that client has its own context key.
                ServiceChannel.Add("PC-03", "alarm", NewContext(), "session-1", receiver, null, null);
                ServiceChannel.Add("PC-03", "alarm", NewContext(), "session-1", receiver, null, null);
                ServiceChannel.Add("PC-03", "device", NewContext(), "session-2", receiver, null, null);
                Assert.True(ServiceChannel.Contains("PC-03", "alarm", "session-1"));
                Assert.False(ServiceChannel.Contains("PC-03", "alarm", "session-2"));

                ServiceChannel.Add("PC-04", "alarm", NewContext(), "session-3", receiver, null, null);
                // A new context key for an existing client and name replaces the old one, and
                // callbacks reach the receiver through the replacement.
                ServiceChannel.Add("PC-04", "alarm", NewContext(), "session-4", receiver, null, null);
                Assert.True(ServiceChannel.Contains("PC-04", "alarm", "session-4"));
                ServiceChannel.CallbackSync("PC-04", "alarm", null, Call("again", 6));
                Assert.Contains("again 6", receiver.Calls);
            }
            finally
            {
                // The registry is static, so both clients are removed whatever the outcome.
                ServiceChannel.Remove("PC-03");
                ServiceChannel.Remove("PC-04");
            }
        }

        [Fact]
        public void ServiceChannelRegistersCallsBackAndDropsClients()
        {
            var receiver = new Receiver();
            ServiceChannel.Add("PC-01", "alarm", NewContext(), "session-1", receiver, null, null);
            ServiceChannel.Add("PC-01", "device", NewContext(), "session-1", receiver, null, null);
            try
            {
                // Client keys match case-insensitively, and Exists reports the key in lower case.
                Assert.True(ServiceChannel.Contains("pc-01"));
                Assert.True(ServiceChannel.Contains("PC-01", "alarm"));
                Assert.True(ServiceChannel.Contains("PC-01", "alarm", "session-1"));
                Assert.False(ServiceChannel.Contains("PC-01", "alarm", "session-2"));
                string clientKey;
                Assert.True(ServiceChannel.Exists("device", "session-1", out clientKey));
                Assert.Equal("pc-01", clientKey);
                Assert.False(ServiceChannel.Exists("device", "session-2", out clientKey));
                // GetCount counts clients holding the named channel, and Count counts clients, not
                // channels.
                Assert.Equal(1, ServiceChannel.GetCount("alarm"));
                Assert.Equal(1, ServiceChannel.Count);
                Channel found;
                // Lookup by context key gives the same client entry as lookup by client key and
                // also hands back the matching channel.
                Assert.Same(ServiceChannel.Get("PC-01"), ServiceChannel.Get("session-1", out found));
                Assert.Equal("session-1", found.ContextKey);

                // CallbackSync finishes the call before returning, so Called is already set;
                // Callback may complete later, so the test waits up to 5 s.
                ServiceChannel.CallbackSync("PC-01", "alarm", null, Call("sync", 1));
                Assert.Contains("sync 1", receiver.Calls);
                Assert.True(receiver.Called.WaitOne(0));
                ServiceChannel.Callback("PC-01", "device", null, Call("async", 2));
                Assert.True(receiver.Called.WaitOne(5000));
                lock (receiver.Calls) Assert.Contains("async 2", receiver.Calls);

                // Calls to an unknown client or channel name are dropped without error, and
                // removing or closing an unknown client returns 0; the count of 2 shows none of
                // them reached the receiver.
                ServiceChannel.Callback("nobody", "alarm", null, Call("lost", 3));
                ServiceChannel.CallbackSync("PC-01", "unknown", null, Call("lost", 4));
                Assert.Equal(0, ServiceChannel.Remove("nobody", "alarm"));
                Assert.Equal(0, ServiceChannel.Close("nobody"));
                Assert.Equal(2, receiver.Calls.Count);

                // Removing one of two channels leaves the client registered, and removing the last
                // one drops it.
                Assert.Equal(1, ServiceChannel.Remove("PC-01", "alarm"));
                Assert.True(ServiceChannel.Contains("PC-01"));
                Assert.Equal(1, ServiceChannel.Remove("PC-01", "device"));
                Assert.False(ServiceChannel.Contains("PC-01"));

                ServiceChannel.Add("PC-02", "alarm", NewContext(), "session-3", receiver, null, null);
                ServiceChannel.Add("PC-02", "device", NewContext(), "session-3", receiver, null, null);
                // Close returns the number of channels it closed and removes the client.
                Assert.Equal(2, ServiceChannel.Close("PC-02"));
                Assert.False(ServiceChannel.Contains("PC-02"));
                Assert.Equal(0, ServiceChannel.Count);
            }
            finally
            {
                ServiceChannel.Remove("PC-01");
                ServiceChannel.Remove("PC-02");
            }
        }
    }
}
