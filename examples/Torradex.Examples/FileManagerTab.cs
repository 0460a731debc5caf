using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Attachment;

namespace Torradex.Examples
{
    static partial class Program
    {
        /// <summary>One stored file: its key, the local path the manager shows, size and version.</summary>
        public class AttachmentRecord
        {
            public string Id { get; set; }
            public string FileName { get; set; }
            public long FileSize { get; set; }
            public int Version { get; set; }
            public string ModifyUser { get; set; }
            public DateTime ModifyDate { get; set; }
        }

        /// <summary>
        /// The FileManager tab: a small host keeps the "server" copies in a store folder under the temp directory and
        /// answers the manager's events; the manager's own folder holds the local copies.
        /// </summary>
        static Control FileManagerExample()
        {
            string root = Path.Combine(Path.GetTempPath(), "torradex-files");
            string store = Path.Combine(root, "store");
            string copies = Path.Combine(root, "copies");
            // CreateDirectory does nothing when the folder exists, so files from earlier runs stay
            // in the store.
            Directory.CreateDirectory(store);
            Directory.CreateDirectory(copies);
            FileManager manager = new FileManager { CurrentDirectory = Path.Combine(root, "local") };
            List<AttachmentRecord> files = new List<AttachmentRecord>();
            List<AttachmentRecord> recycled = new List<AttachmentRecord>();
            List<AttachmentRecord> history = new List<AttachmentRecord>();
            Func<string, string, AttachmentRecord> add = (name, text) =>
            {
                AttachmentRecord record = new AttachmentRecord { Id = Guid.NewGuid().ToString("N"), Version = 1, ModifyUser = Environment.UserName, ModifyDate = DateTime.Now };
                // The store names each file by its Id. FileName is only the local path the manager
                // shows.
                File.WriteAllText(Path.Combine(store, record.Id), text);
                record.FileName = Path.Combine(manager.CurrentDirectory, name);
                record.FileSize = new FileInfo(Path.Combine(store, record.Id)).Length;
                return record;
            };
            files.Add(add("notes.txt", "Meeting notes\n"));
            files.Add(add("report.pdf", "%PDF-1.4 placeholder\n"));
            files.Add(add("budget.xls", "placeholder workbook\n"));
            // A picture kept only in the store: thumbnail and slide views download it in the background.
            AttachmentRecord photo = add("photo.png", string.Empty);
            using (Bitmap bitmap = new Bitmap(320, 200))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.SkyBlue);
                g.FillEllipse(Brushes.Gold, 220, 30, 60, 60);
                g.FillRectangle(Brushes.ForestGreen, 0, 140, 320, 60);
                bitmap.Save(Path.Combine(store, photo.Id), System.Drawing.Imaging.ImageFormat.Png);
            }
            photo.FileSize = new FileInfo(Path.Combine(store, photo.Id)).Length;
            files.Add(photo);

            // These strings must match AttachmentRecord's property names.
            manager.FileKeyField = "Id";
            manager.FileNameField = "FileName";
            manager.FileSizeField = "FileSize";
            manager.UpdateFields = new UpdateLogFields { VersionCodeField = "Version", ModifyUserField = "ModifyUser", ModifyDateField = "ModifyDate" };
            manager.LoadData += (s, e) => e.DataSource = new object[] { recycled, files };
            manager.UploadFile += (s, e) =>
            {
                // A file key means the upload replaces that file with a new version.
                AttachmentRecord old = files.FirstOrDefault(f => f.Id == e.FileKey);
                // A replaced file keeps its Id and gets the next version number, so downloads by
                // key return the newest content.
                AttachmentRecord record = new AttachmentRecord { Id = old != null ? old.Id : Guid.NewGuid().ToString("N"), Version = old != null ? old.Version + 1 : 1,
                    ModifyUser = Environment.UserName, ModifyDate = DateTime.Now, FileName = Path.Combine(manager.CurrentDirectory, Path.GetFileName(e.FileName)) };
                if (old != null)
                {
                    // The old content is copied to Id + "." + version, for example "abc.2", before
                    // File.Create below truncates the stored file.
                    AttachmentRecord version = new AttachmentRecord { Id = old.Id + "." + old.Version, FileName = old.FileName, FileSize = old.FileSize, Version = old.Version, ModifyUser = old.ModifyUser, ModifyDate = old.ModifyDate };
                    File.Copy(Path.Combine(store, old.Id), Path.Combine(store, version.Id), true);
                    history.Add(version);
                    files.Remove(old);
                }
                using (FileStream target = File.Create(Path.Combine(store, record.Id)))
                    e.Stream.CopyTo(target);
                record.FileSize = new FileInfo(Path.Combine(store, record.Id)).Length;
                files.Add(record);
                e.Current = record;
                Console.WriteLine("file manager: uploaded " + record.FileName);
            };
            manager.DownloadFile += (s, e) =>
            {
                // The opened stream is handed to the manager and not disposed here.
                e.Stream = File.OpenRead(Path.Combine(store, e.FileKey));
                e.FileSize = e.Stream.Length;
                Console.WriteLine("file manager: downloading " + e.FileName);
            };
            manager.DeleteFile += (s, e) => Console.WriteLine("file manager: deleted " + string.Join(", ", e.FileNames));
            manager.RecoveryFile += (s, e) =>
            {
                // Each restored item's Tag carries its record, which goes back into the live list.
                foreach (ListViewItem item in e.ItemCollection) files.Add((AttachmentRecord)item.Tag);
                Console.WriteLine("file manager: restored " + string.Join(", ", e.FileNames));
            };
            manager.MoveFile += (s, e) => Console.WriteLine("file manager: moved out " + string.Join(", ", e.FileNames));
            manager.CopyFile += (s, e) =>
            {
                // Copies always go to the copies folder, whatever was chosen.
                e.NewDirectory = copies;
                Console.WriteLine("file manager: copying to " + copies);
            };
            manager.EditFile += (s, e) => Console.WriteLine("file manager: edited " + ((AttachmentRecord)e.Current).FileName);
            manager.LoadUpdateLog += (s, e) =>
            {
                AttachmentRecord current = (AttachmentRecord)e.Current;
                // For Id "abc" at version 3 this lists "abc.1", "abc.2", then the current record
                // last.
                e.DataSource = history.Where(h => h.Id.StartsWith(current.Id + ".")).Concat(new[] { current }).ToList();
            };
            manager.GetData("example-folder");
            return manager;
        }
    }
}
