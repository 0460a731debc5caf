// Stand-in for the ESPlus server: an in-process hub that RapidPassiveEngine instances in the same process log on to
// by "ip:port". It checks users, keeps who is online, friends and groups, relays messages, queries and broadcasts,
// raises presence, kick-out and push-out, and copies files between engines. Written from ImImpl's calls only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using ESPlus.Application.Basic;
using ESPlus.Application.CustomizeInfo;
using ESPlus.FileTransceiver;
using Torradex.Platform.ImInterface.Entity;

namespace ESPlus.Rapid
{
    public class ServerHub
    {
        static readonly Dictionary<string, ServerHub> hubs = new Dictionary<string, ServerHub>();

        /// <summary>Starts a hub listening on ip:port, as a server would.</summary>
        public static ServerHub Start(string ip, int port)
        {
            lock (hubs)
            {
                string address = ip + ":" + port;
                if (hubs.ContainsKey(address))
                {
                    throw new InvalidOperationException("Address already in use: " + address);
                }
                return hubs[address] = new ServerHub(address);
            }
        }

        internal static ServerHub Find(string ip, int port)
        {
            lock (hubs)
            {
                ServerHub hub;
                hubs.TryGetValue(ip + ":" + port, out hub);
                return hub;
            }
        }

        readonly string address;
        readonly object sync = new object();
        readonly Dictionary<string, RapidPassiveEngine> online = new Dictionary<string, RapidPassiveEngine>();
        readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        readonly Dictionary<string, FileProject> projects = new Dictionary<string, FileProject>();
        int nextPort = 50000;

        ServerHub(string address)
        {
            this.address = address;
        }

        /// <summary>Checks a user's password on log-on; null lets every user on.</summary>
        public Func<string, string, bool> VerifyUser { get; set; }
        /// <summary>userID → the user's friends.</summary>
        public Dictionary<string, List<string>> Friends { get; } = new Dictionary<string, List<string>>();
        /// <summary>groupID → the group's members.</summary>
        public Dictionary<string, List<string>> Groups { get; } = new Dictionary<string, List<string>>();
        /// <summary>Handles what users send and query to the server (sourceUserID = the user).</summary>
        public ICustomizeHandler CustomizeHandler { get; set; }

        /// <summary>Stops the hub: every engine loses its connection.</summary>
        public void Stop()
        {
            lock (hubs)
            {
                ServerHub current;
                if (hubs.TryGetValue(address, out current) && current == this)
                {
                    hubs.Remove(address);
                }
            }
            foreach (RapidPassiveEngine engine in Snapshot(online.Values))
            {
                Leave(engine, false);
                engine.ServerLost();
            }
        }

        public List<string> GetOnlineUsers()
        {
            return Snapshot(online.Keys);
        }

        public void SendToClient(string userID, int informationType, byte[] info)
        {
            RapidPassiveEngine target = Online(userID);
            if (target != null)
            {
                target.Handler.HandleInformation(null, informationType, info);
            }
        }

        public byte[] QueryClient(string userID, int informationType, byte[] info)
        {
            return OnlineOrThrow(userID).Handler.HandleQuery(null, informationType, info);
        }

        /// <summary>A broadcast from the server reaches every online member with an empty broadcasterID.</summary>
        public void Broadcast(string groupID, int broadcastType, byte[] info)
        {
            Broadcast("", groupID, broadcastType, info);
        }

        #region log-on and presence

        internal LogonResponse Logon(RapidPassiveEngine engine, string userID, string password)
        {
            Func<string, string, bool> verify = VerifyUser;
            if (verify != null && !verify(userID, password))
            {
                return new LogonResponse { LogonResult = ImLogonResult.Failed, FailureCause = "Wrong user ID or password." };
            }
            if (engine.Connected && engine.CurrentUserID != userID)
            {
                Leave(engine, true);
            }
            RapidPassiveEngine old;
            string token = Guid.NewGuid().ToString("N");
            lock (sync)
            {
                online.TryGetValue(userID, out old);
                online[userID] = engine;
                tokens[token] = userID;
                // The endpoint is loopback with a port counted up from 50001, one per log-on;
                // nothing listens on it.
                engine.Joined(this, userID, password, token, new IPEndPoint(IPAddress.Loopback, ++nextPort));
            }
            if (old == null)
            {
                Presence(userID, true);
            }
            else if (old != engine)
            {
                Leave(old, false);
                old.Dropped(false);
            }
            return new LogonResponse { LogonResult = ImLogonResult.Succeed };
        }

        internal LogonResponse LogonByToken(RapidPassiveEngine engine, string systemToken, string password)
        {
            string userID;
            lock (sync)
            {
                tokens.TryGetValue(systemToken ?? "", out userID);
            }
            if (userID == null)
            {
                return new LogonResponse { LogonResult = ImLogonResult.Failed, FailureCause = "Unknown system token." };
            }
            return Logon(engine, userID, password);
        }

