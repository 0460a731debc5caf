using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Pal.BendGlassCal.CenterUserSrv;
using Servers;
using Torradex.Platform.ImMonitor.Interface;
using Torradex.Platform.ImMonitor.Interface.Entity;
using Torradex.Platform.Interface.App;
using Torradex.Platform.Interface.WcfExtensions;
using Xunit;
using AppContext = Torradex.Platform.Interface.WcfExtensions.AppContext;

namespace Torradex.Tests.Wcf
{
    /// <summary>Each contract from a ChannelFactory client, with the token header, to its stand-in service on loopback.</summary>
    public class WcfContractTests
    {
        static ServiceHost Open(string service, out string baseAddress)
        {
            int port = Hosts.FreePort();
            // The login service calls back to the client and is reached over net.tcp; the others
            // over http. Hosts.Binding gets the address, so the scheme chosen here decides the
            // transport.
            baseAddress = (service == "login" ? "net.tcp" : "http") + "://127.0.0.1:" + port + "/";
            return Hosts.Open(service, port);
        }

        static T Client<T>(string address, bool withHeader = true)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(Hosts.Binding(address), address);
            // Without this behaviour no token header is sent; used to check the service demands
            // it.
            if (withHeader)
                factory.Endpoint.Behaviors.Add(new ContextPropagationBehaviorAttribute());
            return factory.CreateChannel();
        }

        [Fact]
        public void UserCentreRegistersAndFindsUsers()
        {
            string url;
            using (Open("user", out url))
            {
                IUserExSrv users = Client<IUserExSrv>(url + "UserExSrv");
                Assert.False(users.IsEmailExist("a@example.com"));
                string first = users.Register("alice", "pw", "a@example.com");
                string second = users.Register2("bob", "pw", "b@example.com", "soft", null);
                // Each registration returns its own id; the second is parsed as an int for lookup
                // below.
                Assert.NotEqual(first, second);
                Assert.True(users.IsEmailExist("a@example.com"));
                Assert.True(users.IsEmailExist("b@example.com"));
                Pal.BendGlassCal.CenterUserSrv.UserInfo bob = users.FindByUserId("auth", 0, int.Parse(second));
                Assert.Equal("bob", bob.Name);
                // An unknown id gives null rather than a fault.
                Assert.Null(users.FindByUserId("auth", 0, 99));
            }
        }

        [Fact]
        public void MonitorKeepsRegisteredUsersUntilUnregistered()
        {
            string url;
            using (ServiceHost host = Open("monitor", out url))
            {
                // The singleton instance lets the test read the service's state directly.
                MonitorRegSrv srv = (MonitorRegSrv)host.SingletonInstance;
                IMonitorRegSrv monitor = Client<IMonitorRegSrv>(url + "MonitorRegSrv");
                monitor.Register(new LoginUserVo { UserId = "u1", UserName = "alice", IpcAdress = "http://127.0.0.1:1/MainExeSrv" });
                // A user without IpcAdress is accepted too.
                monitor.Register(new LoginUserVo { UserId = "u2", UserName = "bob" });
                Assert.Equal("http://127.0.0.1:1/MainExeSrv", srv.Users["u1"].IpcAdress);
                monitor.UnRegister("u1");
                // Unregistering removes only that user.
                Assert.Equal(new[] { "u2" }, srv.Users.Keys);
            }
        }

        [Fact]
        public void MainExeReceivesPersonalAndGroupCommands()
        {
            string url;
            using (ServiceHost host = Open("mainexe", out url))
            {
                IMainExeSrv mainExe = Client<IMainExeSrv>(url + "MainExeSrv");
                mainExe.HandleMsgCmd(new MsgCmdVo { MsgCmd = MsgCmdEnums.PerMsg, FriendId = "u2" });
                mainExe.HandleMsgCmd(new MsgCmdVo { MsgCmd = MsgCmdEnums.GroupMsg, GroupId = "g1", GpName = "Team", GpUserIds = new[] { "u1", "u2" } });
                var commands = ((MainExeSrv)host.SingletonInstance).Commands;
                // Commands are kept in arrival order.
                Assert.Equal(MsgCmdEnums.PerMsg, commands[0].MsgCmd);
                Assert.Equal("u2", commands[0].FriendId);
                Assert.Equal(MsgCmdEnums.GroupMsg, commands[1].MsgCmd);
                Assert.Equal("g1", commands[1].GroupId);
                Assert.Equal("Team", commands[1].GpName);
                Assert.Equal(new[] { "u1", "u2" }, commands[1].GpUserIds);
            }
        }

