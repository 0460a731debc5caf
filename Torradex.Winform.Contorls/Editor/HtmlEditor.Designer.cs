namespace Torradex.Winform.Contorls.Editor
{
    partial class HtmlEditor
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.barTool = new DevExpress.XtraBars.Bar();
            this.barEditFont = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemFont = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
            this.barEditFontSize = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemFontSize = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barEditForeColor = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemForeColor = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.barCheckBold = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItalic = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckUnderline = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckNumbers = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckBullets = new DevExpress.XtraBars.BarCheckItem();
            this.barbtnOutdent = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnIndent = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckLeft = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckCenter = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckRight = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckHyperlink = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckPicture = new DevExpress.XtraBars.BarCheckItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barbtnCut = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnPaste = new DevExpress.XtraBars.BarButtonItem();
            this.webBrowserBody = new System.Windows.Forms.WebBrowser();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu();
            this.components.Add(this.barManager1);
            this.components.Add(this.popupMenu1);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFont)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemForeColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barTool});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barEditFont,
            this.barEditFontSize,
            this.barEditForeColor,
            this.barCheckBold,
            this.barCheckItalic,
            this.barCheckUnderline,
            this.barCheckNumbers,
            this.barCheckBullets,
            this.barbtnOutdent,
            this.barbtnIndent,
            this.barCheckLeft,
            this.barCheckCenter,
            this.barCheckRight,
            this.barCheckHyperlink,
            this.barCheckPicture,
            this.barbtnCut,
            this.barbtnCopy,
            this.barbtnPaste});
            this.barManager1.MaxItemId = 19;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemFont,
            this.repositoryItemFontSize,
            this.repositoryItemForeColor});
            // 
            // barTool
            // 
            this.barTool.BarName = "Tools";
            this.barTool.DockCol = 0;
            this.barTool.DockRow = 0;
            this.barTool.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barTool.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditFont),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditFontSize),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditForeColor),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckBold, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItalic),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckUnderline),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckNumbers, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckBullets),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnOutdent),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnIndent),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckLeft, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckCenter),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckRight),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckHyperlink, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckPicture)});
            this.barTool.OptionsBar.AllowQuickCustomization = false;
            this.barTool.OptionsBar.DrawDragBorder = false;
            this.barTool.OptionsBar.MultiLine = true;
            this.barTool.OptionsBar.UseWholeRow = true;
            this.barTool.Text = "Tools";
            // 
            // barEditFont
            // 
            this.barEditFont.Edit = this.repositoryItemFont;
            this.barEditFont.Id = 0;
            this.barEditFont.Name = "barEditFont";
            this.barEditFont.Width = 70;
            this.barEditFont.EditValueChanged += new System.EventHandler(this.barEditFont_EditValueChanged);
            // 
            // repositoryItemFont
            // 
            this.repositoryItemFont.AutoHeight = false;
            this.repositoryItemFont.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemFont.Name = "repositoryItemFont";
            // 
            // barEditFontSize
            // 
            this.barEditFontSize.Edit = this.repositoryItemFontSize;
            this.barEditFontSize.Id = 1;
            this.barEditFontSize.Name = "barEditFontSize";
            this.barEditFontSize.EditValueChanged += new System.EventHandler(this.barEditFontSize_EditValueChanged);
            // 
            // repositoryItemFontSize
            // 
            this.repositoryItemFontSize.AutoHeight = false;
            this.repositoryItemFontSize.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemFontSize.Name = "repositoryItemFontSize";
            this.repositoryItemFontSize.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // barEditForeColor
            // 
            this.barEditForeColor.Edit = this.repositoryItemForeColor;
            this.barEditForeColor.Id = 2;
            this.barEditForeColor.Name = "barEditForeColor";
            this.barEditForeColor.EditValueChanged += new System.EventHandler(this.barEditForeColor_EditValueChanged);
            // 
            // repositoryItemForeColor
            // 
            this.repositoryItemForeColor.AutoHeight = false;
            this.repositoryItemForeColor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemForeColor.Name = "repositoryItemForeColor";
            // 
            // barCheckBold
            // 
            this.barCheckBold.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgBold;
            this.barCheckBold.Hint = "加粗";
            this.barCheckBold.Id = 3;
            this.barCheckBold.Name = "barCheckBold";
            this.barCheckBold.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckBold_ItemClick);
            // 
            // barCheckItalic
            // 
            this.barCheckItalic.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgItalic;
            this.barCheckItalic.Hint = "倾斜";
            this.barCheckItalic.Id = 4;
            this.barCheckItalic.Name = "barCheckItalic";
            this.barCheckItalic.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItalic_ItemClick);
            // 
            // barCheckUnderline
            // 
            this.barCheckUnderline.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgUnderline;
            this.barCheckUnderline.Hint = "下划线";
            this.barCheckUnderline.Id = 5;
            this.barCheckUnderline.Name = "barCheckUnderline";
            this.barCheckUnderline.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckUnderline_ItemClick);
            // 
            // barCheckNumbers
            // 
            this.barCheckNumbers.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgNumbers;
            this.barCheckNumbers.Hint = "编号";
            this.barCheckNumbers.Id = 6;
            this.barCheckNumbers.Name = "barCheckNumbers";
            this.barCheckNumbers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckNumbers_ItemClick);
            // 
            // barCheckBullets
            // 
            this.barCheckBullets.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgBullets;
            this.barCheckBullets.Hint = "项目符号";
            this.barCheckBullets.Id = 7;
            this.barCheckBullets.Name = "barCheckBullets";
            this.barCheckBullets.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckBullets_ItemClick);
            // 
            // barbtnOutdent
            // 
            this.barbtnOutdent.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgOutdent;
            this.barbtnOutdent.Hint = "减少缩进量";
            this.barbtnOutdent.Id = 8;
            this.barbtnOutdent.Name = "barbtnOutdent";
            this.barbtnOutdent.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnOutdent_ItemClick);
            // 
            // barbtnIndent
            // 
            this.barbtnIndent.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgIndent;
            this.barbtnIndent.Hint = "增加缩进量";
            this.barbtnIndent.Id = 9;
            this.barbtnIndent.Name = "barbtnIndent";
            this.barbtnIndent.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnIndent_ItemClick);
            // 
            // barCheckLeft
            // 
            this.barCheckLeft.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgLeft;
            this.barCheckLeft.Hint = "左对齐";
            this.barCheckLeft.Id = 10;
            this.barCheckLeft.Name = "barCheckLeft";
            this.barCheckLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckLeft_ItemClick);
            // 
            // barCheckCenter
            // 
            this.barCheckCenter.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgCenter;
            this.barCheckCenter.Hint = "居中";
            this.barCheckCenter.Id = 11;
            this.barCheckCenter.Name = "barCheckCenter";
            this.barCheckCenter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckCenter_ItemClick);
            // 
            // barCheckRight
            // 
            this.barCheckRight.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgRight;
            this.barCheckRight.Hint = "右对齐";
            this.barCheckRight.Id = 12;
            this.barCheckRight.Name = "barCheckRight";
            this.barCheckRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckRight_ItemClick);
            // 
            // barCheckHyperlink
            // 
            this.barCheckHyperlink.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgHyperlink;
            this.barCheckHyperlink.Hint = "插入超链接";
            this.barCheckHyperlink.Id = 13;
            this.barCheckHyperlink.Name = "barCheckHyperlink";
            this.barCheckHyperlink.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckHyperlink_ItemClick);
            // 
            // barCheckPicture
            // 
            this.barCheckPicture.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgPicture;
            this.barCheckPicture.Hint = "插入图片";
            this.barCheckPicture.Id = 14;
            this.barCheckPicture.Name = "barCheckPicture";
            this.barCheckPicture.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckPicture_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(384, 69);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 251);
            this.barDockControlBottom.Size = new System.Drawing.Size(384, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 69);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 182);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(384, 69);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 182);
            // 
            // barbtnCut
            // 
            this.barbtnCut.Caption = "剪切";
            this.barbtnCut.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgCut;
            this.barbtnCut.Id = 16;
            this.barbtnCut.Name = "barbtnCut";
            this.barbtnCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnCut_ItemClick);
            // 
            // barbtnCopy
            // 
            this.barbtnCopy.Caption = "复制";
            this.barbtnCopy.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgCopy;
            this.barbtnCopy.Id = 17;
            this.barbtnCopy.Name = "barbtnCopy";
            this.barbtnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnCopy_ItemClick);
            // 
            // barbtnPaste
            // 
            this.barbtnPaste.Caption = "粘贴";
            this.barbtnPaste.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgPaste;
            this.barbtnPaste.Id = 18;
            this.barbtnPaste.Name = "barbtnPaste";
            this.barbtnPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnPaste_ItemClick);
            // 
            // webBrowserBody
            // 
            this.webBrowserBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserBody.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserBody.Location = new System.Drawing.Point(0, 69);
            this.webBrowserBody.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserBody.Name = "webBrowserBody";
            this.webBrowserBody.Size = new System.Drawing.Size(384, 182);
            this.webBrowserBody.TabIndex = 5;
            this.webBrowserBody.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowserBody_DocumentCompleted);
            this.webBrowserBody.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowserBody_PreviewKeyDown);
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnCut),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnPaste)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // HtmlEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowserBody);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "HtmlEditor";
            this.Size = new System.Drawing.Size(384, 251);
            this.Load += new System.EventHandler(this.HtmlEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFont)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemForeColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar barTool;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.WebBrowser webBrowserBody;
        private DevExpress.XtraBars.BarEditItem barEditFont;
        private DevExpress.XtraEditors.Repository.RepositoryItemFontEdit repositoryItemFont;
        private DevExpress.XtraBars.BarEditItem barEditFontSize;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemFontSize;
        private DevExpress.XtraBars.BarEditItem barEditForeColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemForeColor;
        private DevExpress.XtraBars.BarCheckItem barCheckBold;
        private DevExpress.XtraBars.BarCheckItem barCheckItalic;
        private DevExpress.XtraBars.BarCheckItem barCheckUnderline;
        private DevExpress.XtraBars.BarCheckItem barCheckNumbers;
        private DevExpress.XtraBars.BarCheckItem barCheckBullets;
        private DevExpress.XtraBars.BarButtonItem barbtnOutdent;
        private DevExpress.XtraBars.BarButtonItem barbtnIndent;
        private DevExpress.XtraBars.BarCheckItem barCheckLeft;
        private DevExpress.XtraBars.BarCheckItem barCheckCenter;
        private DevExpress.XtraBars.BarCheckItem barCheckRight;
        private DevExpress.XtraBars.BarCheckItem barCheckHyperlink;
        private DevExpress.XtraBars.BarCheckItem barCheckPicture;
        private DevExpress.XtraBars.BarButtonItem barbtnCut;
        private DevExpress.XtraBars.BarButtonItem barbtnCopy;
        private DevExpress.XtraBars.BarButtonItem barbtnPaste;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
    }
}
