using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ESPlus.Application.CustomizeInfo;
using ESPlus.Rapid;
using Torradex.Platform.ImImpl;
using Torradex.Platform.ImInterface;
using Torradex.Platform.ImInterface.Entity;
using Torradex.Platform.ImInterface.Handler;
using Torradex.Platform.ImInterface.Outter;
using Xunit;

namespace Torradex.Tests.Im
{
    /// <summary>The IM engine's jobs, through ImClientEngine as a program uses it, against an in-process hub.</summary>
    public class ImEngineTests : IDisposable
    {
        const string Ip = "127.0.0.1";
        static int lastPort = 46000;
        /// <summary>
        /// Each instance takes its own port from a shared counter, so tests running side by side
        /// never bind the same listener. The first instance gets 46001.
        /// </summary>
        readonly int port = Interlocked.Increment(ref lastPort);
        readonly ServerHub hub;
        readonly List<IImClientEngine> engines = new List<IImClientEngine>();

        public ImEngineTests()
        {
            hub = ServerHub.Start(Ip, port);
            // Any user logs on with "pw" and with no other password.
            hub.VerifyUser = (user, password) => password == "pw";
            hub.Friends["alice"] = new List<string> { "bob" };
            hub.Groups["team"] = new List<string> { "alice", "bob", "carol" };
        }

        public void Dispose()
        {
            // Engines close before the hub stops, so their logoffs reach a live server. Stopping
            // the hub first would start each engine's rebuild cycle, as the last test shows.
            engines.ForEach(e => e.Close());
            hub.Stop();
        }

        IImClientEngine LogOn(string user, Recorder handler = null, string password = "pw")
        {
            IImClientEngine engine = new ImClientEngine();
            engines.Add(engine);
            ImLogonResponse response = engine.Initialize(user, password, Ip, port, handler ?? new Recorder());
            // The engine is registered before Initialize, so Dispose closes it even when this
            // assert fails. Only the password "pw" is expected to succeed.
            Assert.Equal(password == "pw" ? ImLogonResult.Succeed : ImLogonResult.Failed, response.LogonResult);
            return engine;
        }

        static void Wait(WaitHandle e)
        {
            Assert.True(e.WaitOne(5000), "event did not come");
        }

        static byte[] B(string s) { return Encoding.UTF8.GetBytes(s); }
        static string S(byte[] b) { return b == null ? null : Encoding.UTF8.GetString(b); }

        /// <summary>Records what reaches one client, as "kind source type text"; answers queries with "re:" + text.</summary>
        class Recorder : IImCustomizeHandler, ICustomizeHandler
        {
            public readonly BlockingCollection<string> Got = new BlockingCollection<string>();
            /// <summary>
            /// This waits up to 5 seconds for the next delivery, then fails the test.
            /// </summary>
            public string Next() { string s; Assert.True(Got.TryTake(out s, 5000), "nothing arrived"); return s; }
            public void HandleInformation(string src, int type, byte[] info) { Got.Add("info " + src + " " + type + " " + S(info)); }
            public void HandleInformationFromServer(int type, byte[] info) { Got.Add("server-info " + type + " " + S(info)); }
            public byte[] HandleQuery(string src, int type, byte[] info) { Got.Add("query " + src + " " + type + " " + S(info)); return B("re:" + S(info)); }
            public byte[] HandleQueryFromServer(int type, byte[] info) { Got.Add("server-query " + type + " " + S(info)); return B("re:" + S(info)); }
            public void HandleBroadcast(string from, string group, int type, byte[] info) { Got.Add("broadcast " + from + " " + group + " " + type + " " + S(info)); }
            public void HandleBroadcastFromServer(string group, int type, byte[] info) { Got.Add("server-broadcast " + group + " " + type + " " + S(info)); }
        }

