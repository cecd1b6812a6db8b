/*
 * Drives the two I/O module drivers that NetIOFactory hands out, ICPCON and ioLogic, against
 * IOModule, a fake device on a loopback address, and against a raw TCP listener. The factory
 * returns the same instance for a type and address until CloseNetIO, which disconnects it. Tests
 * that get a module call CloseNetIO in finally, so the next test starts with no cached modules.
 * Open and Close return the ports that failed, and CheckPort marks unreachable ports as Error.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CYLETOR.Ants.App.Model.NetIO;
using Site;
using Xunit;

namespace CYLETOR.Ants.App.Tests.Model
{
    /// <summary>Tests that share the static module cache of NetIOFactory and the audio library.</summary>
    [CollectionDefinition("Site devices", DisableParallelization = true)]
    public class SiteDevices { }

    [Collection("Site devices")]
    public class NetIOTests
    {
        [Theory]
        [InlineData("ICPCON", "127.0.0.31")]
        [InlineData("ioLogic", "127.0.0.32")]
        public void ModuleSwitchesAndReadsBackPorts(string type, string address)
        {
            // Each test uses its own loopback address, so the listeners of different fake modules
            // don't clash.
            var module = new IOModule(IPAddress.Parse(address));
            module.Start();
            try
            {
                INetIO io = NetIOFactory.GetNetIO(type, IPAddress.Parse(address));
                Assert.Same(io, NetIOFactory.GetNetIO(type, IPAddress.Parse(address)));
                Assert.True(io.Connect());
                // An empty result means every requested port switched.
                Assert.Empty(io.Open(2, 5));
                Port[] ports = io.CheckPort(new Port(2), new Port(5), new Port(0));
                // Port 0 was never opened, so it reads Off.
                Assert.Equal(new[] { PortStatus.On, PortStatus.On, PortStatus.Off }, Array.ConvertAll(ports, p => p.Staus));

                Assert.Empty(io.Close(new Port(2)));
                ports = io.CheckPort(2, 5);
                Assert.Equal(new[] { PortStatus.Off, PortStatus.On }, Array.ConvertAll(ports, p => p.Staus));
                // The module's coils mirror the switching: after port 2 is closed, only coil 5
                // stays on.
                Assert.Equal(new[] { false, false, false, false, false, true, false, false }, module.Coils);

                // Both drivers refuse ports named by strings.
                Assert.Throws<NotSupportedException>(() => io.Open("2"));
                Assert.Throws<NotSupportedException>(() => io.CheckPort("2"));

                NetIOFactory.CloseNetIO();
                Assert.False(io.IsConnected);
                // After CloseNetIO the factory builds a new instance instead of returning the
                // closed one.
                Assert.NotSame(io, NetIOFactory.GetNetIO(type, IPAddress.Parse(address)));
            }
            finally
            {
                NetIOFactory.CloseNetIO();
                module.Stop();
            }
        }

        [Theory]
        [InlineData("ICPCON")]
        [InlineData("ioLogic")]
        public void UnreachableModuleGivesFailedPortsAndErrors(string type)
        {
            try
            {
                // Nothing listens at this address, so Connect fails and every requested port comes
                // back as failed.
                INetIO io = NetIOFactory.GetNetIO(type, IPAddress.Parse("127.0.0.39"));
                Assert.False(io.Connect());
                Assert.Equal(new[] { 1, 4 }, io.Open(1, 4));
                Port[] failed = io.Close(new Port(1));
                Assert.Single(failed);
                Port[] ports = io.CheckPort(1, 4);
                Assert.All(ports, p => Assert.Equal(PortStatus.Error, p.Staus));
            }
            finally
            {
                NetIOFactory.CloseNetIO();
            }
        }

        [Fact]
        public void ReplyAfterTheWaitIsNotTakenForTheNextCommand()
        {
            // A raw listener on the Modbus port stands in for a slow module.
            var listener = new TcpListener(IPAddress.Parse("127.0.0.33"), IOModule.ModbusPort);
            listener.Start();
            new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    var request = new byte[12];
                    // The first reply is held 5.5 s, longer than Open waits, as port 2 in its
                    // failed result shows; later replies come after 300 ms.
                    int delay = 5500;
                    while (stream.Read(request, 0, request.Length) == request.Length)
                    {
                        Thread.Sleep(delay);
                        delay = 300;
                        // Under Modbus TCP, function code 5 at byte 7 is a single coil write, and
                        // the server answers it by echoing the request. Any other request gets a
                        // read reply whose last byte, 0x04, has bit 2 set, so port 2 reads On.
                        byte[] reply = request[7] == 5 ? request
                            : new byte[] { request[0], request[1], 0, 0, 0, 4, request[6], 1, 1, 0x04 };
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            }) { IsBackground = true }.Start();
            try
            {
                INetIO io = NetIOFactory.GetNetIO("ICPCON", IPAddress.Parse("127.0.0.33"));
                Assert.Equal(new[] { 2 }, io.Open(2));
                // The late echo of the write reaches the client before the read reply, and
                // CheckPort must not take that echo as its answer.
                Thread.Sleep(1000);
                Assert.Equal(PortStatus.On, io.CheckPort(2)[0].Staus);
            }
            finally
            {
                NetIOFactory.CloseNetIO();
                listener.Stop();
            }
        }

        [Fact]
        public void UnknownModuleTypeIsRefused()
        {
            // A type name other than the two drivers is refused.
            Assert.Throws<ArgumentException>(() => NetIOFactory.GetNetIO("other", IPAddress.Parse("127.0.0.38")));
        }
    }
}
