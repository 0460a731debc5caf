namespace Torradex.Winform.Contorls.Attachment
{
    partial class FileListItem
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.picIcon = new DevExpress.XtraEditors.PictureEdit();
            this.lblName = new DevExpress.XtraEditors.LabelControl();
            this.lblSpeed = new DevExpress.XtraEditors.LabelControl();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.lblSize = new DevExpress.XtraEditors.LabelControl();
            this.lblPercent = new DevExpress.XtraEditors.LabelControl();
            this.pnlMain = new DevExpress.XtraEditors.PanelControl();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.txtName = new DevExpress.XtraEditors.TextEdit();
            this.pnlRight = new DevExpress.XtraEditors.PanelControl();
            this.pnlProgress = new DevExpress.XtraEditors.PanelControl();
            this.marqueeProgressBarControl1 = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.picDelete = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlRight)).BeginInit();
            this.pnlRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlProgress)).BeginInit();
            this.pnlProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(3, 3);
            this.picIcon.Name = "picIcon";
            this.picIcon.Properties.AllowFocused = false;
            this.picIcon.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picIcon.Properties.Appearance.Options.UseBackColor = true;
            this.picIcon.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picIcon.Properties.NullText = " ";
            this.picIcon.Properties.ReadOnly = true;
            this.picIcon.Properties.ShowMenu = false;
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.TabIndex = 0;
            this.picIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDoubleClick);
            this.picIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDown);
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblName.AutoEllipsis = true;
            this.lblName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblName.Location = new System.Drawing.Point(42, 4);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(101, 14);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "名称";
            this.lblName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblName_MouseDown);
            // 
            // lblSpeed
            // 
            this.lblSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSpeed.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.lblSpeed.Location = new System.Drawing.Point(6, 21);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(48, 14);
            this.lblSpeed.TabIndex = 2;
            this.lblSpeed.Text = "等待上传";
            this.lblSpeed.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDoubleClick);
            this.lblSpeed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDown);
            // 
            // progressBarControl1
            // 
            this.progressBarControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarControl1.Location = new System.Drawing.Point(6, 4);
            this.progressBarControl1.Name = "progressBarControl1";
            this.progressBarControl1.Size = new System.Drawing.Size(111, 12);
            this.progressBarControl1.TabIndex = 3;
            this.progressBarControl1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDoubleClick);
            this.progressBarControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDown);
            // 
            // lblSize
            // 
            this.lblSize.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.lblSize.Location = new System.Drawing.Point(42, 22);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(14, 14);
            this.lblSize.TabIndex = 2;
            this.lblSize.Text = "0K";
            this.lblSize.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDoubleClick);
            this.lblSize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDown);
            // 
            // lblPercent
            // 
            this.lblPercent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPercent.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.lblPercent.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblPercent.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblPercent.Location = new System.Drawing.Point(83, 20);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(34, 14);
            this.lblPercent.TabIndex = 2;
            this.lblPercent.Text = "  ";
            this.lblPercent.Visible = false;
            this.lblPercent.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDoubleClick);
            // 
            // pnlMain
            // 
            this.pnlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlMain.Controls.Add(this.btnOk);
            this.pnlMain.Controls.Add(this.txtName);
            this.pnlMain.Controls.Add(this.lblSize);
            this.pnlMain.Controls.Add(this.lblName);
            this.pnlMain.Controls.Add(this.picIcon);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(150, 38);
            this.pnlMain.TabIndex = 5;
            this.pnlMain.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDoubleClick);
            this.pnlMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDown);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(111, 0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(36, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "确定";
            this.btnOk.Visible = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(42, 1);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(65, 21);
            this.txtName.TabIndex = 3;
            this.txtName.Visible = false;
            this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.txtName_Validating);
            // 
            // pnlRight
            // 
            this.pnlRight.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlRight.Controls.Add(this.pnlProgress);
            this.pnlRight.Controls.Add(this.picDelete);
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRight.Location = new System.Drawing.Point(150, 0);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(150, 38);
            this.pnlRight.TabIndex = 6;
            this.pnlRight.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDoubleClick);
            this.pnlRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDown);
            // 
            // pnlProgress
            // 
            this.pnlProgress.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlProgress.Controls.Add(this.marqueeProgressBarControl1);
            this.pnlProgress.Controls.Add(this.progressBarControl1);
            this.pnlProgress.Controls.Add(this.lblPercent);
            this.pnlProgress.Controls.Add(this.lblSpeed);
            this.pnlProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlProgress.Location = new System.Drawing.Point(0, 0);
            this.pnlProgress.Name = "pnlProgress";
            this.pnlProgress.Size = new System.Drawing.Size(125, 38);
            this.pnlProgress.TabIndex = 5;
            this.pnlProgress.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDoubleClick);
            this.pnlProgress.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDown);
            // 
            // marqueeProgressBarControl1
            // 
            this.marqueeProgressBarControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.marqueeProgressBarControl1.EditValue = 0;
            this.marqueeProgressBarControl1.Location = new System.Drawing.Point(6, 4);
            this.marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
            this.marqueeProgressBarControl1.Size = new System.Drawing.Size(111, 12);
            this.marqueeProgressBarControl1.TabIndex = 4;
            this.marqueeProgressBarControl1.Visible = false;
            this.marqueeProgressBarControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileListItem_MouseDown);
            // 
            // picDelete
            // 
            this.picDelete.Dock = System.Windows.Forms.DockStyle.Right;
            this.picDelete.EditValue = global::Torradex.Winform.Contorls.Properties.Resources.imgDelete;
            this.picDelete.Location = new System.Drawing.Point(125, 0);
            this.picDelete.Name = "picDelete";
            this.picDelete.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picDelete.Properties.Appearance.Options.UseBackColor = true;
            this.picDelete.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picDelete.Properties.ReadOnly = true;
            this.picDelete.Properties.ShowMenu = false;
            this.picDelete.Size = new System.Drawing.Size(25, 38);
            this.picDelete.TabIndex = 4;
            this.picDelete.ToolTip = "删除";
            this.picDelete.Click += new System.EventHandler(this.picDelete_Click);
            // 
            // FileListItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlRight);
            this.Name = "FileListItem";
            this.Size = new System.Drawing.Size(300, 38);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FileListItem_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlRight)).EndInit();
            this.pnlRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlProgress)).EndInit();
            this.pnlProgress.ResumeLayout(false);
            this.pnlProgress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.PictureEdit picIcon;
        private DevExpress.XtraEditors.LabelControl lblName;
        private DevExpress.XtraEditors.LabelControl lblSpeed;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.PictureEdit picDelete;
        private DevExpress.XtraEditors.LabelControl lblSize;
        private DevExpress.XtraEditors.LabelControl lblPercent;
        private DevExpress.XtraEditors.PanelControl pnlMain;
        private DevExpress.XtraEditors.PanelControl pnlRight;
        private DevExpress.XtraEditors.TextEdit txtName;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.PanelControl pnlProgress;
        private DevExpress.XtraEditors.MarqueeProgressBarControl marqueeProgressBarControl1;
    }
}
