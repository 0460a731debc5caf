// Stand-in for the log-in service that answers through ILoginCallBack, which is not in the tree: its contract
// names ILoginCallBack as the callback, and each log-in gets a new token, kept in memory and sent back one-way.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Torradex.Platform.Interface.App;

namespace Servers
{
    [ServiceContract(CallbackContract = typeof(ILoginCallBack))]
    public interface ILoginSrv
    {
        [OperationContract]
        void Login(string userId);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public class LoginSrv : StandIn, ILoginSrv
    {
        /// <summary>The tokens handed out, by user id.</summary>
        public readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();

        public void Login(string userId)
        {
            string token = Guid.NewGuid().ToString("N");
            Tokens[userId] = token;
            Trace("Login({0}) -> AfterLogin({1})", userId, token);
            OperationContext.Current.GetCallbackChannel<ILoginCallBack>().AfterLogin(token);
        }
    }
}
