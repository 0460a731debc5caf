using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using ESPlus.Rapid;
using Torradex.Platform.ImImpl;
using Torradex.Platform.ImInterface;
using Torradex.Platform.ImInterface.Handler;
using Torradex.Platform.ImInterface.Outter;

namespace Torradex.Examples
{
    static partial class Program
    {
        /// <summary>Starts an IM hub, logs two users on, exchanges a message, a query and a small file, and prints what each side received.</summary>
        static partial void Im(string[] args)
        {
            // The hub and every client below use the same address and port.
            ServerHub hub = ServerHub.Start("127.0.0.1", 4530);
            // Any user name passes with the password "secret".
            hub.VerifyUser = (user, password) => password == "secret";
            // Only alice lists bob as a friend.
            hub.Friends["alice"] = new List<string> { "bob" };

            IImClientEngine alice = new ImClientEngine(), bob = new ImClientEngine();
            IImFriendOuter aliceFriends = alice.FriendOuter;
            // Friend events are subscribed before log-on so that bob's log-on is seen.
            aliceFriends.FriendConnected += id => Console.WriteLine("alice: friend {0} is online", id);
            aliceFriends.FriendOffline += id => Console.WriteLine("alice: friend {0} went offline", id);
            Console.WriteLine("alice: log-on {0}", alice.Initialize("alice", "secret", "127.0.0.1", 4530, new ImPrintingHandler("alice")).LogonResult);
            // A separate engine carries the wrong password, so bob's own engine is untouched.
            Console.WriteLine("bob:   log-on with a wrong password {0}", new ImClientEngine().Initialize("bob", "guess", "127.0.0.1", 4530, new ImPrintingHandler("bob")).LogonResult);
            Console.WriteLine("bob:   log-on {0}", bob.Initialize("bob", "secret", "127.0.0.1", 4530, new ImPrintingHandler("bob")).LogonResult);

            alice.CustomOuter.Send("bob", 1, Encoding.UTF8.GetBytes("hello bob"));
            // Query waits for alice's handler, which answers "fine, thanks".
            byte[] answer = bob.CustomOuter.Query("alice", 2, Encoding.UTF8.GetBytes("how are you?"));
            Console.WriteLine("bob:   answer '{0}'", Encoding.UTF8.GetString(answer));

            string source = Path.Combine(Path.GetTempPath(), "im-example-sent.txt");
            string target = Path.Combine(Path.GetTempPath(), "im-example-received.txt");
            File.WriteAllText(source, "a small file from alice to bob");
            ManualResetEvent received = new ManualResetEvent(false);
            IImFileOutter bobFiles = bob.FileOuter, aliceFiles = alice.FileOuter;
            // File handlers are attached before the send starts so that no offer or completion is
            // missed.
            bobFiles.FileRequestReceived += (projectID, senderID, fileName, size, resumed, comment) =>
            {
                Console.WriteLine("bob:   {0} offers {1} ({2} bytes, '{3}'), accepted", senderID, fileName, size, comment);
                // Starting the receive into the target path accepts the offer.
                bobFiles.BeginReceiveFile(projectID, target);
            };
            aliceFiles.FileResponseReceived += (project, accepted) => Console.WriteLine("alice: {0} accepted {1}: {2}", project.AccepterID, project.ProjectName, accepted);
            aliceFiles.FileSendingEvents.FileTransCompleted += project => Console.WriteLine("alice: sent {0}", project.ProjectName);
            bobFiles.FileReceivingEvents.FileTransCompleted += project =>
            {
                Console.WriteLine("bob:   received {0} into {1}: '{2}'", project.ProjectName, project.LocalSavePath, File.ReadAllText(project.LocalSavePath));
                received.Set();
            };
            string sent;
            aliceFiles.BeginSendFile("bob", source, "the notes", out sent);
            // After 5 s the example goes on to shut down even if the file has not arrived.
            received.WaitOne(5000);

            // The clients close before the hub stops.
            bob.Close();
            alice.Close();
            hub.Stop();
        }

        /// <summary>Prints the custom messages that reach one user.</summary>
        class ImPrintingHandler : IImCustomizeHandler
        {
            readonly string name;

            public ImPrintingHandler(string name)
            {
                this.name = name;
            }

            public void HandleInformation(string sourceUserID, int informationType, byte[] info)
            {
                // Padding to six characters lines "bob:" up with "alice:".
                Console.WriteLine("{0} message {1} from {2}: '{3}'", (name + ":").PadRight(6), informationType, sourceUserID, Encoding.UTF8.GetString(info));
            }

            public byte[] HandleQuery(string sourceUserID, int informationType, byte[] info)
            {
                Console.WriteLine("{0} query {1} from {2}: '{3}'", (name + ":").PadRight(6), informationType, sourceUserID, Encoding.UTF8.GetString(info));
                return Encoding.UTF8.GetBytes("fine, thanks");
            }

            public void HandleInformationFromServer(int informationType, byte[] info) { }
            /// <summary>
            /// Queries from the server are answered with null.
            /// </summary>
            public byte[] HandleQueryFromServer(int informationType, byte[] info) { return null; }
            public void HandleBroadcast(string broadcasterID, string groupID, int broadcastType, byte[] info) { }
            public void HandleBroadcastFromServer(string groupID, int broadcastType, byte[] info) { }
        }
    }
}