        [Fact]
        public void AppServerRegistersAndReceivesEnterpriseAndUsers()
        {
            string url;
            using (ServiceHost host = Open("app", out url))
            {
                AppSrv srv = (AppSrv)host.SingletonInstance;
                IAppSrv app = Client<IAppSrv>(url + "AppSrv");
                SoftInfo soft = app.Register();
                Assert.Equal(srv.Softs[0].SoftId, soft.SoftId);
                Assert.False(string.IsNullOrEmpty(soft.Pwd));
                app.AfterRegister(new EnterPriseInfo { Id = 1, Code = "E1", Name = "Ex", Sname = "X", Address = "1 Main St", Representor = "R", Logo = new byte[] { 1, 2 } }, "10.0.0.1", "8080");
                app.PushUser(new Torradex.Platform.Interface.App.UserInfo { EntId = 1, Id = 2, Name = "bob", OrgId = "o1", Simplespell = "b" });
                AppSrv.Registration registration = srv.Registrations[0];
                Assert.Equal("1 Main St", registration.Enterprise.Address);
                // The byte[] logo arrives unchanged.
                Assert.Equal(new byte[] { 1, 2 }, registration.Enterprise.Logo);
                // IP and port are sent as separate arguments.
                Assert.Equal("10.0.0.1:8080", registration.Ip + ":" + registration.Port);
                Torradex.Platform.Interface.App.UserInfo user = srv.Users[0];
                Assert.Equal("1 2 bob o1 b", string.Join(" ", user.EntId, user.Id, user.Name, user.OrgId, user.Simplespell));
            }
        }

        [Fact]
        public void LoginReportArrivesWithOrWithoutReferrer()
        {
            string url;
            using (ServiceHost host = Open("app", out url))
            {
                IAppClientOpSrv op = Client<IAppClientOpSrv>(url + "AppClientOpSrv");
                op.LoginOp("soft", "u7");
                op.LoginOp("soft", null);
                var logins = ((AppSrv)host.SingletonInstance).Logins;
                Assert.Equal("soft u7", logins[0].SoftId + " " + logins[0].RecommandUserId);
                // A null referrer arrives as null.
                Assert.Null(logins[1].RecommandUserId);
            }
        }

        [Fact]
        public void LoginCallbackDeliversTheTokenOverNetTcp()
        {
            string url;
            using (ServiceHost host = Open("login", out url))
            {
                LoginCallBack callBack = new LoginCallBack();
                // Client<T> makes a plain ChannelFactory, so the callback factory adds the token
                // behaviour itself.
                var factory = new DuplexChannelFactory<ILoginSrv>(callBack, Hosts.Binding(url), url + "LoginSrv");
                factory.Endpoint.Behaviors.Add(new ContextPropagationBehaviorAttribute());
                factory.CreateChannel().Login("u1");
                // The token comes back on the callback, not as the return value; wait up to 5 s
                // for it.
                Assert.True(callBack.Received.WaitOne(5000));
                Assert.Equal(((LoginSrv)host.SingletonInstance).Tokens["u1"], callBack.TokenId);
                // Closed while the host is still open.
                factory.Close();
            }
        }

        [Fact]
        public void TokenHeaderCarriesTheTokenOfTheAddressAndIsRequired()
        {
            string url;
            using (ServiceHost host = Open("monitor", out url))
            {
                MonitorRegSrv srv = (MonitorRegSrv)host.SingletonInstance;
                // Tokens are stored per address; setting a new one replaces the old for later
                // calls to that address.
                AppContext.SetTokenId(url, "TOKEN-1");
                Client<IMonitorRegSrv>(url + "MonitorRegSrv").UnRegister("u1");
                Assert.Equal("TOKEN-1", srv.LastTokenId);
                AppContext.SetTokenId(url, "TOKEN-2");
                Client<IMonitorRegSrv>(url + "MonitorRegSrv").UnRegister("u1");
                Assert.Equal("TOKEN-2", srv.LastTokenId);

                // A call without the header is refused with a fault.
                Assert.ThrowsAny<FaultException>(() => Client<IMonitorRegSrv>(url + "MonitorRegSrv", false).UnRegister("u1"));
            }
        }

        [Fact]
        public void ReceivedTokenLastsOnlyForTheCall()
        {
            // No host is needed: the initializer is fed a message directly.
            Message message = Message.CreateMessage(MessageVersion.Soap11, "action");
            message.Headers.Add(MessageHeader.CreateHeader(AppContext.ContextHeaderLocalName, AppContext.ContextHeaderNamespace, "T"));
            ContextReceivalCallContextInitializer initializer = new ContextReceivalCallContextInitializer();
            // Only the message is used here, so instance and channel can be null.
            initializer.BeforeInvoke(null, null, message);
            Assert.Equal("T", AppContext.TokenId);
            initializer.AfterInvoke(null);
            // After the call the token is cleared, so it does not carry over to the next call on
            // the thread.
            Assert.Null(AppContext.TokenId);
        }
    }
}
