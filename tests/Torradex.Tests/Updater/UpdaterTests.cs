using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using ICSharpCode.SharpZipLib.Zip;
using Servers;
using TorraDex.Platform.UpdateLib;
using TorraDex.Platform.UpdateLib.Helper;
using Xunit;

namespace Torradex.Tests.Updater
{
    /// <summary>
    /// The updater's network check, download, unpack and start, against the stand-in download server.
    /// They run with the other window tests, alone: under load the check's 100 ms ping can miss.
    /// </summary>
    [Collection("WinForms")]
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder, deleted in
        /// Dispose.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));
        readonly string served;
        readonly int port = Hosts.FreePort();

        public UpdaterTests()
        {
            served = Directory.CreateDirectory(Path.Combine(dir, "served")).FullName;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string Url(string host = "127.0.0.1")
        {
            return "http://" + host + ":" + port + "/ClientDownSrv";
        }

        static void Zip(string path, params string[] names)
        {
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
                foreach (string name in names)
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    // Sizes are 5000 plus the name length, seeded by that length, so entries are
                    // repeatable and tell apart: "bin/sub/deep.dll" is 16 chars, giving 5016
                    // bytes.
                    byte[] data = new byte[5000 + name.Length];
                    new Random(name.Length).NextBytes(data);
                    zip.Write(data, 0, data.Length);
                }
        }

        [Fact]
        public void DownloadArrivesWholeAndTellsItIsDone()
        {
            byte[] data = new byte[300000];
            new Random(1).NextBytes(data);
            File.WriteAllBytes(Path.Combine(served, "f.bin"), data);
            DownFileHelper helper = new DownFileHelper();
            var events = new List<string>();
            helper.DownProcessChanged += (name, size, kb) => events.Add(name + " " + size + " " + kb);
            helper.DownProcessComplete += name => events.Add("done " + name);
            using (Hosts.Open("down", port, served))
            {
                helper.DownFile(Url(), "f.bin", data.Length, Path.Combine(dir, "target"));
                // A file the server lacks surfaces to the caller as a FaultException.
                Assert.ThrowsAny<FaultException>(() => helper.DownFile(Url(), "missing.bin", 0, dir));
            }
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "target", "f.bin")));
            // Under Mono the reply has arrived whole before it is read, so reading ends within the second after which
            // progress is told.
            Assert.Equal(new[] { "done f.bin" }, events);
        }

        [Fact]
        public void UnzipKeepsNestedFoldersAndRefusesEntriesOutsideTheTarget()
        {
            string zip = Path.Combine(dir, "a.zip");
            Zip(zip, "top.txt", "bin/sub/deep.dll", "bin/b.txt");
            ZipHelper.UnZipFile(zip, Path.Combine(dir, "out"));
            Assert.Equal(5000 + "bin/sub/deep.dll".Length, new FileInfo(Path.Combine(dir, "out", "bin", "sub", "deep.dll")).Length);
            Assert.True(File.Exists(Path.Combine(dir, "out", "top.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "out", "bin", "b.txt")));

            // File.Create truncates, so this replaces a.zip; "../evil.txt" would land in dir
            // beside out2.
            Zip(zip, "ok.txt", "../evil.txt");
            Assert.Throws<InvalidDataException>(() => ZipHelper.UnZipFile(zip, Path.Combine(dir, "out2")));
            Assert.False(File.Exists(Path.Combine(dir, "evil.txt")));
        }

        static Process Mono(string exe, string args, string workingDirectory)
        {
            // CodeBase is a file URI; LocalPath turns it into a path, quoted in case it holds
            // spaces.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + new Uri(exe).LocalPath + "\" " + args)
            {
                WorkingDirectory = workingDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            return Process.Start(info);
        }

        /// <summary>Runs the updater as a user would, in the test's folder, with the stand-in server started first
        /// when one is served; gives the updater's exit code and output.</summary>
        int Start(bool serve, out string output, params string[] urls)
        {
            // "served" is relative and resolves against dir, the server's working directory.
            Process server = serve ? Mono(typeof(Hosts).Assembly.CodeBase, "down " + port + " served", dir) : null;
            try
            {
                // Waiting for the server's first line keeps the updater from checking before the
                // server listens.
                if (server != null)
                    server.StandardOutput.ReadLine(); // "listening on ..."
                using (Process process = Mono(typeof(IndexForm).Assembly.CodeBase, string.Join(" ", urls), dir))
                {
                    // Output is read while waiting, so a full pipe cannot stall the child and make
                    // WaitForExit time out.
                    var read = process.StandardOutput.ReadToEndAsync();
                    Assert.True(process.WaitForExit(60000));
                    output = read.Result;
                    return process.ExitCode;
                }
            }
            finally
            {
                if (server != null)
                {
                    // The server is killed even when an assert above has thrown.
                    server.Kill();
                    server.Dispose();
                }
            }
        }

        [Fact]
        public void StartWithOneServerUnpacksTheMonitorAndFailsWhenItIsDownOrLacksIt()
        {
            string output;
            // No server: exit 1. With a server but no ImMonitor.zip: exit 1 with an update
            // failure.
            Assert.Equal(1, Start(false, out output, Url()));
            Assert.Contains("no update server answers", output);
            Assert.Equal(1, Start(true, out output, Url()));
            Assert.Contains("update failed: ", output);
            Zip(Path.Combine(served, "ImMonitor.zip"), "ImMonitor.exe", "lib/x.dll");
            Assert.Equal(0, Start(true, out output, Url()));
            Assert.Contains("server: " + Url(), output);
            // The zip unpacks into dir/ImMonitor with its nested folders kept.
            Assert.True(File.Exists(Path.Combine(dir, "ImMonitor", "ImMonitor.exe")));
            Assert.True(File.Exists(Path.Combine(dir, "ImMonitor", "lib", "x.dll")));
        }

        [Fact]
        public void StartChoosesTheFirstServerThatAnswers()
        {
            string output;
            Assert.Equal(1, Start(false, out output, Url("127.0.0.2"), Url()));
            Zip(Path.Combine(served, "ImMonitor.zip"), "ImMonitor.exe");
            // The first address does not answer; the second does and is used; the third is never
            // reached.
            Assert.Equal(0, Start(true, out output, Url("127.0.0.2"), Url(), Url("127.0.0.3")));
            // The newline shows the server line ends at the chosen address.
            Assert.Contains("server: " + Url() + "\n", output);
        }
    }
}
