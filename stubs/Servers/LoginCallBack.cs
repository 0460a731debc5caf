// Stand-in for the app client's side of ILoginCallBack (the client program is not in the tree): keeps the token.
using System.Threading;
using Torradex.Platform.Interface.App;

namespace Servers
{
    public class LoginCallBack : ILoginCallBack
    {
        public readonly ManualResetEvent Received = new ManualResetEvent(false);
        public string TokenId;

        public void AfterLogin(string tokenId)
        {
            TokenId = tokenId;
            Received.Set();
        }
    }
}