        [Fact]
        public void LogOnFailsOnWrongPasswordOrNoServerAndCloseLogsOff()
        {
            IImClientEngine alice = LogOn("alice");
            Assert.True(alice.Connected);
            Assert.Equal("alice", alice.CurrentUserID);
            Assert.False(LogOn("bob", password: "bad").Connected);
            // Nothing listens 5000 ports above this instance's port unless that many instances
            // have run. An unreachable server throws SocketException instead of returning a Failed
            // result.
            Assert.Throws<SocketException>(() => new ImClientEngine().Initialize("bob", "pw", Ip, port + 5000, new Recorder()));

            IImClientEngine bob = LogOn("bob");
            Assert.True(alice.BasicOutter.IsUserOnline("bob"));
            bob.Close();
            Assert.False(bob.Connected);
            Assert.False(alice.BasicOutter.IsUserOnline("bob"));
        }

        [Fact]
        public void BasicOutterListsUsersFriendsAndGroupmatesAndPings()
        {
            IImClientEngine alice = LogOn("alice");
            LogOn("bob");
            LogOn("carol");
            IImBasicOutter basic = alice.BasicOutter;
            Assert.Equal(new[] { "alice", "bob", "carol" }, basic.GetAllOnlineUsers().OrderBy(u => u));
            Assert.Equal(new[] { "bob" }, basic.GetFriends());
            Assert.Equal(new[] { "bob" }, basic.GetAllOnlineFriends());
            Assert.Equal(new[] { "bob", "carol" }, basic.GetAllOnlineGroupmates().OrderBy(u => u));
            Assert.True(basic.Ping() >= 0);
            Assert.True(basic.Ping("bob") >= 0);
            Assert.Equal(-1, basic.Ping("dave"));
            // Dave belongs to no friend list or group but can still log on. Each connection has
            // its own endpoint.
            Assert.NotEqual(basic.GetMyIPE(), LogOn("dave").BasicOutter.GetMyIPE());
        }

        [Fact]
        public void KickOutPushOutAndTokenLogOn()
        {
            IImClientEngine alice = LogOn("alice"), bob = LogOn("bob");
            ManualResetEvent kicked = new ManualResetEvent(false), pushed = new ManualResetEvent(false);
            bob.BasicOutter.BeingKickedOut += () => kicked.Set();
            alice.BasicOutter.BeingPushedOut += () => pushed.Set();

            alice.BasicOutter.KickOut("bob");
            Wait(kicked);
            Assert.False(bob.Connected);
            Assert.False(alice.BasicOutter.IsUserOnline("bob"));

            string token = alice.SystemToken;
            IImClientEngine alice2 = LogOn("alice");
            Wait(pushed);
            Assert.False(alice.Connected);
            Assert.True(alice2.Connected);

            IImClientEngine other = LogOn("carol");
            Assert.Equal(ImLogonResult.Failed, other.BasicOutter.Logon("no-such-token", "pw").LogonResult);
            // A valid token with the wrong password still fails, so a token never stands in for
            // the password.
            Assert.Equal(ImLogonResult.Failed, other.BasicOutter.Logon(alice2.SystemToken, "bad").LogonResult);
            Assert.Equal(ImLogonResult.Succeed, other.BasicOutter.Logon(token, "pw").LogonResult);
            Assert.Equal("alice", other.CurrentUserID);
            Assert.False(other.BasicOutter.IsUserOnline("carol"));
            Assert.False(alice2.Connected);
        }

