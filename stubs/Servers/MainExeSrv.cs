// Stand-in for the IM main program's command service (IMainExeSrv), which is not in the tree: keeps the
// commands the monitor sends, in order.
using System.Collections.Generic;
using System.ServiceModel;
using Torradex.Platform.ImMonitor.Interface;
using Torradex.Platform.ImMonitor.Interface.Entity;

namespace Servers
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class MainExeSrv : StandIn, IMainExeSrv
    {
        public readonly List<MsgCmdVo> Commands = new List<MsgCmdVo>();

        public void HandleMsgCmd(MsgCmdVo msgCmdVo)
        {
            Commands.Add(msgCmdVo);
            if (msgCmdVo.MsgCmd == MsgCmdEnums.GroupMsg)
                Trace("HandleMsgCmd(group chat {0} '{1}' with {2})", msgCmdVo.GroupId, msgCmdVo.GpName, string.Join(",", msgCmdVo.GpUserIds ?? new string[0]));
            else
                Trace("HandleMsgCmd(personal chat with {0})", msgCmdVo.FriendId);
        }
    }
}
