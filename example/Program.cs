// Reads the site's server time and switches port 2 of the ICPCON module at 127.0.0.11 on.
using System;
using System.Net;
using CYLETOR.Ants.App.Model;
using CYLETOR.Ants.App.Model.NetIO;

namespace Example
{
    public static class Program
    {
        public static int Main()
        {
            DateTime serverTime = DateTimeSynchronizer.Current.GetStandarTime();
            Console.WriteLine("Server time: {0:yyyy-MM-dd HH:mm:ss}{1}", serverTime,
                DateTimeSynchronizer.Current.TimeServiceError ? " (time service unreachable, local time)" : "");

            INetIO io = NetIOFactory.GetNetIO("ICPCON", IPAddress.Parse("127.0.0.11"));
            // The result is treated as the list of ports that did not switch, and a non-empty
            // array is reported as a switching failure.
            int[] failed = io.Open(2);
            // The port state is read back from the module rather than assumed from Open, and the
            // first entry of CheckPort's result is taken as port 2.
            Port port = io.CheckPort(2)[0];
            Console.WriteLine("ICPCON 127.0.0.11 port 2: {0}{1}", port.Staus, failed.Length > 0 ? " (switching failed)" : "");
            NetIOFactory.CloseNetIO();
            DateTimeSynchronizer.Current.Dispose();
            // Exit code 0 requires both port 2 reading On and a reachable time service.
            // TimeServiceError is read again here, after Dispose.
            return port.Staus == PortStatus.On && !DateTimeSynchronizer.Current.TimeServiceError ? 0 : 1;
        }
    }
}
