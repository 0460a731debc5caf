using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// 上传、下载窗口：每个任务一行，依次在后台执行 LoadFileMethod 并显示进度，
    /// 成功后把结果交给任务的 Callback；全部成功后自动关闭，有失败时留下供查看
    /// </summary>
    internal class FrmLoadingWindow : Form
    {
        private readonly FileLoadType _loadType;
        private readonly List<LoadTaskItem> _taskItems = new List<LoadTaskItem>();
        private readonly Dictionary<LoadTaskItem, FileListItem> _rows = new Dictionary<LoadTaskItem, FileListItem>();
        private readonly FlowLayoutPanel pnlItems;
        private readonly Label lblStatus;
        private readonly Button btnCancel;
        private BackgroundWorker _worker;
        private int _current = -1;
        private int _failed;
        private string _lastError;
        private bool _cancelled;

        public FrmLoadingWindow(FileLoadType loadType)
        {
            _loadType = loadType;
            ShowMultiItem = true;
            Text = loadType == FileLoadType.Upload ? "上传文件" : "下载文件";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 240);

            pnlItems = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            Panel pnlBottom = new Panel { Dock = DockStyle.Bottom, Size = new Size(ClientSize.Width, 36) };
            lblStatus = new Label { AutoSize = false, Location = new Point(8, 10), Size = new Size(270, 18) };
            btnCancel = new Button { Text = "取消", Location = new Point(295, 6), Size = new Size(75, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            btnCancel.Click += btnCancel_Click;
            pnlBottom.Controls.Add(lblStatus);
            pnlBottom.Controls.Add(btnCancel);
            Controls.Add(pnlItems);
            Controls.Add(pnlBottom);
        }

        /// <summary>
        /// 执行一个任务，在后台线程运行，返回交给任务 Callback 的结果
        /// </summary>
        public Func<LoadTaskItem, BackgroundWorker, DoWorkEventArgs, object> LoadFileMethod { get; set; }

        /// <summary>
        /// 是否为每个任务显示一行；否则只显示第一个任务，其余任务在后台一并执行
        /// </summary>
        public bool ShowMultiItem { get; set; }

        /// <summary>
        /// 不显示进度（文件大小未知）
        /// </summary>
        public bool HideProgress { get; set; }

        public void AppendItem(LoadTaskItem taskItem)
        {
            _taskItems.Add(taskItem);
        }

        public void AppendItems(IEnumerable<LoadTaskItem> taskItems)
        {
            _taskItems.AddRange(taskItems);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            pnlItems.SuspendLayout();
            foreach (LoadTaskItem taskItem in _taskItems)
            {
                if (!ShowMultiItem && _rows.Count > 0)
                    break;
                FileListItem row = new FileListItem(taskItem.FileName, FileLoadType.None);
                row.HideProgress = HideProgress;
                row.ItemType = _loadType;
                row.Width = pnlItems.ClientSize.Width - 6;
                row.Remove += (s, args) => RemoveTask(taskItem);
                _rows[taskItem] = row;
                pnlItems.Controls.Add(row);
            }
            pnlItems.ResumeLayout();
            RunNext();
        }

        /// <summary>
        /// 删除一行：未开始的任务不再执行，正在执行的任务被取消
        /// </summary>
        private void RemoveTask(LoadTaskItem taskItem)
        {
            int index = _taskItems.IndexOf(taskItem);
            if (index == _current && _worker != null && _worker.IsBusy)
            {
                _worker.CancelAsync();
                return;
            }
            if (index > _current)
            {
                _taskItems.RemoveAt(index);
            }
            pnlItems.Controls.Remove(_rows[taskItem]);
            _rows.Remove(taskItem);
            UpdateStatus();
        }

        private void RunNext()
        {
            _current++;
            UpdateStatus();
            if (_cancelled || _current >= _taskItems.Count)
            {
                Finish();
                return;
            }

            LoadTaskItem taskItem = _taskItems[_current];
            FileListItem row;
            _rows.TryGetValue(taskItem, out row);
            _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            _worker.DoWork += (s, e) => e.Result = LoadFileMethod(taskItem, (BackgroundWorker)s, e);
            _worker.ProgressChanged += (s, e) =>
            {
                UserState state = e.UserState as UserState;
                if (row != null && state != null)
                    row.CalculateSpeed(e.ProgressPercentage, state.LoadedBytesCount, state.TotalBytesLength);
            };
            _worker.RunWorkerCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    _failed++;
                    if (row != null) row.CalculateSpeed(true);
                    _lastError = e.Error.Message;
                }
                else if (e.Cancelled)
                {
                    if (row != null) row.CalculateSpeed(true);
                }
                else if (taskItem.Callback != null)
                {
                    taskItem.Callback(e.Result);
                }
                RunNext();
            };
            _worker.RunWorkerAsync();
        }

        private void UpdateStatus()
        {
            int done = Math.Min(Math.Max(_current, 0), _taskItems.Count);
            lblStatus.Text = string.Format("{0} / {1}", done, _taskItems.Count) + (_failed > 0 ? "，失败：" + _lastError : string.Empty);
        }

        private void Finish()
        {
            _worker = null;
            if (_failed == 0)
            {
                DialogResult = _cancelled ? DialogResult.Cancel : DialogResult.OK;
                Close();
            }
            else
            {
                btnCancel.Text = "关闭";
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (_worker != null && _worker.IsBusy)
            {
                _cancelled = true;
                _worker.CancelAsync();
            }
            else
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A running task is cancelled first; the window closes when it has stopped.
            if (_worker != null && _worker.IsBusy)
            {
                _cancelled = true;
                _worker.CancelAsync();
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
    }
}
