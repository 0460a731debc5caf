// Stand-in for the ESBasic, ESFramework and ESPlus types that ImImpl names: delegates, enums, entities and the
// passive (client-side) outter interfaces. Written from ImImpl's calls only; RapidPassiveEngine implements the interfaces.
using System.Collections.Generic;
using System.Net;
using ESBasic;
using ESPlus.Application.Basic;
using ESPlus.Application.FileTransfering;
using ESPlus.Application.P2PSession.Passive;
using ESPlus.FileTransceiver;
using Torradex.Platform.ImInterface.Entity;

namespace ESBasic
{
    public delegate void CbGeneric();
    public delegate void CbGeneric<T>(T obj);
    public delegate void CbGeneric<T1, T2>(T1 obj1, T2 obj2);
    public delegate void CbGeneric<T1, T2, T3, T4>(T1 obj1, T2 obj2, T3 obj3, T4 obj4);
}

namespace ESFramework
{
    /// <summary>What a send does when the channel is busy.</summary>
    public enum ActionTypeOnChannelIsBusy
    {
        Discard,
        Continue
    }
}

namespace ESFramework.Engine.Tcp.Passive
{
    /// <summary>A SOCKS5 proxy; the in-process hub keeps it but needs none.</summary>
    public class Sock5ProxyInfo
    {
        public string IP { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}

namespace ESPlus.Application.Basic
{
    public class LogonResponse
    {
        public ImLogonResult LogonResult { get; set; }
        public string FailureCause { get; set; }
    }
}

namespace ESPlus.Application.Basic.Passive
{
    public interface IBasicOutter
    {
        event CbGeneric BeingKickedOut;
        event CbGeneric BeingPushedOut;
        List<string> GetAllOnlineUsers();
        IPEndPoint GetMyIPE();
        bool IsUserOnline(string userID);
        void KickOut(string targetUserID);
        LogonResponse Logon(string systemToken, string password);
        int Ping();
        int PingByServer(string targetUserID);
        int PingByP2PChannel(string targetUserID);
        void SendHeartBeatMessage();
    }
}

namespace ESPlus.Application.Friends.Passive
{
    public interface IFriendsOutter
    {
        event CbGeneric<string> FriendConnected;
        event CbGeneric<string> FriendOffline;
        List<string> GetAllOnlineFriends();
        List<string> GetFriends();
    }
}

namespace ESPlus.Application.Group.Passive
{
    public interface IGroupOutter
    {
        event CbGeneric<string> GroupmateConnected;
        event CbGeneric<string> GroupmateOffline;
        /// <summary>broadcasterID (empty when the server broadcasts), groupID, type, info.</summary>
        event CbGeneric<string, string, int, byte[]> BroadcastReceived;
        List<string> GetAllOnlineGroupmates();
        void Broadcast(string groupID, int broadcastType, byte[] info, ESFramework.ActionTypeOnChannelIsBusy actionTypeOnChannelIsBusy);
    }
}

namespace ESPlus.Application.CustomizeInfo
{
    /// <summary>Handles custom messages and queries; a null sourceUserID means the server sent them.</summary>
    public interface ICustomizeHandler
    {
        void HandleInformation(string sourceUserID, int informationType, byte[] info);
        byte[] HandleQuery(string sourceUserID, int informationType, byte[] info);
    }
}

namespace ESPlus.Application.CustomizeInfo.Passive
{
    public interface ICustomizeOutter
    {
        byte[] Query(int informationType, byte[] info);
        byte[] Query(string targetUserID, int informationType, byte[] info);
        void Send(int informationType, byte[] info);
        void Send(string targetUserID, int informationType, byte[] info);
        /// <summary>A null targetUserID sends to the server.</summary>
        void SendCertainly(string targetUserID, int informationType, byte[] info);
        void TransferByServer(string targetUserID, int informationType, byte[] info);
        void SendByP2PChannel(string targetUserID, int informationType, byte[] info, ImActionTypeOnNoP2PChannel actionType, bool flag, ESFramework.ActionTypeOnChannelIsBusy actionTypeOnChannelIsBusy);
    }
}

namespace ESPlus.FileTransceiver
{
    public delegate void CbFileSendedProgress(string projectID, ulong total, ulong transfered);

