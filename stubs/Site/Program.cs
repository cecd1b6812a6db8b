// The site stand-in program: serves the given loopback addresses (default 127.0.0.1) as Modbus/TCP
// I/O modules at port 502, and the time service at the address that App.config names, until stopped.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Threading;

namespace Site
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var modules = new List<IOModule>();
            foreach (string address in args.Length > 0 ? args : new[] { "127.0.0.1" })
            {
                var module = new IOModule(IPAddress.Parse(address));
                module.Start();
                modules.Add(module);
                Console.WriteLine("I/O module (Modbus/TCP, {0} coils) at {1}:{2}", IOModule.CoilCount, address, IOModule.ModbusPort);
            }
            string timeServiceAddress = ConfigurationManager.AppSettings["TimeServiceAddress"];
            var host = new TimeService().Open(timeServiceAddress);
            Console.WriteLine("Time service at {0}", timeServiceAddress);
            Console.WriteLine("Running; stop with Ctrl+C.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
