// Stand-in for the IM monitor service's registration (IMonitorRegSrv), which is not in the tree: keeps the
// registered main-exe users in memory.
using System.Collections.Generic;
using System.ServiceModel;
using Torradex.Platform.ImMonitor.Interface;
using Torradex.Platform.ImMonitor.Interface.Entity;

namespace Servers
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class MonitorRegSrv : StandIn, IMonitorRegSrv
    {
        /// <summary>The registered users by UserId.</summary>
        public readonly Dictionary<string, LoginUserVo> Users = new Dictionary<string, LoginUserVo>();

        public void Register(LoginUserVo vo)
        {
            Users[vo.UserId] = vo;
            Trace("Register({0}, {1}, {2})", vo.UserId, vo.UserName, vo.IpcAdress);
        }

        public void UnRegister(string userId)
        {
            Trace("UnRegister({0}) -> {1}", userId, Users.Remove(userId) ? "removed" : "unknown");
        }
    }
}
