using System;
using Torradex.Platform.ImInterface.Entity;
using Torradex.Platform.ImInterface.Handler;
using Torradex.Platform.ImInterface.Outter;

namespace Torradex.Platform.ImInterface
{
    /// <summary>
    /// The IM client engine: logs on to the IM server and hands out the outters for messages,
    /// friends, groups, files and P2P channels.
    /// </summary>
    public interface IImClientEngine
    {
        /// <summary>The connection to the server was lost.</summary>
        event Action ConnectionInterrupted;
        event Action ConnectionRebuildStart;
        event Action ConnectionRebuildSucceed;
        event Action ConnectionRebuildFailure;
        /// <summary>The log-on that follows a rebuilt connection has finished.</summary>
        event Action<ImLogonResponse> RelogonCompleted;

        bool LogEnabled { set; }
        IImBasicOutter BasicOutter { get; }
        IImCustomizeOutter CustomOuter { get; }
        IImFriendOuter FriendOuter { get; }
        IImGroupOuter GroupOuter { get; }
        IImFileOutter FileOuter { get; }
        IImP2PController P2PController { get; }
        string CurrentUserID { get; }
        bool Connected { get; }
        int HeartBeatSpanInSecs { get; set; }
        int MaxRetryCount4AutoReconnect { get; set; }
        int SizeOfSendingQueue { get; set; }
        int WaitResponseTimeoutInSecs { get; set; }
        bool ReliableUdpEnabled { get; set; }
        bool AutoReconnect { get; set; }
        ImSocket5Proxy Sock5ProxyInfo { get; set; }
        string SystemToken { get; set; }

        /// <summary>Connects to serverIP:serverPort and logs userID on; messages for this client go to customizeHandler.</summary>
        ImLogonResponse Initialize(string userID, string logonPassword, string serverIP, int serverPort, IImCustomizeHandler customizeHandler);
        void Reconnect(int retryCount, int retrySpanInMSecs);
        void Close();
    }
}
