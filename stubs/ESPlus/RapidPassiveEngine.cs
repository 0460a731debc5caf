// Stand-in for the ESPlus client engine: logs on to a ServerHub in this process by "ip:port" (no hub there is a refused
// connection) and does the session, presence, group and custom-message work through it. Written from ImImpl's calls only.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ESBasic;
using ESFramework.Engine.Tcp.Passive;
using ESPlus.Application.Basic;
using ESPlus.Application.Basic.Passive;
using ESPlus.Application.CustomizeInfo;
using ESPlus.Application.CustomizeInfo.Passive;
using ESPlus.Application.FileTransfering.Passive;
using ESPlus.Application.Friends.Passive;
using ESPlus.Application.Group.Passive;
using ESPlus.Application.P2PSession.Passive;
using Torradex.Platform.ImInterface.Entity;

namespace ESPlus.Rapid
{
    public partial class RapidPassiveEngine : IBasicOutter, IFriendsOutter, IGroupOutter, ICustomizeOutter, IFileOutter, IP2PController
    {
        /// <summary>After losing the server the engine looks for it again this often, this many times.</summary>
        const int RebuildRetryCount = 10, RebuildRetrySpanInMSecs = 100;

        ServerHub hub;
        string serverIP, password;
        int serverPort;
        IPEndPoint myIPE;
        volatile bool closed;

        public event CbGeneric ConnectionInterrupted;
        public event CbGeneric ConnectionRebuildStart;
        public event CbGeneric ConnectionRebuildSucceed;
        public event CbGeneric ConnectionRebuildFailure;
        public event CbGeneric<LogonResponse> RelogonCompleted;

        public string LogFilePath { get; set; }
        public IBasicOutter BasicOutter { get { return this; } }
        public IFriendsOutter FriendsOutter { get { return this; } }
        public IGroupOutter GroupOutter { get { return this; } }
        public ICustomizeOutter CustomizeOutter { get { return this; } }
        public IFileOutter FileOutter { get { return this; } }
        public IP2PController P2PController { get { return this; } }
        public string CurrentUserID { get; private set; }
        public bool Connected { get; private set; }
        /// <summary>
        /// Only stored: no timer sends heartbeats in this stub, unlike ESPlus, whose engine sends
        /// one every span.
        /// </summary>
        public int HeartBeatSpanInSecs { get; set; } = 10;
        public int WaitResponseTimeoutInSecs { get; set; } = 30;
        /// <summary>
        /// Only stored: no proxy is used, because the engine reaches its hub in this process.
        /// </summary>
        public Sock5ProxyInfo Sock5ProxyInfo { get; set; }
        public string SystemToken { get; set; }
        internal ICustomizeHandler Handler { get; private set; }

        ServerHub Hub
        {
            get
            {
                if (!Connected)
                {
                    throw new InvalidOperationException("The engine is not connected to the server.");
                }
                return hub;
            }
        }

        public LogonResponse Initialize(string userID, string logonPassword, string serverIP, int serverPort, ICustomizeHandler customizeHandler)
        {
            ServerHub found = ServerHub.Find(serverIP, serverPort);
            if (found == null)
            {
                throw new SocketException((int)SocketError.ConnectionRefused);
            }
            this.serverIP = serverIP;
            this.serverPort = serverPort;
            CurrentUserID = userID;
            Handler = customizeHandler;
            closed = false;
            return found.Logon(this, userID, logonPassword);
        }

        public void Close()
        {
            closed = true;
            if (Connected)
            {
                hub.Logoff(this);
                Connected = false;
            }
        }

        internal void Joined(ServerHub hub, string userID, string password, string token, IPEndPoint ipe)
        {
            this.hub = hub;
            this.password = password;
            CurrentUserID = userID;
            SystemToken = token;
            myIPE = ipe;
            Connected = true;
        }

        /// <summary>The server dropped this engine: kicked out, or pushed out by the same user logging on elsewhere.</summary>
        internal void Dropped(bool kicked)
        {
            Connected = false;
            CbGeneric handler = kicked ? BeingKickedOut : BeingPushedOut;
            handler?.Invoke();
        }

        internal void ServerLost()
        {
            Connected = false;
            ConnectionInterrupted?.Invoke();
            new Thread(Rebuild) { IsBackground = true }.Start();
        }

        void Rebuild()
        {
            ConnectionRebuildStart?.Invoke();
            for (int i = 0; i < RebuildRetryCount && !closed; i++)
            {
                Thread.Sleep(RebuildRetrySpanInMSecs);
                ServerHub found = ServerHub.Find(serverIP, serverPort);
                if (found != null)
                {
                    ConnectionRebuildSucceed?.Invoke();
                    LogonResponse response = found.Logon(this, CurrentUserID, password);
                    RelogonCompleted?.Invoke(response);
                    return;
                }
            }
            if (!closed)
            {
                ConnectionRebuildFailure?.Invoke();
            }
        }

        #region IBasicOutter

        public event CbGeneric BeingKickedOut;
        public event CbGeneric BeingPushedOut;

        public List<string> GetAllOnlineUsers()
        {
            return Hub.GetOnlineUsers();
        }

        public IPEndPoint GetMyIPE()
        {
            return myIPE;
        }

        public bool IsUserOnline(string userID)
        {
            return Hub.Online(userID) != null;
        }

        public void KickOut(string targetUserID)
        {
            Hub.KickOut(targetUserID);
        }

        public LogonResponse Logon(string systemToken, string password)
        {
            return Hub.LogonByToken(this, systemToken, password);
        }

        /// <summary>Milliseconds to reach the server and back.</summary>
        public int Ping()
        {
            // The watch times only an in-process lookup, so the result is 0 or close to it, not a
            // network round trip.
            Stopwatch watch = Stopwatch.StartNew();
            return Hub.Online(CurrentUserID) == this ? (int)watch.ElapsedMilliseconds : -1;
        }

