// Stand-in for the app server (IAppSrv and IAppClientOpSrv), which is not in the tree: hands out soft
// registrations and keeps what the clients report, in memory.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Torradex.Platform.Interface.App;

namespace Servers
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class AppSrv : StandIn, IAppSrv, IAppClientOpSrv
    {
        public class Registration
        {
            public EnterPriseInfo Enterprise;
            public string Ip, Port;
        }

        public class Login
        {
            public string SoftId, RecommandUserId;
        }

        public readonly List<SoftInfo> Softs = new List<SoftInfo>();
        public readonly List<Registration> Registrations = new List<Registration>();
        public readonly List<UserInfo> Users = new List<UserInfo>();
        public readonly List<Login> Logins = new List<Login>();

        /// <summary>Registers a new soft with a new id and password.</summary>
        public SoftInfo Register()
        {
            SoftInfo soft = new SoftInfo { SoftId = Guid.NewGuid().ToString("N"), Pwd = Guid.NewGuid().ToString("N").Substring(0, 8) };
            Softs.Add(soft);
            Trace("Register() -> soft {0}", soft.SoftId);
            return soft;
        }

        public void AfterRegister(EnterPriseInfo entInfo, string ip, string port)
        {
            Registrations.Add(new Registration { Enterprise = entInfo, Ip = ip, Port = port });
            Trace("AfterRegister({0} '{1}' at {2}, {3}:{4})", entInfo.Code, entInfo.Name, entInfo.Address, ip, port);
        }

        public void PushUser(UserInfo uinfo)
        {
            Users.Add(uinfo);
            Trace("PushUser({0} '{1}' of {2})", uinfo.Id, uinfo.Name, uinfo.EntId);
        }

        public void LoginOp(string softId, string recommandUserId)
        {
            Logins.Add(new Login { SoftId = softId, RecommandUserId = recommandUserId });
            Trace("LoginOp({0}, referrer {1})", softId, recommandUserId ?? "none");
        }
    }
}
