// The host's part, and no more: creates the MELMEDEX solver proxy and drives it from the command line.
using System;
using Melmedex.SolverManager.Proxies.MELMEDEX;
using Melmedex.SolverManager.ServerLib;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Example
{
    public static class Program
    {
        private const string Usage =
            "usage: info\n";

        public static int Main(string[] args)
        {
            try
            {
                if (args.Length == 0)
                {
                    Console.Error.Write(Usage);
                    return 2;
                }
                var proxy = new MELMEDEXProxy();
                switch (args[0])
                {
                    case "info":
                        Info(proxy);
                        return 0;
                    default:
                        Console.Error.Write(Usage);
                        return 2;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e.Message);
                return 1;
            }
        }

        private static void Info(SolverProxy proxy)
        {
            Console.WriteLine("Name: " + proxy.Name);
            SolverCapabilities caps = proxy.Capabilities;
            Console.WriteLine("Dimension: " + caps.Dimension);
            Console.WriteLine("Domain: " + caps.Domain);
            Console.WriteLine("InData: " + caps.InData);
            Console.WriteLine("OutData: " + caps.OutData);
            Console.WriteLine("Physics: " + caps.Physics);
            Console.WriteLine("Settings: " + proxy.Settings.GetType().Name);
            Console.WriteLine("Options: " + proxy.Options.GetType().Name);
        }
    }
}
