namespace TorraDex.Platform.UpdateLib
{
    partial class IndexForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.networkConnectAscx1 = new TorraDex.Platform.UpdateLib.Ascx.NetworkConnectAscx();
            this.bgwDetectNet = new System.ComponentModel.BackgroundWorker();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblInfo.ForeColor = System.Drawing.Color.Blue;
            this.lblInfo.Location = new System.Drawing.Point(12, 49);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(256, 15);
            this.lblInfo.TabIndex = 1;
            this.lblInfo.Text = "正在检测网络...";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // networkConnectAscx1
            // 
            this.networkConnectAscx1.Dock = System.Windows.Forms.DockStyle.Top;
            this.networkConnectAscx1.Location = new System.Drawing.Point(0, 0);
            this.networkConnectAscx1.Name = "networkConnectAscx1";
            this.networkConnectAscx1.Size = new System.Drawing.Size(280, 46);
            this.networkConnectAscx1.TabIndex = 0;
            // 
            // bgwDetectNet
            // 
            this.bgwDetectNet.WorkerSupportsCancellation = true;
            this.bgwDetectNet.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwDetectNet_DoWork);
            this.bgwDetectNet.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwDetectNet_RunWorkerCompleted);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(88, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消检测";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // IndexForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(280, 99);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.networkConnectAscx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "IndexForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.IndexForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
        private TorraDex.Platform.UpdateLib.Ascx.NetworkConnectAscx networkConnectAscx1;
        private System.Windows.Forms.Label lblInfo;
        /// <summary>
        /// CancelAsync relies on WorkerSupportsCancellation being set in InitializeComponent;
        /// without it the call throws InvalidOperationException.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgwDetectNet;
        /// <summary>
        /// Placed at y=70, so it is cut off when the constructor shrinks the form to 70 pixels.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;

    }
}
