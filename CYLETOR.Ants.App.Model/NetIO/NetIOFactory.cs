/*
 * Hands out one INetIO per IP address. Under a shared lock, it first returns any device already
 * registered in IOCounter for that address; otherwise it builds one for the named type and
 * registers it. CloseNetIO clears the registry under the same lock.
 */
using System;
using System.Net;

using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Model.NetIO
{
    public class NetIOFactory
    {
        static Object syn = new Object();

        /// <summary>
        /// 通过接口创建合适的INetIO对象
        /// </summary>
        public static INetIO GetNetIO(string type, IPAddress ipAddr)
        {
            INetIO nio;
            lock (syn)
            {
                nio = IOCounter.GetIO(ipAddr);
                if (nio != null)
                {
                    return nio;
                }
                // The type only matters when the address has no registered device; an unknown type
                // throws before anything is registered.
                switch (type)
                {
                    case "ioLogic":
                        nio = new MOXA_ioLogic(ipAddr);
                        break;
                    case "ICPCON":
                        nio = new ICPCON_ET7000(ipAddr);
                        break;
                    default:
                        throw new ArgumentException("IO 设备类型没有指定，目前支持ioLogic和ICPCON两种设备", "type");
                }
                IOCounter.Add(ipAddr, nio);
                return nio;
            }

        }

        public static void CloseNetIO()
        {
            lock (syn)
            {
                IOCounter.RemoveAll();
            }
        }
    }
}