        internal void Logoff(RapidPassiveEngine engine)
        {
            Leave(engine, true);
        }

        internal void KickOut(string userID)
        {
            RapidPassiveEngine target = Online(userID);
            if (target != null)
            {
                Leave(target, true);
                target.Dropped(true);
            }
        }

        /// <summary>Takes an engine off line: closes its P2P channels, stops its transfers, and tells friends and group mates when announce is set.</summary>
        void Leave(RapidPassiveEngine engine, bool announce)
        {
            lock (sync)
            {
                RapidPassiveEngine current;
                if (!online.TryGetValue(engine.CurrentUserID, out current) || current != engine)
                {
                    announce = false;
                }
                else
                {
                    online.Remove(engine.CurrentUserID);
                }
            }
            engine.CloseChannels();
            foreach (FileProject p in Snapshot(projects.Values))
            {
                if (p.Sender == engine || p.Accepter == engine)
                {
                    Cancel(p.Project.ProjectID, engine, true);
                }
            }
            if (announce)
            {
                Presence(engine.CurrentUserID, false);
            }
        }

        void Presence(string userID, bool connected)
        {
            List<RapidPassiveEngine> friends, mates;
            lock (sync)
            {
                friends = online.Values.Where(e => e.CurrentUserID != userID && FriendsOf(e.CurrentUserID).Contains(userID)).ToList();
                mates = MatesOf(userID).Select(id => online[id]).ToList();
            }
            friends.ForEach(e => e.RaisePresence(true, connected, userID));
            mates.ForEach(e => e.RaisePresence(false, connected, userID));
        }

        #endregion

        #region users, friends and groups

        internal RapidPassiveEngine Online(string userID)
        {
            lock (sync)
            {
                RapidPassiveEngine engine;
                online.TryGetValue(userID ?? "", out engine);
                return engine;
            }
        }

        internal RapidPassiveEngine OnlineOrThrow(string userID)
        {
            RapidPassiveEngine engine = Online(userID);
            if (engine == null)
            {
                throw new InvalidOperationException("User " + userID + " is not online.");
            }
            return engine;
        }

        internal List<string> FriendsOf(string userID)
        {
            lock (sync)
            {
                List<string> friends;
                return Friends.TryGetValue(userID, out friends) ? new List<string>(friends) : new List<string>();
            }
        }

        internal List<string> OnlineFriendsOf(string userID)
        {
            lock (sync)
            {
                return FriendsOf(userID).Where(online.ContainsKey).ToList();
            }
        }

        /// <summary>The online members of every group userID is in, without userID.</summary>
        internal List<string> MatesOf(string userID)
        {
            lock (sync)
            {
                return Groups.Values.Where(m => m.Contains(userID)).SelectMany(m => m)
                    .Where(id => id != userID && online.ContainsKey(id)).Distinct().ToList();
            }
        }

        internal void Broadcast(string broadcasterID, string groupID, int broadcastType, byte[] info)
        {
            List<RapidPassiveEngine> members;
            lock (sync)
            {
                List<string> ids;
                Groups.TryGetValue(groupID, out ids);
                members = (ids ?? new List<string>()).Where(id => id != broadcasterID && online.ContainsKey(id)).Select(id => online[id]).ToList();
            }
            members.ForEach(e => e.RaiseBroadcast(broadcasterID, groupID, broadcastType, info));
        }

        #endregion

        #region files

        /// <summary>One file on its way from Sender to Accepter.</summary>
        class FileProject
        {
            public TransferingProject Project;
            public RapidPassiveEngine Sender, Accepter;
            public SendingFileParas Paras;
            public bool Started;
            public RapidPassiveEngine StoppedBy;
            public bool StoppedOffline;
        }

        internal TransferingProject Offer(RapidPassiveEngine sender, string accepterID, string filePath, string comment, SendingFileParas paras)
        {
            RapidPassiveEngine accepter = OnlineOrThrow(accepterID);
            FileInfo file = new FileInfo(filePath);
            TransferingProject project = new TransferingProject
            {
                ProjectID = Guid.NewGuid().ToString("N"),
                SenderID = sender.CurrentUserID,
                AccepterID = accepterID,
                ProjectName = file.Name,
                OriginPath = file.FullName,
                TotalSize = (ulong)file.Length
            };
            lock (sync)
            {
                projects[project.ProjectID] = new FileProject { Project = project, Sender = sender, Accepter = accepter, Paras = paras ?? new SendingFileParas() };
            }
            accepter.RaiseFileRequest(project, comment);
            return project;
        }

        internal TransferingProject GetProject(string projectID)
        {
            lock (sync)
            {
                FileProject p;
                return projects.TryGetValue(projectID ?? "", out p) ? p.Project : null;
            }
        }

