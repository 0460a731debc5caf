/*
 * Declares a WCF service contract whose single operation receives a MsgCmdVo.
 */
using System.ServiceModel;
using Torradex.Platform.ImMonitor.Interface.Entity;

namespace Torradex.Platform.ImMonitor.Interface
{
    [ServiceContract]
    public interface IMainExeSrv
    {
        [OperationContract]
        void HandleMsgCmd(MsgCmdVo msgCmdVo);
    }
}
