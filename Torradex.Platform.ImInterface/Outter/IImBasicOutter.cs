using System;
using System.Collections.Generic;
using System.Net;
using Torradex.Platform.ImInterface.Entity;

namespace Torradex.Platform.ImInterface.Outter
{
    /// <summary>
    /// The session's basic operations: who is online, kick-out, log-on with a token, ping.
    /// </summary>
    public interface IImBasicOutter
    {
        event Action BeingKickedOut;
        /// <summary>The same user logged on elsewhere.</summary>
        event Action BeingPushedOut;
        event Action HadLogon;
        event Action TimeoutOffline;

        List<string> GetAllOnlineFriends();
        List<string> GetAllOnlineGroupmates();
        List<string> GetAllOnlineUsers();
        List<string> GetFriends();
        IPEndPoint GetMyIPE();
        bool IsUserOnline(string userID);
        void KickOut(string targetUserID);
        ImLogonResponse Logon(string systemToken, string password);
        /// <summary>Round trip to the server in milliseconds.</summary>
        int Ping();
        int Ping(string targetUserID);
        int PingByP2PChannel(string targetUserID);
        void SendHeartBeatMessage();
    }
}
