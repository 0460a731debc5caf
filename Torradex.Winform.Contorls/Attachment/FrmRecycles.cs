using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// 回收站窗口：列出已删除的文件，可恢复、下载、查看更新记录和属性、刷新
    /// </summary>
    internal class FrmRecycles : Form
    {
        private readonly FileManager _owner;
        private readonly FileListView lsvFiles;
        private readonly ToolStrip toolBar;
        private readonly ToolStripButton btnRecovery;
        private bool _readOnly;

        public FrmRecycles(FileManager owner)
        {
            _owner = owner;
            Text = "回收站";
            ShowInTaskbar = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 320);

            lsvFiles = new FileListView { Dock = DockStyle.Fill, LabelEdit = false, View = FileListViewMode.Details, FullRowSelect = true };
            lsvFiles.CustomPropertyDescriptor += (s, e) => { if (CustomPropertyDescriptor != null) CustomPropertyDescriptor(this, e); };
            toolBar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            btnRecovery = new ToolStripButton("恢复", Properties.Resources.imgUpdate, (s, e) => Raise(RecoveryFile, true));
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (ToolStrip strip in new ToolStrip[] { toolBar, menu })
            {
                strip.Items.Add(strip == toolBar ? btnRecovery : new ToolStripMenuItem("恢复", null, (s, e) => Raise(RecoveryFile, true)) { Name = "recovery" });
                strip.Items.Add(new ToolStripMenuItem("下载", Properties.Resources.imgDownload, (s, e) => Raise(DownloadFile, false)) { DisplayStyle = ToolStripItemDisplayStyle.ImageAndText });
                strip.Items.Add(new ToolStripMenuItem("更新记录", Properties.Resources.imgViewRecords, (s, e) => Raise(ViewUpdateLog, false)) { DisplayStyle = ToolStripItemDisplayStyle.ImageAndText });
                strip.Items.Add(new ToolStripMenuItem("属性", Properties.Resources.imgProperty, (s, e) => Raise(ViewProperties, false)) { DisplayStyle = ToolStripItemDisplayStyle.ImageAndText });
                strip.Items.Add(new ToolStripMenuItem("刷新", Properties.Resources.imgRefresh, (s, e) => { if (RefreshList != null) RefreshList(this, EventArgs.Empty); }) { DisplayStyle = ToolStripItemDisplayStyle.ImageAndText });
            }
            menu.Opening += (s, e) => menu.Items["recovery"].Visible = !ReadOnly;
            lsvFiles.ContextMenuStrip = menu;
            lsvFiles.ItemDoubleClick += (s, e) => Raise(ViewProperties, false);
            Controls.Add(lsvFiles);
            Controls.Add(toolBar);
        }

        /// <summary>
        /// 恢复文件
        /// </summary>
        public event EventHandler<AttachmentFileMoveEventArgs> RecoveryFile;

        /// <summary>
        /// 下载文件
        /// </summary>
        public event EventHandler<AttachmentFileMoveEventArgs> DownloadFile;

        /// <summary>
        /// 查看更新记录
        /// </summary>
        public event EventHandler<AttachmentFileMoveEventArgs> ViewUpdateLog;

        /// <summary>
        /// 查看属性
        /// </summary>
        public event EventHandler<AttachmentFileMoveEventArgs> ViewProperties;

        /// <summary>
        /// 自定义属性是否显示
        /// </summary>
        public event EventHandler<CustomPropertyDescriptorEventArgs> CustomPropertyDescriptor;

        /// <summary>
        /// 刷新列表
        /// </summary>
        public event EventHandler RefreshList;

        /// <summary>
        /// 只读时不能恢复
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; btnRecovery.Available = !value; }
        }

        public string FileKeyField
        {
            get { return lsvFiles.FileKeyField; }
            set { lsvFiles.FileKeyField = value; }
        }

        public string FileNameField
        {
            get { return lsvFiles.FileNameField; }
            set { lsvFiles.FileNameField = value; }
        }

        public string FileSizeField
        {
            get { return lsvFiles.FileSizeField; }
            set { lsvFiles.FileSizeField = value; }
        }

        /// <summary>
        /// 已删除文件的数据源
        /// </summary>
        public object DataSource
        {
            get { return lsvFiles.DataSource; }
            set
            {
                if (value == null)
                    lsvFiles.Items.Clear();
                lsvFiles.DataSource = value;
            }
        }

        /// <summary>
        /// 以选中项引发事件；恢复未取消时，恢复的项从本窗口的列表中移除
        /// </summary>
        private void Raise(EventHandler<AttachmentFileMoveEventArgs> handler, bool isRecovery)
        {
            if (handler == null || lsvFiles.SelectedItems.Count == 0 || (isRecovery && ReadOnly))
                return;
            ListViewItem[] items = new ListViewItem[lsvFiles.SelectedItems.Count];
            lsvFiles.SelectedItems.CopyTo(items, 0);
            AttachmentFileMoveEventArgs args = new AttachmentFileMoveEventArgs(items, _owner.SourceId, _owner.Arguments);
            handler(this, args);
            if (isRecovery && !args.Cancel)
            {
                foreach (ListViewItem item in items)
                {
                    lsvFiles.Items.Remove(item);
                }
            }
        }
    }
}
