// Stand-in for the site's time service: hosts the project's own contract ITimeService over
// net.tcp with security None. GetServerTime is this program's clock plus an offset that
// SetServerTime moves.
using System;
using System.ServiceModel;
using CYLETOR.Ants.App.Model.TimeServiceRef;

namespace Site
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TimeService : ITimeService
    {
        private TimeSpan offset = TimeSpan.Zero;

        public DateTime GetServerTime()
        {
            return DateTime.Now.Add(offset);
        }

        public bool SetServerTime(DateTime dateTime)
        {
            offset = dateTime - DateTime.Now;
            return true;
        }

        /// <summary>Opens a host for this service at the given net.tcp address.</summary>
        public ServiceHost Open(string address)
        {
            var host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(ITimeService), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            return host;
        }
    }
}
