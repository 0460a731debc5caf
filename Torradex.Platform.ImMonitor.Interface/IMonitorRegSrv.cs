/*
 * Declares a WCF service contract with two operations: Register takes a whole LoginUserVo, while
 * UnRegister takes just a user id string.
 */
using System.ServiceModel;
using Torradex.Platform.ImMonitor.Interface.Entity;

namespace Torradex.Platform.ImMonitor.Interface
{
    [ServiceContract]
    public interface IMonitorRegSrv
    {
        [OperationContract]
        void Register(LoginUserVo vo);

        /// <summary> UnRegister
        /// </summary>
        /// <param name="userId">userId</param>
        [OperationContract]
        void UnRegister(string userId);

    }
}
