// Stand-in hosting: opens each stand-in service on 127.0.0.1 with the binding its contract works with under Mono.
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Pal.BendGlassCal.CenterUserSrv;
using Torradex.Platform.ImMonitor.Interface;
using Torradex.Platform.Interface.App;
using Torradex.Platform.Interface.WcfExtensions;

namespace Servers
{
    public static class Hosts
    {
        /// <summary>
        /// Opens the named stand-in service on the port. All but the download server take the token header
        /// (WcfExtensions), so their callers must send it.
        /// </summary>
        public static ServiceHost Open(string service, int port, string folder = null)
        {
            string http = "http://127.0.0.1:" + port + "/";
            ServiceHost host;
            switch (service)
            {
                case "user": host = Host(new UserExSrv(), typeof(IUserExSrv), http + "UserExSrv"); break;
                case "monitor": host = Host(new MonitorRegSrv(), typeof(IMonitorRegSrv), http + "MonitorRegSrv"); break;
                case "mainexe": host = Host(new MainExeSrv(), typeof(IMainExeSrv), http + "MainExeSrv"); break;
                case "app":
                    host = Host(new AppSrv(), typeof(IAppSrv), http + "AppSrv");
                    Add(host, typeof(IAppClientOpSrv), http + "AppClientOpSrv");
                    break;
                case "login": host = Host(new LoginSrv(), typeof(ILoginSrv), "net.tcp://127.0.0.1:" + port + "/LoginSrv"); break;
                case "down":
                    host = new ServiceHost(new ClientDownSrv(folder));
                    host.AddServiceEndpoint(typeof(IClientDownSrv), Binding(http), http + "ClientDownSrv");
                    break;
                default: throw new ArgumentException("unknown service: " + service);
            }
            host.Open();
            return host;
        }

        /// <summary>
        /// The binding for an address: net.tcp without security, or basic HTTP, streamed with no practical
        /// size limit so that downloads fit. Exact host names keep the listener on 127.0.0.1 alone.
        /// </summary>
        public static Binding Binding(string address)
        {
            if (address.StartsWith("net.tcp:"))
                return new NetTcpBinding(SecurityMode.None) { HostNameComparisonMode = HostNameComparisonMode.Exact };
            return new BasicHttpBinding { TransferMode = TransferMode.Streamed, MaxReceivedMessageSize = int.MaxValue, HostNameComparisonMode = HostNameComparisonMode.Exact };
        }

        /// <summary>A port that is free on 127.0.0.1 now.</summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static ServiceHost Host(object service, Type contract, string address)
        {
            ServiceHost host = new ServiceHost(service);
            Add(host, contract, address);
            return host;
        }

        static void Add(ServiceHost host, Type contract, string address)
        {
            host.AddServiceEndpoint(contract, Binding(address), address).Behaviors.Add(new ContextPropagationBehaviorAttribute());
        }
    }
}