        internal List<string> ProjectsBetween(string userID, string destUserID)
        {
            lock (sync)
            {
                return projects.Values.Where(p => (p.Project.SenderID == userID && (destUserID == null || p.Project.AccepterID == destUserID))
                    || (p.Project.AccepterID == userID && (destUserID == null || p.Project.SenderID == destUserID)))
                    .Select(p => p.Project.ProjectID).ToList();
            }
        }

        /// <summary>The accepter's answer: on accept the file is copied to savePath on a worker thread.</summary>
        internal void Respond(RapidPassiveEngine accepter, string projectID, string savePath, bool accept)
        {
            FileProject p;
            lock (sync)
            {
                if (!projects.TryGetValue(projectID ?? "", out p) || p.Accepter != accepter || p.Started)
                {
                    throw new InvalidOperationException("No file request " + projectID + " waits for " + accepter.CurrentUserID + ".");
                }
                p.Started = accept;
                if (accept)
                {
                    p.Project.LocalSavePath = Directory.Exists(savePath) ? Path.Combine(savePath, p.Project.ProjectName) : savePath;
                }
                else
                {
                    projects.Remove(projectID);
                }
            }
            p.Sender.RaiseFileResponse(p.Project, accept);
            if (accept)
            {
                new Thread(() => Copy(p)) { IsBackground = true }.Start();
            }
        }

        void Copy(FileProject p)
        {
            TransferingProject project = p.Project;
            p.Sender.FileSendingEvents.RaiseStarted(project);
            p.Accepter.FileReceivingEvents.RaiseStarted(project);
            bool done = false;
            try
            {
                // The target file is written straight from the sender's path on this machine, so
                // both paths must be reachable from this process; no bytes cross a network.
                using (FileStream source = File.OpenRead(project.OriginPath))
                using (FileStream target = File.Create(project.LocalSavePath))
                {
                    byte[] buffer = new byte[Math.Max(1, p.Paras.FilePackageSize)];
                    ulong transfered = 0;
                    int read;
                    while (p.StoppedBy == null && (read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        target.Write(buffer, 0, read);
                        transfered += (ulong)read;
                        p.Sender.FileSendingEvents.RaiseProgress(project, transfered);
                        p.Accepter.FileReceivingEvents.RaiseProgress(project, transfered);
                        if (p.Paras.SendingSpanInMSecs > 0)
                        {
                            Thread.Sleep(p.Paras.SendingSpanInMSecs);
                        }
                    }
                    done = p.StoppedBy == null;
                }
            }
            catch (IOException)
            {
                p.StoppedBy = p.Sender;
                Disrupt(p, FileTransDisrupttedType.InnerError, FileTransDisrupttedType.InnerError);
                return;
            }
            lock (sync)
            {
                projects.Remove(project.ProjectID);
            }
            if (done)
            {
                p.Sender.FileSendingEvents.RaiseCompleted(project);
                p.Accepter.FileReceivingEvents.RaiseCompleted(project);
            }
            else
            {
                File.Delete(project.LocalSavePath);
                Stopped(p);
            }
        }

        /// <summary>Stops a project for engine `by`; a running copy stops at its next package.</summary>
        internal void Cancel(string projectID, RapidPassiveEngine by, bool offline)
        {
            FileProject p;
            lock (sync)
            {
                if (!projects.TryGetValue(projectID, out p) || p.StoppedBy != null || (p.Sender != by && p.Accepter != by))
                {
                    return;
                }
                p.StoppedBy = by;
                p.StoppedOffline = offline;
                if (p.Started)
                {
                    return;
                }
                projects.Remove(projectID);
            }
            Stopped(p);
        }

        void Stopped(FileProject p)
        {
            FileTransDisrupttedType other = p.StoppedOffline ? FileTransDisrupttedType.DestOffline : FileTransDisrupttedType.DestCancel;
            Disrupt(p, p.StoppedBy == p.Sender ? FileTransDisrupttedType.ActiveCancel : other, p.StoppedBy == p.Accepter ? FileTransDisrupttedType.ActiveCancel : other);
        }

        /// <summary>Tells both sides, except a side that went off line.</summary>
        void Disrupt(FileProject p, FileTransDisrupttedType senderType, FileTransDisrupttedType accepterType)
        {
            lock (sync)
            {
                projects.Remove(p.Project.ProjectID);
            }
            if (!(p.StoppedOffline && p.StoppedBy == p.Sender))
            {
                p.Sender.FileSendingEvents.RaiseDisruptted(p.Project, senderType);
            }
            if (!(p.StoppedOffline && p.StoppedBy == p.Accepter))
            {
                p.Accepter.FileReceivingEvents.RaiseDisruptted(p.Project, accepterType);
            }
        }

        #endregion

        List<T> Snapshot<T>(IEnumerable<T> items)
        {
            lock (sync)
            {
                return items.ToList();
            }
        }
    }
}
