/*
 * Keeps a process-wide registry of opened network IO connections keyed by IP address, so a
 * connection can be looked up and reused. Add keeps the first entry for an address, and RemoveAll
 * disconnects every registered connection before emptying the registry.
 */
using System.Collections.Generic;
using CYLETOR.Ants.App.Helper;
using System.Net;

namespace CYLETOR.Ants.App.Model.NetIO
{
    internal class IOCounter
    {
        private static Dictionary<IPAddress, INetIO> openedIOs;
        static IOCounter()
        {
            openedIOs = new Dictionary<IPAddress, INetIO>();
        }
        public static bool Contain(IPAddress ip)
        {
            return openedIOs.ContainsKey(ip);
        }
        public static INetIO GetIO( IPAddress ip )
        {
            if (Contain(ip))
            {
                return openedIOs[ip];
            }
            return null;
        }
        public static void Add( IPAddress ip, INetIO io )
        {
            if (!Contain(ip))
            {
                openedIOs.Add(ip, io);
            }
        }
        /// <summary>
        /// Removing an entry does not disconnect it; only RemoveAll calls Disconnect.
        /// </summary>
        public static void Remove(IPAddress ip)
        {
            if (Contain(ip))
            {
                openedIOs.Remove(ip);
            }
        }
        public static void RemoveAll()
        {
            foreach (INetIO io in openedIOs.Values)
            {
                io.Disconnect();
            }
            openedIOs.Clear();
        }
    }
}