        [Fact]
        public void CustomMessagesAndQueriesReachUsersAndServer()
        {
            Recorder aliceGot = new Recorder(), bobGot = new Recorder(), serverGot = new Recorder();
            hub.CustomizeHandler = serverGot;
            IImClientEngine alice = LogOn("alice", aliceGot);
            LogOn("bob", bobGot);
            IImCustomizeOutter outter = alice.CustomOuter;

            outter.Send("bob", 1, B("hi"));
            Assert.Equal("info alice 1 hi", bobGot.Next());
            Assert.Equal("re:q", S(outter.Query("bob", 2, B("q"))));
            Assert.Equal("query alice 2 q", bobGot.Next());
            outter.SendCertainly("bob", 3, B("sure"));
            outter.TransferByServer("bob", 4, B("relayed"));
            outter.SendByP2PChannel("bob", 5, B("no channel, by server"), ImActionTypeOnNoP2PChannel.TransferByServer);
            outter.SendByP2PChannel("bob", 6, B("no channel, dropped"), ImActionTypeOnNoP2PChannel.Discard);
            // Without a channel, TransferByServer relays the message and Discard drops it. Message
            // 6 must never appear, and the relayed messages arrive in the order they were sent.
            Assert.Equal(new[] { "info alice 3 sure", "info alice 4 relayed", "info alice 5 no channel, by server" }, new[] { bobGot.Next(), bobGot.Next(), bobGot.Next() });
            Assert.Empty(bobGot.Got);
            // These confirmed calls throw for a user who is not online.
            Assert.Throws<InvalidOperationException>(() => outter.SendCertainly("dave", 1, B("x")));
            Assert.Throws<InvalidOperationException>(() => outter.Query("dave", 1, B("x")));

            outter.Send(7, B("to server"));
            outter.SendCertainly(8, B("certainly to server"));
            Assert.Equal("re:ask", S(outter.Query(9, B("ask"))));
            Assert.Equal(new[] { "info alice 7 to server", "info alice 8 certainly to server", "query alice 9 ask" }, new[] { serverGot.Next(), serverGot.Next(), serverGot.Next() });
            hub.SendToClient("alice", 10, B("from server"));
            Assert.Equal("server-info 10 from server", aliceGot.Next());
            Assert.Equal("re:ask you", S(hub.QueryClient("alice", 11, B("ask you"))));
            Assert.Equal("server-query 11 ask you", aliceGot.Next());
        }

        [Fact]
        public void PresenceEventsAndGroupBroadcasts()
        {
            Recorder aliceGot = new Recorder(), bobGot = new Recorder(), carolGot = new Recorder();
            IImClientEngine alice = LogOn("alice", aliceGot);
            BlockingCollection<string> seen = new BlockingCollection<string>();
            IImFriendOuter friends = alice.FriendOuter;
            IImGroupOuter group = alice.GroupOuter;
            friends.FriendConnected += id => seen.Add("friend+ " + id);
            friends.FriendOffline += id => seen.Add("friend- " + id);
            group.GroupmateConnected += id => seen.Add("mate+ " + id);
            group.GroupmateOffline += id => seen.Add("mate- " + id);

            IImClientEngine bob = LogOn("bob", bobGot);
            LogOn("carol", carolGot);
            bob.Close();
            // This reads the events without waiting, so they must already have fired when LogOn
            // and Close return. Bob raises a friend event and then a groupmate event. Carol is
            // only a groupmate, so she raises only the groupmate event.
            Assert.Equal(new[] { "friend+ bob", "mate+ bob", "mate+ carol", "friend- bob", "mate- bob" }, seen.ToArray());

            group.Broadcast("team", 1, B("all"));
            alice.CustomOuter.BroadcastInGroup("team", 2, B("again"));
            Assert.Equal("broadcast alice team 1 all", carolGot.Next());
            Assert.Equal("broadcast alice team 2 again", carolGot.Next());
            hub.Broadcast("team", 3, B("notice"));
            Assert.Equal("server-broadcast team 3 notice", aliceGot.Next());
            Assert.Equal("server-broadcast team 3 notice", carolGot.Next());
            // Broadcasts skip the sender, and offline bob gets nothing. Alice only sees the
            // server's broadcast.
            Assert.Empty(aliceGot.Got);
            Assert.Empty(bobGot.Got);
        }

