using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Util;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// 更新记录窗口：列出文件的各个版本（版本号、文件名、大小、修改人、修改时间），可下载选中的版本
    /// </summary>
    internal class FrmUpdateLog : Form
    {
        private readonly BindingSource bindingSource;
        private readonly ListView lsvVersions;
        private readonly Button btnDownload;

        public FrmUpdateLog(object dataSource)
        {
            Text = "更新记录";
            ShowInTaskbar = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 300);

            bindingSource = new BindingSource(dataSource, null);
            lsvVersions = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            lsvVersions.DoubleClick += (s, e) => Download();
            Panel pnlBottom = new Panel { Dock = DockStyle.Bottom, Size = new Size(ClientSize.Width, 36) };
            btnDownload = new Button { Text = "下载", Size = new Size(75, 24), Location = new Point(ClientSize.Width - 168, 6), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            btnDownload.Click += (s, e) => Download();
            Button btnClose = new Button { Text = "关闭", DialogResult = DialogResult.Cancel, Size = new Size(75, 24), Location = new Point(ClientSize.Width - 85, 6), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            pnlBottom.Controls.Add(btnDownload);
            pnlBottom.Controls.Add(btnClose);
            Controls.Add(lsvVersions);
            Controls.Add(pnlBottom);
            CancelButton = btnClose;
        }

        public string FileNameField { get; set; }

        public string FileKeyField { get; set; }

        public string FileSizeField { get; set; }

        /// <summary>
        /// 版本号、修改人、修改时间字段
        /// </summary>
        public UpdateLogFields UpdateFields { get; set; }

        /// <summary>
        /// 下载一个版本
        /// </summary>
        public Action<LoadTaskItem> DownloadFile { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateLogFields fields = UpdateFields ?? new UpdateLogFields();
            string[] columns = { fields.VersionCodeField, FileNameField, FileSizeField, fields.ModifyUserField, fields.ModifyDateField };
            string[] captions = { "版本", "文件名", "大小", "修改人", "修改时间" };
            int[] widths = { 60, 200, 80, 80, 130 };
            for (int i = 0; i < captions.Length; i++)
            {
                lsvVersions.Columns.Add(captions[i], widths[i]);
            }

            PropertyDescriptorCollection properties = bindingSource.GetItemProperties(null);
            foreach (object row in bindingSource)
            {
                ListViewItem item = new ListViewItem { Tag = row };
                for (int i = 0; i < columns.Length; i++)
                {
                    object value = Read(properties, row, columns[i]);
                    string cellText = Convert.ToString(value);
                    long size;
                    if (columns[i] == FileNameField)
                        cellText = Path.GetFileName(cellText);
                    else if (columns[i] == FileSizeField && long.TryParse(cellText, out size))
                        cellText = FileHelper.FormatFileSize(size);
                    if (i == 0) item.Text = cellText;
                    else item.SubItems.Add(cellText);
                }
                lsvVersions.Items.Add(item);
            }
            if (lsvVersions.Items.Count > 0)
                lsvVersions.Items[0].Selected = true;
        }

        private static object Read(PropertyDescriptorCollection properties, object row, string field)
        {
            PropertyDescriptor property = string.IsNullOrEmpty(field) ? null : properties.Find(field, true);
            return property == null ? null : property.GetValue(row);
        }

        /// <summary>
        /// 询问保存位置后下载选中的版本
        /// </summary>
        private void Download()
        {
            if (DownloadFile == null || lsvVersions.SelectedItems.Count == 0)
                return;
            object row = lsvVersions.SelectedItems[0].Tag;
            PropertyDescriptorCollection properties = bindingSource.GetItemProperties(null);
            string fileName = Convert.ToString(Read(properties, row, FileNameField));
            long size;
            if (!long.TryParse(Convert.ToString(Read(properties, row, FileSizeField)), out size))
                size = long.MinValue;

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "所有文件(*.*)|*.*";
            dlg.FileName = Path.GetFileName(fileName);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                DownloadFile(new LoadTaskItem(Convert.ToString(Read(properties, row, FileKeyField)), dlg.FileName, row, size));
            }
        }
    }
}
