// Stand-in server program: starts one of the stand-in WCF services on 127.0.0.1 until it is stopped.
using System;
using System.ServiceModel;
using System.Threading;

namespace Servers
{
    static class Program
    {
        /// <summary>Servers.exe user|monitor|mainexe|app|login|down port [folder]</summary>
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: Servers user|monitor|mainexe|app|login|down port [folder, for down]");
                return 1;
            }
            ServiceHost host = Hosts.Open(args[0], int.Parse(args[1]), args.Length > 2 ? args[2] : null);
            foreach (var endpoint in host.Description.Endpoints)
                Console.WriteLine("listening on " + endpoint.Address);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
