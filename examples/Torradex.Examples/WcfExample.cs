using System;
using System.ServiceModel;
using Pal.BendGlassCal.CenterUserSrv;
using Servers;
using Torradex.Platform.ImMonitor.Interface;
using Torradex.Platform.ImMonitor.Interface.Entity;
using Torradex.Platform.Interface.App;
using Torradex.Platform.Interface.WcfExtensions;
using AppContext = Torradex.Platform.Interface.WcfExtensions.AppContext;

namespace Torradex.Examples
{
    static partial class Program
    {
        /// <summary>
        /// Starts the stand-in services on free loopback ports, logs on to get a token, and calls each contract once
        /// with the token header.
        /// </summary>
        static partial void Wcf(string[] args)
        {
            // Order counts: later calls read bases by index (0 login, 1 user, 2 monitor, 3 main
            // exe, 4 app).
            string[] services = { "login", "user", "monitor", "mainexe", "app" };
            string[] bases = new string[services.Length];
            for (int i = 0; i < services.Length; i++)
            {
                int port = Hosts.FreePort();
                Hosts.Open(services[i], port);
                // Only the login service, reached through a duplex factory with a callback, gets
                // net.tcp; the others are plain http.
                bases[i] = (i == 0 ? "net.tcp" : "http") + "://127.0.0.1:" + port + "/";
            }

            LoginCallBack callBack = new LoginCallBack();
            DuplexChannelFactory<ILoginSrv> loginFactory = new DuplexChannelFactory<ILoginSrv>(callBack, Hosts.Binding(bases[0]), bases[0] + "LoginSrv");
            loginFactory.Endpoint.Behaviors.Add(new ContextPropagationBehaviorAttribute());
            loginFactory.CreateChannel().Login("u1");
            // The token comes back through the callback, not from Login, so wait for it, at most
            // five seconds, before reading TokenId.
            callBack.Received.WaitOne(5000);
            Console.WriteLine("AfterLogin token:      " + callBack.TokenId);
            // Skips index 0 because login needs no token. Every other base address gets the token,
            // so the context behavior can add it to calls there.
            for (int i = 1; i < bases.Length; i++)
                AppContext.SetTokenId(bases[i], callBack.TokenId);

            IUserExSrv users = Client<IUserExSrv>(bases[1] + "UserExSrv");
            Console.WriteLine("Register:              " + users.Register("alice", "pw", "alice@example.com"));
            Console.WriteLine("Register2:             " + users.Register2("bob", "pw", "bob@example.com", "soft-1", "1"));
            Console.WriteLine("IsEmailExist:          {0} / {1}", users.IsEmailExist("bob@example.com"), users.IsEmailExist("eve@example.com"));
            Pal.BendGlassCal.CenterUserSrv.UserInfo found = users.FindByUserId("auth", 0, 2);
            Console.WriteLine("FindByUserId(2):       {0} '{1}'; FindByUserId(9): {2}", found.Id, found.Name, users.FindByUserId("auth", 0, 9) == null ? "none" : "?");

            IMonitorRegSrv monitor = Client<IMonitorRegSrv>(bases[2] + "MonitorRegSrv");
            // IpcAdress points the monitor at the main exe service started above.
            monitor.Register(new LoginUserVo { UserId = "u1", UserName = "alice", IpcAdress = bases[3] + "MainExeSrv" });
            monitor.UnRegister("u1");
            Console.WriteLine("Monitor:               registered and unregistered u1");

            IMainExeSrv mainExe = Client<IMainExeSrv>(bases[3] + "MainExeSrv");
            mainExe.HandleMsgCmd(new MsgCmdVo { MsgCmd = MsgCmdEnums.PerMsg, FriendId = "u2" });
            mainExe.HandleMsgCmd(new MsgCmdVo { MsgCmd = MsgCmdEnums.GroupMsg, GroupId = "g1", GpName = "Team", GpUserIds = new[] { "u1", "u2" } });
            Console.WriteLine("Main exe:              sent a personal and a group chat command");

            IAppSrv app = Client<IAppSrv>(bases[4] + "AppSrv");
            SoftInfo soft = app.Register();
            Console.WriteLine("App Register:          soft {0}, password {1}", soft.SoftId, soft.Pwd);
            app.AfterRegister(new EnterPriseInfo { Id = 1, Code = "E1", Name = "Example Ltd", Address = "1 Main St" }, "127.0.0.1", "8080");
            app.PushUser(new Torradex.Platform.Interface.App.UserInfo { EntId = 1, Id = 2, Name = "bob", OrgId = "o1", Simplespell = "b" });
            Client<IAppClientOpSrv>(bases[4] + "AppClientOpSrv").LoginOp(soft.SoftId, null);
            Console.WriteLine("App:                   reported the enterprise, a user and a log-in");
        }

        /// <summary>
        /// Each call builds its own factory with the context behavior, so its calls carry the token
        /// set for that base address.
        /// </summary>
        static T Client<T>(string address)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(Hosts.Binding(address), address);
            factory.Endpoint.Behaviors.Add(new ContextPropagationBehaviorAttribute());
            return factory.CreateChannel();
        }
    }
}
