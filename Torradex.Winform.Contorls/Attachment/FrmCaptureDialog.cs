using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// 摄像头拍照窗口：预览摄像头画面，每次拍照把当前画面存为 CaptureDirectory 下的一个文件
    /// </summary>
    internal class FrmCaptureDialog : Form
    {
        private readonly Panel pnlPreview;
        private readonly Label lblStatus;
        private readonly Button btnGrab;
        private readonly Button btnOk;
        private CaptureUtil _capture;

        public FrmCaptureDialog()
        {
            FileNames = new List<string>();
            Text = "摄像头";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(336, 320);

            pnlPreview = new Panel { Location = new Point(8, 8), Size = new Size(320, 240), BackColor = Color.Black };
            lblStatus = new Label { Location = new Point(8, 256), Size = new Size(320, 18) };
            btnGrab = new Button { Text = "拍照", Location = new Point(8, 284), Size = new Size(75, 24) };
            btnGrab.Click += btnGrab_Click;
            // OK and Cancel close the dialog through DialogResult, without handlers. OK starts
            // disabled until a photo exists.
            btnOk = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(172, 284), Size = new Size(75, 24), Enabled = false };
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(253, 284), Size = new Size(75, 24) };
            Controls.AddRange(new Control[] { pnlPreview, lblStatus, btnGrab, btnOk, btnCancel });
            CancelButton = btnCancel;
        }

        /// <summary>
        /// 照片保存目录
        /// </summary>
        public string CaptureDirectory { get; set; }

        /// <summary>
        /// 拍下的照片文件
        /// </summary>
        public List<string> FileNames { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Started here rather than in the constructor, so the dialog and its preview panel are
            // already on screen.
            _capture = new CaptureUtil(pnlPreview);
            bool started;
            try
            {
                started = _capture.Start();
            }
            catch (DllNotFoundException)
            {
                // The capture window library is missing: there is no camera to open.
                started = false;
            }
            if (!started)
            {
                // Clearing _capture keeps OnFormClosed from stopping a capture that never started,
                // and disabling grab keeps btnGrab_Click from running without one.
                _capture = null;
                btnGrab.Enabled = false;
                lblStatus.Text = "未能打开摄像头";
            }
        }

        private void btnGrab_Click(object sender, EventArgs e)
        {
            // CaptureDirectory must be set before a grab; CreateDirectory also makes missing
            // parents.
            if (!Directory.Exists(CaptureDirectory))
            {
                Directory.CreateDirectory(CaptureDirectory);
            }
            // The name is a 17-digit timestamp down to milliseconds, so two grabs in the same
            // millisecond get the same name.
            string fileName = Path.Combine(CaptureDirectory, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bmp");
            _capture.GrabImage(fileName);
            FileNames.Add(fileName);
            // OK is enabled only after a photo, so closing with OK always leaves FileNames
            // non-empty.
            btnOk.Enabled = true;
            lblStatus.Text = string.Format("已拍照 {0} 张", FileNames.Count);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (_capture != null)
            {
                _capture.Stop();
            }
            base.OnFormClosed(e);
        }
    }
}