        [Fact]
        public void FileArrivesByteForByteWithProgressOnBothSides()
        {
            IImClientEngine alice = LogOn("alice"), bob = LogOn("bob");
            byte[] data = new byte[100000];
            // The fixed seed makes the payload the same on every run.
            new Random(1).NextBytes(data);
            string source = Path.GetTempFileName(), target = Path.GetTempFileName();
            File.WriteAllBytes(source, data);
            IImFileOutter sender = alice.FileOuter, accepter = bob.FileOuter;
            sender.Initialize("alice");
            Assert.True(sender.Initialized);
            string offered = null, sendProgress = null, receiveProgress = null;
            ManualResetEvent accepted = new ManualResetEvent(false), sent = new ManualResetEvent(false), received = new ManualResetEvent(false);
            accepter.FileRequestReceived += (id, from, name, size, resumed, comment) =>
            {
                offered = from + " " + name + " " + size + " " + comment;
                // The target is an existing empty temp file. The byte comparison at the end shows
                // the received data replaces it.
                accepter.BeginReceiveFile(id, target);
            };
            sender.FileResponseReceived += (p, ok) => { if (ok) accepted.Set(); };
            sender.FileSendingEvents.FileTransProgress += (id, total, done) => sendProgress = done + "/" + total;
            accepter.FileReceivingEvents.FileTransProgress += (id, total, done) => receiveProgress = done + "/" + total;
            sender.FileSendingEvents.FileTransCompleted += p => sent.Set();
            accepter.FileReceivingEvents.FileTransCompleted += p => received.Set();

            string projectID;
            // 100000 bytes in packages of 4096 gives 24 full packages and a last one of 1696
            // bytes.
            sender.BeginSendFile("bob", source, "take it", new ImSendingFileParas { FilePackageSize = 4096 }, out projectID);
            Wait(accepted);
            Wait(sent);
            Wait(received);
            Assert.Equal("alice " + Path.GetFileName(source) + " 100000 take it", offered);
            Assert.Equal("100000/100000", sendProgress);
            Assert.Equal("100000/100000", receiveProgress);
            Assert.Equal(data, File.ReadAllBytes(target));
            // A completed project is no longer listed as transferring.
            Assert.Null(sender.GetTransferingProject(projectID));
        }