        /// <summary>Milliseconds to reach targetUserID through the server and back; -1 when the user is offline.</summary>
        public int PingByServer(string targetUserID)
        {
            Stopwatch watch = Stopwatch.StartNew();
            return Hub.Online(targetUserID) != null ? (int)watch.ElapsedMilliseconds : -1;
        }

        /// <summary>As PingByServer, over the P2P channel; -1 when there is none.</summary>
        public int PingByP2PChannel(string targetUserID)
        {
            Stopwatch watch = Stopwatch.StartNew();
            return IsP2PChannelExist(targetUserID) ? (int)watch.ElapsedMilliseconds : -1;
        }

        /// <summary>Tells the server this engine is alive; an engine the server no longer holds is not connected.</summary>
        public void SendHeartBeatMessage()
        {
            if (Hub.Online(CurrentUserID) != this)
            {
                Connected = false;
            }
        }

        #endregion

        #region IFriendsOutter and IGroupOutter

        public event CbGeneric<string> FriendConnected;
        public event CbGeneric<string> FriendOffline;
        public event CbGeneric<string> GroupmateConnected;
        public event CbGeneric<string> GroupmateOffline;
        public event CbGeneric<string, string, int, byte[]> BroadcastReceived;

        public List<string> GetAllOnlineFriends()
        {
            return Hub.OnlineFriendsOf(CurrentUserID);
        }

        public List<string> GetFriends()
        {
            return Hub.FriendsOf(CurrentUserID);
        }

        public List<string> GetAllOnlineGroupmates()
        {
            return Hub.MatesOf(CurrentUserID);
        }

        public void Broadcast(string groupID, int broadcastType, byte[] info, ESFramework.ActionTypeOnChannelIsBusy actionTypeOnChannelIsBusy)
        {
            // actionTypeOnChannelIsBusy is ignored; every broadcast is delivered.
            Hub.Broadcast(CurrentUserID, groupID, broadcastType, info);
        }

        internal void RaisePresence(bool friend, bool connected, string userID)
        {
            CbGeneric<string> handler = friend ? (connected ? FriendConnected : FriendOffline) : (connected ? GroupmateConnected : GroupmateOffline);
            handler?.Invoke(userID);
        }

        internal void RaiseBroadcast(string broadcasterID, string groupID, int broadcastType, byte[] info)
        {
            BroadcastReceived?.Invoke(broadcasterID, groupID, broadcastType, info);
        }

        #endregion

        #region ICustomizeOutter

        /// <summary>Asks the server's handler; waits WaitResponseTimeoutInSecs for the answer.</summary>
        public byte[] Query(int informationType, byte[] info)
        {
            ICustomizeHandler server = ServerHandler();
            return Wait(() => server.HandleQuery(CurrentUserID, informationType, info));
        }

        public byte[] Query(string targetUserID, int informationType, byte[] info)
        {
            RapidPassiveEngine target = Hub.OnlineOrThrow(targetUserID);
            return Wait(() => target.Handler.HandleQuery(CurrentUserID, informationType, info));
        }

        /// <summary>To the server's handler; dropped when the server has none.</summary>
        public void Send(int informationType, byte[] info)
        {
            Hub.CustomizeHandler?.HandleInformation(CurrentUserID, informationType, info);
        }

        /// <summary>Dropped when targetUserID is offline.</summary>
        public void Send(string targetUserID, int informationType, byte[] info)
        {
            Hub.Online(targetUserID)?.Handler.HandleInformation(CurrentUserID, informationType, info);
        }

        /// <summary>Like Send, but fails when the message cannot be delivered.</summary>
        public void SendCertainly(string targetUserID, int informationType, byte[] info)
        {
            ICustomizeHandler target = targetUserID == null ? ServerHandler() : Hub.OnlineOrThrow(targetUserID).Handler;
            target.HandleInformation(CurrentUserID, informationType, info);
        }

        public void TransferByServer(string targetUserID, int informationType, byte[] info)
        {
            Send(targetUserID, informationType, info);
        }

        /// <summary>Over the P2P channel to targetUserID, or else as actionType says. flag: ImImpl passes true; the hub has no use for it.</summary>
        public void SendByP2PChannel(string targetUserID, int informationType, byte[] info, ImActionTypeOnNoP2PChannel actionType, bool flag, ESFramework.ActionTypeOnChannelIsBusy actionTypeOnChannelIsBusy)
        {
            P2PChannelState channel = GetP2PChannelState(targetUserID);
            if (channel == null)
            {
                if (actionType == ImActionTypeOnNoP2PChannel.TransferByServer)
                {
                    TransferByServer(targetUserID, informationType, info);
                }
                return;
            }
            if (channel.Busy && actionTypeOnChannelIsBusy == ESFramework.ActionTypeOnChannelIsBusy.Discard)
            {
                return;
            }
            channel.Busy = true;
            try
            {
                channel.Peer.Handler.HandleInformation(CurrentUserID, informationType, info);
            }
            finally
            {
                channel.Busy = false;
            }
        }

        ICustomizeHandler ServerHandler()
        {
            ICustomizeHandler server = Hub.CustomizeHandler;
            if (server == null)
            {
                throw new InvalidOperationException("The server handles no custom messages.");
            }
            return server;
        }

        byte[] Wait(Func<byte[]> query)
        {
            Task<byte[]> answer = Task.Run(query);
            if (!((IAsyncResult)answer).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(WaitResponseTimeoutInSecs)))
            {
                throw new TimeoutException("No answer within " + WaitResponseTimeoutInSecs + " s.");
            }
            return answer.GetAwaiter().GetResult();
        }

        #endregion
    }
}