    /// <summary>Values line up with ImFileTransDisrupttedType.</summary>
    public enum FileTransDisrupttedType
    {
        ActiveCancel,
        DestCancel,
        DestOffline,
        InnerError
    }

    public class TransferingProject
    {
        public string ProjectID { get; set; }
        public string SenderID { get; set; }
        public string AccepterID { get; set; }
        public string ProjectName { get; set; }
        public string OriginPath { get; set; }
        public string LocalSavePath { get; set; }
        public ulong TotalSize { get; set; }
    }

    /// <summary>The hub does not resume transfers, so this is never handed out.</summary>
    public class ResumedProjectItem
    {
    }

    public class SendingFileParas
    {
        public int FilePackageSize { get; set; } = 4096;
        public int SendingSpanInMSecs { get; set; }
    }

    /// <summary>The transfer events of one direction (sending or receiving) of one engine.</summary>
    public class FileTransferingEvents
    {
        public event CbGeneric<TransferingProject> FileTransStarted;
        public event CbGeneric<TransferingProject> FileResumedTransStarted;
        public event CbGeneric<TransferingProject> FileTransCompleted;
        public event CbGeneric<TransferingProject, FileTransDisrupttedType> FileTransDisruptted;
        public event CbFileSendedProgress FileTransProgress;

        internal void RaiseStarted(TransferingProject p) { FileTransStarted?.Invoke(p); }
        internal void RaiseCompleted(TransferingProject p) { FileTransCompleted?.Invoke(p); }
        internal void RaiseDisruptted(TransferingProject p, FileTransDisrupttedType type) { FileTransDisruptted?.Invoke(p, type); }
        internal void RaiseProgress(TransferingProject p, ulong transfered) { FileTransProgress?.Invoke(p.ProjectID, p.TotalSize, transfered); }
    }
}

namespace ESPlus.Application.FileTransfering
{
    public delegate void CbFileRequestReceived(string projectID, string senderID, string fileName, ulong totalSize, ResumedProjectItem resumedFileItem, string comment);
}

namespace ESPlus.Application.FileTransfering.Passive
{
    public interface IFileOutter
    {
        event CbFileRequestReceived FileRequestReceived;
        /// <summary>Raised at the sender: true when the accepter takes the file.</summary>
        event CbGeneric<TransferingProject, bool> FileResponseReceived;
        FileTransferingEvents FileReceivingEvents { get; }
        FileTransferingEvents FileSendingEvents { get; }
        bool Initialized { get; }
        void Initialize(string currentUserID);
        void BeginReceiveFile(string projectID, string savePath);
        void BeginSendFile(string accepterID, string fileOrDirPath, string comment, out string projectID);
        void BeginSendFile(string accepterID, string fileOrDirPath, string comment, SendingFileParas paras, out string projectID);
        void CancelAllTransfering();
        void CancelTransfering(string projectID);
        void CancelTransferingAbout(string destUserID);
        List<string> GetTransferingAbout(string destUserID);
        TransferingProject GetTransferingProject(string projectID);
        void RejectFile(string projectID);
    }
}

namespace ESPlus.Application.P2PSession.Passive
{
    public class P2PChannelState
    {
        public string DestUserID { get; set; }
        internal Rapid.RapidPassiveEngine Peer;
        internal bool Busy;
    }

    public interface IP2PController
    {
        event CbGeneric<P2PChannelState> P2PChannelClosed;
        event CbGeneric<P2PChannelState> P2PChannelOpened;
        event CbGeneric<string> P2PConnectFailed;
        ImP2PChannelMode P2PChannelMode { get; set; }
        Dictionary<string, P2PChannelState> GetP2PChannelState();
        P2PChannelState GetP2PChannelState(string destUserID);
        bool IsP2PChannelExist(string destUserID);
        /// <summary>Null when there is no channel to destUserID.</summary>
        bool? P2PChannelIsBusy(string destUserID);
        void P2PConnectAsyn(string destUserID);
    }
}
