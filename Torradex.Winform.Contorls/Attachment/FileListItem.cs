/*
 * A list row for one file that shows its icon, name and size and, for uploads and downloads, a
 * progress bar, a speed text and a delete picture. The owner feeds transfer progress through
 * CalculateSpeed, which switches the row between waiting, running, finished and failed states and
 * raises ProgressCompleted or, from the delete picture, Remove. Clicking selects the row and
 * clears Selected on every sibling FileListItem in the same parent. For rows whose ItemType is
 * None, clicking the name opens an inline editor that renames the file on disk when it loses
 * focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Torradex.Winform.Contorls.Util;
using Torradex.Winform.Contorls.Properties;
using System.IO;

namespace Torradex.Winform.Contorls.Attachment
{
    [ToolboxItem(false)]
    public partial class FileListItem : DevExpress.XtraEditors.XtraUserControl
    {
        private string _fileName;
        private FileLoadType _itemType;
        private bool _readonly = false;
        private bool _selected;
        private bool _showRemoveButtonOnloading = false;

        /// <summary>
        /// DateTime.MinValue marks that no progress sample has been taken yet; it is never reset,
        /// so later calls keep measuring from the last sample.
        /// </summary>
        private DateTime _lastTime = DateTime.MinValue;

        /// <summary>
        /// Bytes loaded at the last speed sample; the speed is the difference to this over the
        /// elapsed time.
        /// </summary>
        private long _lastSize = 0;
        internal event EventHandler Remove;
        internal event EventHandler ProgressCompleted;

        /// <summary>
        /// Set only through LoadFile, which also runs after a successful rename.
        /// </summary>
        internal string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// Read by the ItemType setter and by CalculateSpeed when they run, so it must be set
        /// before ItemType to change which bars that setter shows.
        /// </summary>
        [DefaultValue(false)]
        internal bool HideProgress
        {
            get;
            set;
        }

        [DefaultValue(FileLoadType.None)]
        internal FileLoadType ItemType
        {
            // Setting this lays out the right panel: 145 wide with the status text for Download
            // and Upload, 40 wide with all progress parts hidden otherwise.
            get
            {
                return _itemType;
            }
            set
            {
                _itemType = value;

                switch (value)
                {
                    case FileLoadType.Download:
                        {
                            lblSpeed.Text = "等待下载";
                            lblSpeed.Visible = true;
                            pnlRight.Width = 145;
                            if (!HideProgress)
                            {
                                progressBarControl1.Visible = true;
                                lblPercent.Visible = true;
                            }
                            else
                            {
                                progressBarControl1.Visible = false;
                                lblPercent.Visible = false;
                            }
                            break;
                        }
                    case FileLoadType.Upload:
                        {
                            lblSpeed.Text = "等待上传";
                            lblSpeed.Visible = true;
                            pnlRight.Width = 145;
                            if (!HideProgress)
                            {
                                progressBarControl1.Visible = true;
                                lblPercent.Visible = true;
                            }
                            else
                            {
                                progressBarControl1.Visible = false;
                                lblPercent.Visible = false;
                            }
                            break;
                        }
                    default:
                        {
                            progressBarControl1.Visible = false;
                            lblSpeed.Visible = false;
                            lblPercent.Visible = false;
                            pnlRight.Width = 40;
                            break;
                        }
                }

                // Any transfer row becomes non-renamable, and nothing here sets _readonly back to
                // false, even if ItemType is later set to None.
                if (_itemType != FileLoadType.None)
                {
                    _readonly = true;
                }
            }
        }

        [DefaultValue(false)]
        internal bool Selected
        {
            get
            {
                return _selected;
            }
            // Invalidate repaints the row so FileListItem_Paint applies the matching back colour.
            set
            {
                _selected = value;
                this.Invalidate();
            }
        }

        [DefaultValue(false)]
        internal bool ShowRemoveButtonOnloading
        {
            get
            {
                return _showRemoveButtonOnloading;
            }
            // When false, CalculateSpeed hides the delete picture while a transfer is running.
            set
            {
                _showRemoveButtonOnloading = value;
            }
        }

        public FileListItem(string fileName)
            : this(fileName, FileLoadType.None)
        {
        }

        /// <summary>
        /// ItemType is set before HideProgress can be assigned, so a Download or Upload row built
        /// here shows its progress bar.
        /// </summary>
        public FileListItem(string fileName, FileLoadType loadType)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            InitializeComponent();
            this.ItemType = loadType;
            LoadFile(fileName);
        }

        /// <summary>
        /// An empty or null name is stored but leaves the labels, icon and progress untouched;
        /// otherwise the size text is cleared and the progress reset to 0.
        /// </summary>
        public void LoadFile(string fileName)
        {
            _fileName = fileName;
            if (!string.IsNullOrEmpty(fileName))
            {
                lblSize.Text = "";
                string tip = lblName.Text = Path.GetFileName(fileName);
                lblName.ToolTip = picIcon.ToolTip = tip;
                picIcon.Image = SystemIcons.LargeImageList.Images[SystemIcons.GetImageIndex(fileName)];
                progressBarControl1.EditValue = 0;
            }
        }

        /// <summary>
        /// Raised with the row itself as sender, so the owner knows which item to drop.
        /// </summary>
        private void picDelete_Click(object sender, EventArgs e)
        {
            if (Remove != null)
            {
                this.Remove(this, e);
            }
        }

        /// <summary>
        /// Reports a failure; passed with false, the zeros would meet the loadSize &gt;= length
        /// test and report completion instead.
        /// </summary>
        internal void CalculateSpeed(bool isError)
        {
            CalculateSpeed(0, 0, 0, isError);
        }

        internal void CalculateSpeed(int progress, long loadSize, long length)
        {
            CalculateSpeed(progress, loadSize, length, false);
        }

        private void CalculateSpeed(int progress, long loadSize, long length, bool isError)
        {
            if (isError)
            {
                switch (_itemType)
                {
                    case FileLoadType.Upload:
                        {
                            lblSpeed.Text = "上传失败";
                            break;
                        }
                    case FileLoadType.Download:
                        {
                            lblSpeed.Text = "下载失败";
                            break;
                        }
                }

                // A failed row shows the plain progress bar again, frozen at its last value, with
                // the delete picture available.
                lblPercent.Visible = false;
                picDelete.Visible = true;
                marqueeProgressBarControl1.Visible = false;
                progressBarControl1.Visible = true;
            }
            else
            {
                if (!HideProgress)
                {
                    // A row counts as finished once loadSize reaches length, and ProgressCompleted
                    // is raised on every call that meets this.
                    if (loadSize >= length)
                    {
                        switch (_itemType)
                        {
                            case FileLoadType.Upload:
                                {
                                    lblSpeed.Text = "上传完成";
                                    break;
                                }
                            case FileLoadType.Download:
                                {
                                    lblSpeed.Text = "下载完成";
                                    break;
                                }
                        }

                        lblPercent.Visible = false;
                        picDelete.Visible = true;

                        if (ProgressCompleted != null)
                        {
                            this.ProgressCompleted(this, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        lblSize.Text = FileHelper.FormatFileSize(length);
                        // Integer percent of bytes done, e.g. 512 of 2048 gives 51200 / 2048 = 25.
                        progressBarControl1.EditValue = Convert.ToInt32((loadSize * 100) / length);

                        if (!_showRemoveButtonOnloading)
                        {
                            picDelete.Visible = false;
                        }

                        lblPercent.Visible = true;
                        // The first sample only shows the start text and records the baseline,
                        // since there is no interval to measure a speed over.
                        if (_lastTime == DateTime.MinValue)
                        {

                            switch (_itemType)
                            {
                                case FileLoadType.Download:
                                    {
                                        lblSpeed.Text = "开始下载";
                                        break;
                                    }
                                case FileLoadType.Upload:
                                    {
                                        lblSpeed.Text = "开始上传";
                                        break;
                                    }
                            }
                            _lastTime = DateTime.Now;
                            _lastSize = loadSize;
                        }
                        else
                        {
                            double seconds = DateTime.Now.Subtract(_lastTime).TotalSeconds;
                            // Speed and percent text change only after more than one second, e.g.
                            // 3145728 more bytes over 1.5 seconds gives 2097152 bytes per second.
                            if (seconds > 1)
                            {
                                lblSpeed.Text = FileHelper.FormatFileSize((loadSize - _lastSize) / seconds, true);
                                lblPercent.Text = progressBarControl1.EditValue + "%";
                                _lastTime = DateTime.Now;
                                _lastSize = loadSize;
                            }
                        }
                    }
                }
                else
                {
                    // With HideProgress set, an animated marquee replaces the percent bar, and
                    // only a running-state text is shown.
                    marqueeProgressBarControl1.Visible = true;
                    progressBarControl1.Visible = false;
                    picDelete.Visible = true;

                    switch (_itemType)
                    {
                        case FileLoadType.Download:
                            {
                                lblSpeed.Text = "正在下载中...";
                                break;
                            }
                        case FileLoadType.Upload:
                            {
                                lblSpeed.Text = "正在上传中...";
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// The back colour is chosen while painting; an unselected row takes its form's colour and
        /// keeps its current one when not yet on a form.
        /// </summary>
        private void FileListItem_Paint(object sender, PaintEventArgs e)
        {
            Form frm = this.FindForm();
             
            if (_selected)
            {
                this.BackColor = Color.FromArgb(122, 150, 223);
            }
            else
            {
                if (frm != null)
                {
                    this.BackColor = frm.BackColor;
                }
            }
        }

        /// <summary>
        /// Siblings are cleared through their Selected setter so each repaints; this row sets the
        /// field directly and invalidates itself.
        /// </summary>
        private void Select(bool isSelected)
        {
            if (this.Parent != null)
            {
                foreach (Control item in this.Parent.Controls)
                {
                    if (item is FileListItem && item != this)
                    {
                        (item as FileListItem).Selected = false;
                    }
                }
            }

            _selected = isSelected;
            this.Invalidate();
        }

        private void FileListItem_MouseDown(object sender, MouseEventArgs e)
        {
            Select(true);
        }

        /// <summary>
        /// Child controls forward their double-clicks to the row's own MouseDoubleClick, with the
        /// child's event arguments unchanged.
        /// </summary>
        private void FileListItem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// The editor shows the name without extension, so the extension is kept on rename; this
        /// label has its own handler, so clicking it does not select the row.
        /// </summary>
        private void lblName_MouseDown(object sender, MouseEventArgs e)
        {
            if (!_readonly)
            {
                lblName.Visible = false;
                btnOk.Visible = true;
                txtName.Visible = true;
                txtName.Text = Path.GetFileNameWithoutExtension(_fileName);
                txtName.Select();
            }
        }

        /// <summary>
        /// Setting e.Cancel keeps focus in the editor and leaves it open with the error text shown.
        /// </summary>
        private void txtName_Validating(object sender, CancelEventArgs e)
        {
            if (txtName.IsModified)
            {
                List<char> invalidFileNameChars = new List<char>(Path.GetInvalidFileNameChars());

                // A blank name after trimming, or any character from Path.GetInvalidFileNameChars,
                // is rejected.
                if (string.IsNullOrEmpty(txtName.Text.Trim()) || invalidFileNameChars.Exists((item) => { return txtName.Text.IndexOf(item) >= 0; }))
                {
                    txtName.ErrorText = "文件名非法";
                    e.Cancel = true;
                    return;
                }

                // The new path keeps the folder and the old extension, e.g. C:\a\report.docx with
                // " plan " typed becomes C:\a\plan.docx.
                string newFileName = System.IO.Path.Combine(Path.GetDirectoryName(FileName), txtName.Text.Trim() + Path.GetExtension(FileName));

                // The file itself, under the same name or another letter case, is no duplicate.
                if (System.IO.File.Exists(newFileName) && !string.Equals(newFileName, _fileName, StringComparison.OrdinalIgnoreCase))
                {
                    txtName.ErrorText = "存在重名文件";
                    e.Cancel = true;
                    return;
                }

                // A name that is not on disk is only renamed in the row, through LoadFile below.
                if (File.Exists(_fileName))
                {
                    try
                    {
                        File.Move(_fileName, newFileName);
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        // A locked, read-only or barred file keeps its name, as an invalid one does.
                        txtName.ErrorText = ex.Message;
                        e.Cancel = true;
                        return;
                    }
                }

                LoadFile(newFileName);
            }

            // Reached after a rename or when the text was not changed, switching back to the
            // label.
            lblName.Visible = true;
            txtName.Visible = false;
            btnOk.Visible = false;
        }

        /// <summary>
        /// Only restores the label view; the rename itself happens in txtName_Validating when focus
        /// leaves the text box.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            lblName.Visible = true;
            txtName.Visible = false;
            btnOk.Visible = false;
        }
    }
}
