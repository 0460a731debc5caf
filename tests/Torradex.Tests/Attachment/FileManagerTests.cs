using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Torradex.Tests.Controls;
using Torradex.Winform.Contorls.Attachment;
using Xunit;

namespace Torradex.Tests.Attachment
{
    /// <summary>A stored file as a host keeps it.</summary>
    public class Doc
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string Note { get; set; }
    }

    [Collection("WinForms")]
    public class FileManagerTests : IDisposable
    {
        /// <summary>
        /// Reflection reaches private and static members because the tests drive the manager's
        /// private fields and handlers directly.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// A fresh folder per test instance keeps tests from seeing each other's files; Dispose
        /// deletes it with everything in it.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "fm-tests-" + Guid.NewGuid().ToString("N"));
        readonly List<Doc> _files = new List<Doc>();
        readonly List<Doc> _recycled = new List<Doc>();
        readonly FileManager _manager;
        readonly FileListView _list;
        readonly Form _form;
        int _loads;

        public FileManagerTests()
        {
            // With this context in place, work posted to the current context runs through this
            // thread's WinForms message loop.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // The files below are written straight into this folder, so the test relies on the
            // folder existing once CurrentDirectory is set.
            _manager = new FileManager { CurrentDirectory = Path.Combine(_dir, "local"), FileSizeField = "FileSize" };
            _list = (FileListView)Field(_manager, "lsvFiles");
            foreach (string name in new[] { "a.txt", "b.pdf" })
            {
                string path = Path.Combine(_manager.CurrentDirectory, name);
                File.WriteAllText(path, "content of " + name);
                // FileSize is fixed at 12, not the real length of the content (16 characters), so
                // the "12 B" check shows that the size comes from this field.
                _files.Add(new Doc { Id = name, FileName = path, FileSize = 12 });
            }
            // The recycled list comes first and the files second. The manager adds deleted records
            // to _recycled and removes restored ones, which the delete test reads back. _loads
            // counts every load, including the one from GetData below.
            _manager.LoadData += (s, e) => { _loads++; e.DataSource = new object[] { _recycled, _files }; };
            _form = new Form { Width = 600, Height = 400 };
            _manager.Dock = DockStyle.Fill;
            _form.Controls.Add(_manager);
            // The form is shown so that handles exist; item bounds, label editing and
            // ActiveControl depend on them.
            _form.Show();
            _manager.GetData("docs");
        }

        public void Dispose()
        {
            _form.Close();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// GetType finds only fields of the runtime type; private fields declared on a base class
        /// are not returned.
        /// </summary>
        static object Field(object target, string name) { return target.GetType().GetField(name, Any).GetValue(target); }

        static object Call(object target, string name, params object[] args)
        {
            // The first method with a matching name and argument count wins. A null argument
            // matches any parameter type, so overloads that differ only there can pick the wrong
            // one.
            MethodInfo method = target.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length
                && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok));
            return method.Invoke(target, args);
        }

        /// <summary>Clicks a toolbar or menu item of the manager, as its ToolStrip item does.</summary>
        void Click(string item) { Call(Field(_manager, item), "OnClick", new object[] { null }); }

        void Select(params string[] names)
        {
            // Every item not named is deselected, so each call replaces the whole selection.
            foreach (ListViewItem item in _list.Items) item.Selected = names.Contains(item.Text);
        }

        ListViewItem Item(string text) { return _list.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == text); }

        static object Task(string key, string fileName, object tag, long size)
        {
            Type type = typeof(FileManager).Assembly.GetType("Torradex.Winform.Contorls.Attachment.LoadTaskItem");
            // LoadTaskItem is not public, so it is built through its non-public constructor with
            // arguments in this order: key, file name, tag, size.
            return Activator.CreateInstance(type, Any, null, new object[] { key, fileName, tag, size }, null);
        }

        static IList Tasks(params object[] tasks)
        {
            // The list is typed to the tasks' runtime type so that ExecDownload gets the list type
            // it declares. At least one task is required.
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(tasks[0].GetType()));
            foreach (object task in tasks) list.Add(task);
            return list;
        }

        /// <summary>Acts on the dialog of the given class once it is shown (its modal loop keeps this timer going).</summary>
        static void WhenShown(string dialog, Action<Form> act)
        {
            // A WinForms timer ticks on the UI thread, and the dialog's modal loop keeps
            // dispatching ticks while the test is blocked in the call that opened it.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            Stopwatch watch = Stopwatch.StartNew();
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == dialog && f.Visible);
                // Polling goes on for up to 10 s. After that the timer stops without calling act,
                // and the test fails on its own assertions.
                if (form == null && watch.ElapsedMilliseconds < 10000) return;
                timer.Stop();
                if (form != null) act(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Answers Mono's open-file dialog with <paramref name="path"/>: its folder first, then the file. The folder the
        /// dialog remembers may be gone, and then it says so in a message box, which is closed. A dialog still open
        /// after 10 s is cancelled, so the test fails instead of waiting.
        /// </summary>
        static void ChooseFile(string path)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            Stopwatch watch = Stopwatch.StartNew();
            // Even steps type the folder and odd steps type the file path, so the typing
            // alternates between the two on each Open click.
            int step = 0;
            timer.Tick += (s, e) =>
            {
                Form[] shown = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                Form box = shown.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                Form dialog = shown.FirstOrDefault(f => f.GetType().Name == "DialogForm");
                if (box != null)
                    box.Close();
                else if (dialog == null || watch.ElapsedMilliseconds > 10000)
                {
                    if (dialog != null) dialog.Close();
                    // Before the first step, a missing dialog just means it is not shown yet. The
                    // timer stops once the dialog has gone after a step, or after the timeout.
                    if (dialog != null || step > 0 || watch.ElapsedMilliseconds > 10000) timer.Stop();
                }
                else
                {
                    // The dialog's second list box holds the typed file name.
                    All(dialog).OfType<ComboBox>().Where(c => c.Visible).OrderBy(c => c.Top).ElementAt(1).Text = step++ % 2 == 0 ? Path.GetDirectoryName(path) : path;
                    All(dialog).OfType<Button>().First(b => b.Text == "Open").PerformClick();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Depth-first, with each parent before its children; First and ElementAt in the tests
        /// choose by this order.
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child)) yield return grandChild;
            }
        }

        [Fact]
        public void GetDataListsTheFilesInEveryView()
        {
            // The recycle-bin entry is listed after the files.
            Assert.Equal(new[] { "a.txt", "b.pdf", "回收站" }, _list.Items.Cast<ListViewItem>().Select(i => i.Text));
            string[] views = { "barItemDetails", "barItemList", "barItemTile", "barItemThumbnail", "barItemIcon" };
            foreach (string view in views)
            {
                Click(view);
                // Each view's bar item carries its FileListViewMode in Tag.
                Assert.Equal(((DevExpress.XtraBars.BarItem)Field(_manager, view)).Tag, _list.View);
                Assert.Equal(3, _list.Items.Count);
            }
            // Sizes below 1 KB show in bytes; 2048 shows as "2.00 KB" and 4096 as "4.00 KB".
            Assert.Equal("12 B", Item("a.txt").SubItems["subItem_FileSize"].Text);
            Click("barItemSlide");
            Assert.Equal(FileListViewMode.Thumbnail, _list.View);
            Assert.True(((Control)Field(_manager, "imagePreview1")).Visible);
        }

        [Fact]
        public void SlideViewStepsThroughTheFilesAndOnlyThumbnailsAreDroppedOnUpdate()
        {
            ImageList thumbnails = (ImageList)Field(_list, "imageListThumbnail");
            Click("barItemSlide");
            // The count is taken after slide view has built the thumbnails. Updating an item in
            // icon view must neither add nor drop any.
            int count = thumbnails.Images.Count;
            Click("barItemIcon");
            _list.UpdateItem(new Doc { Id = "b.pdf", FileName = _files[1].FileName, FileSize = 20 }, Item("b.pdf"));
            Assert.Equal(count, thumbnails.Images.Count);

            Click("barItemSlide");
            Control preview = (Control)Field(_manager, "imagePreview1");
            Item("a.txt").Focused = true;
            Select("a.txt");
            // The preview's Tag holds the path of the file it shows, and Forward moves it to the
            // next file.
            Assert.Equal(_files[0].FileName, preview.Tag);
            Call(_manager, "imagePreview1_Forward", preview, EventArgs.Empty);
            Assert.Equal(_files[1].FileName, preview.Tag);
        }

        [Fact]
        public void UploadHandsTheHostEachFileAndListsTheResults()
        {
            string source = Path.Combine(_dir, "up.txt");
            File.WriteAllText(source, new string('u', 10000));
            string received = null;
            _manager.UploadFile += (s, e) =>
            {
                received = new StreamReader(e.Stream).ReadToEnd();
                // The record handed back in Current is what the manager lists. The uploaded file
                // is also expected in CurrentDirectory.
                e.Current = new Doc { Id = "up", FileName = Path.Combine(_manager.CurrentDirectory, "up.txt"), FileSize = received.Length };
            };
            Call(_manager, "ExecUpload", new object[] { new[] { source } });
            Assert.Equal(new string('u', 10000), received);
            Assert.NotNull(Item("up.txt"));
            Assert.True(File.Exists(Path.Combine(_manager.CurrentDirectory, "up.txt")));
        }

        [Fact]
        public void DownloadWritesTheHostsStreamAndRefreshLoadsAgain()
        {
            string target = Path.Combine(_dir, "down.txt");
            _manager.DownloadFile += (s, e) => e.Stream = new MemoryStream(new byte[] { 1, 2, 3 });
            Call(_manager, "ExecDownload", Tasks(Task("a.txt", target, _files[0], 3)), false);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(target));

            Click("barbtnRefresh");
            // One load comes from GetData in the constructor and one from Refresh.
            Assert.Equal(2, _loads);
        }

        [Fact]
        public void DeleteMovesFilesToTheRecycleBinAndItsDialogRestoresThem()
        {
            _manager.DeleteFile += (s, e) => { };
            Select("a.txt");
            Click("barbtnDelete");
            Assert.Null(Item("a.txt"));
            Assert.False(File.Exists(Path.Combine(_manager.CurrentDirectory, "a.txt")));
            // The record is moved into the host's recycled list handed over in LoadData.
            Assert.Equal(new[] { "a.txt" }, _recycled.Select(d => d.Id));

            List<string> restored = new List<string>();
            _manager.RecoveryFile += (s, e) => restored.AddRange(e.FileNames.Select(Path.GetFileName));
            // The handler is set before the dialog opens, because the modal dialog blocks
            // OpenFileRecycles until it closes.
            WhenShown("FrmRecycles", dialog =>
            {
                ListView recycleList = All(dialog).OfType<FileListView>().Single();
                recycleList.Items[0].Selected = true;
                All(dialog).OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().First(i => i.Text == "恢复").PerformClick();
                Assert.Empty(recycleList.Items);
                dialog.Close();
            });
            Call(_manager, "OpenFileRecycles");
            Assert.Equal(new[] { "a.txt" }, restored);
            Assert.NotNull(Item("a.txt"));
            Assert.Empty(_recycled);
        }

        [Fact]
        public void CancelledMovesKeepTheFilesAndCopiesGoToTheHostsFolder()
        {
            // Cancel leaves both selected items in place. NewDirectory chooses where the copies
            // go.
            _manager.MoveFile += (s, e) => e.Cancel = true;
            _manager.CopyFile += (s, e) => e.NewDirectory = _dir;
            Select("a.txt", "b.pdf");
            Click("barbtnMove");
            Assert.NotNull(Item("a.txt"));
            Assert.NotNull(Item("b.pdf"));

            Click("barbtnCopy");
            Assert.Equal("content of a.txt", File.ReadAllText(Path.Combine(_dir, "a.txt")));
            Assert.True(File.Exists(Path.Combine(_dir, "b.pdf")));
        }

        [Fact]
        public void RenamingInPlaceRenamesTheLocalCopyEvenWithoutAnEditHandler()
        {
            ListViewItem item = Item("a.txt");
            // No EditFile handler is attached, yet both the file on disk and the record's FileName
            // follow the new name.
            Call(_list, "OnAfterLabelEdit", new LabelEditEventArgs(item.Index, "c.txt"));
            Assert.Equal(Path.Combine(_manager.CurrentDirectory, "c.txt"), _files[0].FileName);
            Assert.True(File.Exists(_files[0].FileName));
            Assert.False(File.Exists(Path.Combine(_manager.CurrentDirectory, "a.txt")));
        }

        [Fact]
        public void RenamingInMonosIconViewEditorLeavesOutItsLineBreak()
        {
            // Mono's editor in icon view is multi-line: Enter leaves a line break at the end of the label.
            Item("a.txt").BeginEdit();
            // BeginEdit focuses the label editor, so it is the manager's ActiveControl.
            TextBox editor = (TextBox)_manager.ActiveControl;
            editor.Text = "c.txt\n";
            // Any message box raised during the rename is closed. If none appears, the timer gives
            // up after 10 s.
            WhenShown("MessageBoxForm", box => box.Close());
            UiHost.Raise(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.True(File.Exists(Path.Combine(_manager.CurrentDirectory, "c.txt")));
            Assert.NotNull(Item("c.txt"));
        }

        [Fact]
        public void ASecondClickOnAnItemThatRefusesRenamingStartsNoEdit()
        {
            // The window that takes the clicks on Mono's items holds its label editor.
            Item("b.pdf").BeginEdit();
            Control items = _manager.ActiveControl.Parent;
            // Escape ends the first edit; that edit was only needed to reach the window that takes
            // the clicks.
            UiHost.Raise(_manager.ActiveControl, "OnKeyDown", new KeyEventArgs(Keys.Escape));
            // Read-only makes BeforeLabelEdit refuse, as the read-only test checks.
            _manager.ReadOnly = true;
            ListViewItem item = Item("a.txt");
            Point middle = new Point(item.Bounds.X + item.Bounds.Width / 2, item.Bounds.Y + item.Bounds.Height / 2);
            UiHost.Raise(items, "OnMouseDown", UiHost.Click(middle));
            UiHost.Raise(items, "OnMouseUp", UiHost.Click(middle));
            // The button is let go while the label edit that BeforeLabelEdit refuses is ended.
            items.BeginInvoke(new Action(() => UiHost.Raise(items, "OnMouseUp", UiHost.Click(middle))));
            UiHost.Raise(items, "OnMouseDown", UiHost.Click(middle));
            // Pumping lets the queued mouse-up run while the refused edit is ended.
            UiHost.Pump(100);
            Assert.True(item.Selected);
        }

        [Fact]
        public void SlideCountTakesInUploadedFiles()
        {
            string source = Path.Combine(_dir, "up.txt");
            File.WriteAllText(source, "u");
            _manager.UploadFile += (s, e) => e.Current = new Doc { Id = "up", FileName = Path.Combine(_manager.CurrentDirectory, "up.txt"), FileSize = 1 };
            Click("barItemSlide");
            Call(_manager, "ExecUpload", new object[] { new[] { source } });
            // Three listed items plus the uploaded one.
            Assert.Equal(4, ((ImagePreview)Field(_manager, "imagePreview1")).ItemsLength);
        }

        [Fact]
        public void PropertiesDialogHandsItsEditsToTheHostOnlyOnOk()
        {
            Click("barItemDetails");
            List<string> edited = new List<string>();
            _manager.EditFile += (s, e) => edited.Add(((Doc)e.Current).Note);
            // The dialog is modal, so its handling is set up before each click. Only the
            // DialogResult differs between the two runs.
            Action<DialogResult> edit = result => WhenShown("FrmProperties", dialog =>
            {
                object shown = All(dialog).OfType<PropertyGrid>().Single().SelectedObject;
                System.ComponentModel.TypeDescriptor.GetProperties(shown)["Note"].SetValue(shown, "signed");
                dialog.DialogResult = result;
            });
            Select("a.txt");
            edit(DialogResult.Cancel);
            Click("barbtnProperty");
            Assert.Empty(edited);
            // On Cancel the record keeps its old Note and EditFile is not raised.
            Assert.Null(_files[0].Note);

            edit(DialogResult.OK);
            Click("barbtnProperty");
            Assert.Equal(new[] { "signed" }, edited);
            Assert.Equal("signed", Item("a.txt").SubItems["subItem_Note"].Text);
        }

        [Fact]
        public void ReplacingUploadsTheChosenFileOrCaptureUnderTheSameKeyAndUpdatesTheItem()
        {
            string source = Path.Combine(_dir, "a2.txt");
            File.WriteAllText(source, "version 2");
            string key = null;
            _manager.UploadFile += (s, e) =>
            {
                key = e.FileKey;
                e.Current = new Doc { Id = e.FileKey, FileName = Path.Combine(_manager.CurrentDirectory, Path.GetFileName(e.FileName)), FileSize = 9 };
            };
            Select("a.txt");
            ChooseFile(source);
            Click("barbtnUpdate");
            // The replacement is uploaded under the replaced item's key. The old item goes, the
            // new one takes its place, and the count stays at 3.
            Assert.Equal("a.txt", key);
            Assert.Null(Item("a.txt"));
            Assert.Equal("version 2", File.ReadAllText(Path.Combine(_manager.CurrentDirectory, "a2.txt")));
            Assert.Equal(3, _list.Items.Count);

            // A camera capture chosen from the Update menu. No camera here: the dialog is answered as if one
            // picture had been taken.
            string shot = Path.Combine(_dir, "shot.bmp");
            File.WriteAllText(shot, "frame");
            WhenShown("FrmCaptureDialog", dialog =>
            {
                ((List<string>)dialog.GetType().GetProperty("FileNames").GetValue(dialog)).Add(shot);
                dialog.DialogResult = DialogResult.OK;
            });
            Select("b.pdf");
            object capture = Field(_manager, "barbtnAddCapture");
            // A bar item's OnClick takes the link it was clicked through, here the one in the
            // Update menu.
            Call(capture, "OnClick", ((DevExpress.XtraBars.PopupMenu)Field(_manager, "popupMenuUpdate")).ItemLinks.Single(l => l.Item == capture));
            Assert.Equal("b.pdf", key);
            Assert.Null(Item("b.pdf"));
            Assert.Equal("frame", File.ReadAllText(Path.Combine(_manager.CurrentDirectory, "shot.bmp")));
            Assert.Equal(3, _list.Items.Count);
        }

        [Fact]
        public void UpdateLogDialogListsTheHostsVersions()
        {
            // The version is read from Note, so each Doc gives one row.
            _manager.UpdateFields = new UpdateLogFields { VersionCodeField = "Note" };
            _manager.LoadUpdateLog += (s, e) => e.DataSource = new List<Doc> { new Doc { Id = "a1", FileName = "/v/a.txt", Note = "1" }, new Doc { Id = "a2", FileName = "/v/a.txt", Note = "2" } };
            int rows = 0;
            WhenShown("FrmUpdateLog", dialog => { rows = All(dialog).OfType<ListView>().Single().Items.Count; dialog.Close(); });
            Call(_manager, "ViewUpdateLog", Item("a.txt"));
            Assert.Equal(2, rows);
        }

        [Fact]
        public void ReadOnlyRefusesRenamesAndHidesTheChangingCommands()
        {
            _manager.ReadOnly = true;
            LabelEditEventArgs args = new LabelEditEventArgs(Item("a.txt").Index);
            Call(_list, "OnBeforeLabelEdit", args);
            Assert.True(args.CancelEdit);
            ToolStrip bar = All(_manager).OfType<ToolStrip>().First();
            // Available reflects the item's own setting, whereas Visible is also false while the
            // tool strip itself is hidden.
            Assert.False(bar.Items.Cast<ToolStripItem>().First(i => i.Text == "上传").Available);
            Assert.False(bar.Items.Cast<ToolStripItem>().First(i => i.Text == "删除").Available);
        }

        [Fact]
        public void ThumbnailViewKeepsEachItemsImageWhenOneIsUpdated()
        {
            ImageList thumbnails = (ImageList)Field(_list, "imageListThumbnail");
            Click("barItemThumbnail");
            ListViewItem blank = _list.AppendItem(new Doc { Id = "x", FileName = "x.txt" });
            ListViewItem otherBlank = _list.AppendItem(new Doc { Id = "y", FileName = "y.txt" });
            Func<ListViewItem, string> image = item => thumbnails.Images.Keys[item.ImageIndex];

            _list.UpdateItem(new Doc { Id = "a.txt", FileName = _files[0].FileName, FileSize = 20 }, Item("a.txt"));
            _list.UpdateItem(new Doc { Id = "x", FileName = Path.Combine(_manager.CurrentDirectory, "x.txt"), FileSize = 1 }, blank);
            // Each item keeps its own image key after another item is updated. Items without a
            // real file use <blank>, and the empty recycle bin uses <recycleEmpty>.
            Assert.Equal(new[] { "a.txt", "b.pdf", "<blank>", "<recycleEmpty>", "x.txt" },
                new[] { Item("a.txt"), Item("b.pdf"), otherBlank, Item("回收站"), blank }.Select(image));
        }

        [Fact]
        public void FileListItemRenameTakesItsOwnNameAndKeepsTheEditorOnARefusedMove()
        {
            string path = Path.Combine(_manager.CurrentDirectory, "a.txt");
            FileListItem row = new FileListItem(path);
            Form form = UiHost.Show(row, 300, 40);
            try
            {
                TextBox editor = (TextBox)Field(row, "txtName");
                Func<string, bool> rename = name =>
                {
                    // A mouse-down on the label opens the editor, as a click does.
                    UiHost.Raise((Control)Field(row, "lblName"), "OnMouseDown", UiHost.Click(Point.Empty));
                    editor.Text = name;
                    // Modified is set so that Validating treats the typed text as changed.
                    editor.Modified = true;
                    System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
                    UiHost.Raise(editor, "OnValidating", args);
                    return !args.Cancel;
                };
                // A name typed without an extension keeps .txt. A change of case alone still
                // renames the file.
                Assert.True(rename("a"));
                Assert.True(rename("A"));
                Assert.Equal(new[] { "A.txt" }, Directory.GetFiles(_manager.CurrentDirectory, "*.txt").Select(Path.GetFileName));

                // A name the file system refuses, as it refuses a locked or read-only file.
                Assert.False(rename(new string('n', 300)));
                Assert.True(editor.Visible);
                Assert.True(File.Exists(Path.Combine(_manager.CurrentDirectory, "A.txt")));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ImageNamesFromNonAsciiTextDiffer()
        {
            Assert.NotEqual(Torradex.Winform.Contorls.Util.ImageBase64.GenerateMD5("图片"), Torradex.Winform.Contorls.Util.ImageBase64.GenerateMD5("照片"));
            // The lowercase hex MD5 of "abc".
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Torradex.Winform.Contorls.Util.ImageBase64.GenerateMD5("abc"));
        }

        [Fact]
        public void FileListViewBindsATableAndKeepsItsItemsInStep()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Id");
            table.Columns.Add("FileName");
            table.Columns.Add("FileSize", typeof(long));
            table.Rows.Add("1", "/docs/a.txt", 2048L);
            table.Rows.Add("2", "blank.txt", 0L);
            FileListView list = new FileListView { FileSizeField = "FileSize", View = FileListViewMode.Details };
            Form form = new Form();
            form.Controls.Add(list);
            form.Show();
            list.DataSource = table;

            Assert.True(list.IsValidFile(list.FindItemByFileName("/docs/a.txt")));
            // A row with size 0 and no folder in its name counts as no valid file.
            Assert.False(list.IsValidFile(list.FindItemByFileName("blank.txt")));
            DataRowView row = table.DefaultView[0];
            ListViewItem item = list.FindItemByFileName("/docs/a.txt");
            Assert.Equal("2.00 KB", item.SubItems["subItem_FileSize"].Text);

            table.Rows.Add("3", "/docs/c.txt", 10L);
            // The new file lands at index 1, ahead of the blank entry rather than at the end.
            Assert.Equal(1, list.AppendItem(table.DefaultView[2]).Index);

            row["FileName"] = "/docs/b.txt";
            row["FileSize"] = 4096L;
            list.EditItem(item, row);
            Assert.Equal(new[] { "b.txt", "4.00 KB" }, new[] { item.Text, item.SubItems["subItem_FileSize"].Text });

            list.Items[0].Selected = true;
            // Removing the item also deletes its bound row, which leaves two rows.
            list.RemoveItems(list.SelectedItems);
            Assert.Null(list.FindItemByFileName("/docs/b.txt"));
            Exception error = null;
            ThreadExceptionEventHandler handler = (s, e) => error = e.Exception;
            Application.ThreadException += handler;
            form.Close();
            // Exceptions raised while the closing form's messages are handled reach
            // ThreadException rather than the test, so they are caught there.
            Application.DoEvents();
            Application.ThreadException -= handler;
            Assert.Null(error);
            Assert.Equal(2, table.Rows.Count);
        }

        [Fact]
        public void FileListViewSetToTileBeforeBindingGivesRefreshedItemsTheirNewCells()
        {
            FileListView list = new FileListView { FileSizeField = "FileSize", View = FileListViewMode.Tile };
            Form form = new Form();
            form.Controls.Add(list);
            form.Show();
            try
            {
                list.DataSource = new List<Doc> { new Doc { Id = "1", FileName = "/docs/a.txt", FileSize = 2048 } };
                // The switch to Details happens after binding in Tile. Refreshed items must still
                // get cells for the Details columns.
                list.View = FileListViewMode.Details;
                ListViewItem item = list.AppendItem(new Doc { Id = "1", FileName = "/docs/a.txt", FileSize = 4096, Note = "seen" });
                Assert.Equal(new[] { "4.00 KB", "seen" }, new[] { item.SubItems["subItem_FileSize"].Text, item.SubItems["subItem_Note"].Text });
            }
            finally
            {
                form.Close();
            }
        }

        /// <summary>A file list that notes when it paints itself.</summary>
        class PaintedList : FileListView
        {
            public readonly List<string> Painted = new List<string>();

            protected override void OnPaint(PaintEventArgs e)
            {
                Painted.Add("list");
                base.OnPaint(e);
            }
        }

        [Fact]
        public void FileListViewPaintHandlersDrawOverTheListsOwnPainting()
        {
            PaintedList list = new PaintedList();
            list.Paint += (s, e) => list.Painted.Add("handler");
            Form form = UiHost.Show(list);
            try
            {
                list.Painted.Clear();
                list.Invalidate();
                list.Update();
                // The list's own painting runs first, and Paint handlers then draw over it.
                Assert.Equal(new[] { "list", "handler" }, list.Painted);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