        [Fact]
        public void RejectedAndCancelledTransfersRaiseTheirEvents()
        {
            IImClientEngine alice = LogOn("alice"), bob = LogOn("bob");
            string source = Path.GetTempFileName(), folder = Directory.CreateDirectory(source + ".in").FullName;
            File.WriteAllBytes(source, new byte[50000]);
            IImFileOutter sender = alice.FileOuter, accepter = bob.FileOuter;
            bool reject = true;
            accepter.FileRequestReceived += (id, from, name, size, resumed, comment) =>
            {
                // One handler serves both sends. The flag switches it from rejecting to receiving
                // into the folder.
                if (reject) accepter.RejectFile(id); else accepter.BeginReceiveFile(id, folder);
            };
            BlockingCollection<string> responses = new BlockingCollection<string>();
            sender.FileResponseReceived += (p, ok) => responses.Add(p.ProjectName + " " + ok);
            string projectID;
            sender.BeginSendFile("bob", source, "", out projectID);
            Assert.Equal(Path.GetFileName(source) + " False", responses.Take());
            Assert.Empty(sender.GetTransferingAbout("bob"));

            reject = false;
            ManualResetEvent sendStopped = new ManualResetEvent(false), receiveStopped = new ManualResetEvent(false);
            // Both values start as InnerError, so if the matching event never sets them, the
            // asserts below fail.
            ImFileTransDisrupttedType senderSaw = ImFileTransDisrupttedType.InnerError, accepterSaw = ImFileTransDisrupttedType.InnerError;
            // The sender cancels on its first progress report. With 50000 bytes in packages of
            // 1000 there are 50 packages, so the transfer stops partway through.
            sender.FileSendingEvents.FileTransProgress += (id, total, done) => sender.CancelTransfering(id);
            sender.FileSendingEvents.FileTransDisruptted += (p, type) => { senderSaw = type; sendStopped.Set(); };
            accepter.FileReceivingEvents.FileTransDisruptted += (p, type) => { accepterSaw = type; receiveStopped.Set(); };
            sender.BeginSendFile("bob", source, "", new ImSendingFileParas { FilePackageSize = 1000 }, out projectID);
            Wait(sendStopped);
            Wait(receiveStopped);
            Assert.Equal(ImFileTransDisrupttedType.ActiveCancel, senderSaw);
            Assert.Equal(ImFileTransDisrupttedType.DestCancel, accepterSaw);
            // A cancelled receive leaves no partial file in the target folder.
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void P2PChannelOpensToOnlineUserAndFailsToOfflineUser()
        {
            Recorder bobGot = new Recorder();
            IImClientEngine alice = LogOn("alice"), bob = LogOn("bob", bobGot);
            IImP2PController mine = alice.P2PController, theirs = bob.P2PController;
            BlockingCollection<string> seen = new BlockingCollection<string>();
            mine.P2PChannelOpened += s => seen.Add("alice opened " + s.DestUserID);
            theirs.P2PChannelOpened += s => seen.Add("bob opened " + s.DestUserID);
            theirs.P2PChannelClosed += s => seen.Add("bob closed " + s.DestUserID);
            mine.P2PConnectFailed += id => seen.Add("alice failed " + id);

            mine.P2PConnectAsyn("dave");
            Assert.Equal("alice failed dave", seen.Take());
            mine.P2PConnectAsyn("bob");
            Assert.Equal(new[] { "alice opened bob", "bob opened alice" }, new[] { seen.Take(), seen.Take() });
            Assert.True(mine.IsP2PChannelExist("bob"));
            // P2PChannelIsBusy returns false for an idle channel and null when there is no channel
            // at all.
            Assert.Equal(false, mine.P2PChannelIsBusy("bob"));
            Assert.Null(mine.P2PChannelIsBusy("carol"));
            Assert.Equal("bob", mine.GetP2PChannelState("bob").DestUserID);
            Assert.Equal(new[] { "bob" }, mine.GetP2PChannelState().Keys);

            // Discard is chosen so that arrival proves the P2P channel itself carried the message.
            alice.CustomOuter.SendByP2PChannel("bob", 1, B("direct"), ImActionTypeOnNoP2PChannel.Discard);
            Assert.Equal("info alice 1 direct", bobGot.Next());
            alice.Close();
            Assert.Equal("bob closed alice", seen.Take());
            Assert.False(theirs.IsP2PChannelExist("alice"));
        }

        [Fact]
        public void LostServerIsRebuiltWhenItComesBackAndFailsOtherwise()
        {
            IImClientEngine alice = LogOn("alice");
            BlockingCollection<string> seen = new BlockingCollection<string>();
            alice.ConnectionInterrupted += () => seen.Add("interrupted");
            alice.ConnectionRebuildStart += () => seen.Add("start");
            alice.ConnectionRebuildSucceed += () => seen.Add("succeed");
            alice.ConnectionRebuildFailure += () => seen.Add("failure");
            alice.RelogonCompleted += r => seen.Add("relogon " + r.LogonResult);

            hub.Stop();
            Assert.False(alice.Connected);
            Assert.Equal(new[] { "interrupted", "start" }, new[] { seen.Take(), seen.Take() });
            // The new hub must use the same address and port, because the engine rebuilds its
            // connection to the endpoint it was initialized with.
            ServerHub again = ServerHub.Start(Ip, port);
            Assert.Equal(new[] { "succeed", "relogon Succeed" }, new[] { seen.Take(), seen.Take() });
            Assert.True(alice.Connected);

            again.Stop();
            string last = null;
            // Once no server returns, the engine may report other events before giving up. Those
            // events are skipped until "failure" arrives, within 5 seconds.
            Assert.True(SpinWait.SpinUntil(() => seen.TryTake(out last) && last == "failure", 5000));
            Assert.False(alice.Connected);
        }
    }
}
