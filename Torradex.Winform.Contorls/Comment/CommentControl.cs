/*
 * Shows a list of comments in an embedded WebBrowser page and lets the user write new ones in an
 * HTML editor docked below it. On Load it writes a versioned jqComment.js and a comment.html
 * template into a Templates folder beside the program and navigates the browser to that page.
 * Loaded data passes through OnLoadData, which rewrites each comment's HTML, and then through
 * OnExecCompleted, which clears the page and pushes each comment into it by calling the page's
 * appendComment script. A submission is cleaned in btnSubmit_Click and handed to GetDataAsync with
 * OnSubmitComment. OnSubmitComment turns local images into data URIs, raises SubmitComment, and
 * reformats the content for display; the CommentControlEventArgs branch of OnExecCompleted then
 * appends that single comment. Labels, filters and the condition combo share the dictionaries
 * _dictLabels and _dictFilters and the key list _lsFilterKeys.
 */
using DevExpress.XtraEditors.Controls;
using Torradex.Winform.Contorls.Loader;
using Torradex.Winform.Contorls.Util;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System.Web;
using System.Xml;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Torradex.Winform.Contorls.Editor;
using Torradex.Winform.Contorls.Properties;
using System.ComponentModel;

namespace Torradex.Winform.Contorls.Comment
{
    /// <summary>
    /// 用户评论组件
    /// </summary>
    public class CommentControl : LoadPanelContainer
    {
        #region 成员

        #region 自动生成字段成员

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser webBrowserComment;
        private Torradex.Winform.Contorls.Editor.HtmlEditor htmlEditor1;
        private DevExpress.XtraEditors.PanelControl pnlSubmit;
        private DevExpress.XtraEditors.SimpleButton btnSubmit;
        private DevExpress.XtraEditors.RadioGroup rgpCommentType;
        private DevExpress.XtraLayout.LayoutControl lccCaption;
        private DevExpress.XtraLayout.LayoutControlGroup lcgCaption;
        private DevExpress.XtraEditors.PanelControl pnlMain;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelEditor;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        private DevExpress.XtraEditors.PanelControl pnlTop;
        private DevExpress.XtraEditors.SimpleButton btnRefresh;
        private System.Windows.Forms.Timer timer1;
        private DevExpress.XtraEditors.ImageComboBoxEdit cbxCondition;
        private DevExpress.XtraEditors.LabelControl lblGroupName;
        private DevExpress.XtraEditors.PanelControl pnlGroup;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

        #endregion

        #region 非自动生成字段成员

        /// <summary>
        /// Label name to displayed text. Keys are unique, and the count sets the header height in
        /// AppendLabel.
        /// </summary>
        private Dictionary<string, string> _dictLabels;
        /// <summary>
        /// Filter key to display text. Each key is also the value of a RadioGroupItem and of a
        /// cbxCondition item, and its text becomes the comment's GroupName on submit.
        /// </summary>
        private Dictionary<string, string> _dictFilters;
        /// <summary>
        /// 筛选条件键名列表
        /// </summary>
        private List<string> _lsFilterKeys = new List<string>();
        /// <summary>
        /// Set in Load to the Templates folder under the application base directory.
        /// </summary>
        private string _templateDirectory = string.Empty;
        /// <summary>
        /// Folder for image files decoded by FormatContent. When it is empty, Path.Combine yields
        /// the bare file name, which GetFullPath resolves against the current directory.
        /// </summary>
        private string _commentImageDirectory = string.Empty;
        private List<string> _lsImageCode = new List<string>();
        /// <summary>
        /// 评论html地址
        /// </summary>
        private string _commentHtmlFile = string.Empty;
        /// <summary>
        /// 图像是否编码
        /// </summary>
        private bool _isBase64Object = true;
        /// <summary>
        /// Backing field for IsGrouped. It drives group scrolling, the group argument sent to the
        /// page and the quoting behaviour.
        /// </summary>
        private bool _isGrouped = true;
        /// <summary>
        /// Every comment currently shown in the page. It is replaced on a full load and appended to
        /// on an incremental one, and the Comments getter sorts it in place.
        /// </summary>
        private List<CommentVo> _lsComments = null;

        #endregion

        #endregion

        #region 构造函数

        public CommentControl()
        {
            // Double buffering reduces flicker while child panels resize. UpdateStyles applies the
            // flags at once.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            // Must run before the following lines, which touch lccCaption, pnlTop and
            // webBrowserComment.
            InitializeComponent();

            _dictLabels = new Dictionary<string, string>();
            _dictFilters = new Dictionary<string, string>();
            _lsComments = new List<CommentVo>();
            // The header layout takes the skin's control colour, while pnlTop and pnlSubmit take
            // this control's BackColor. This overrides the White that the designer gives pnlTop.
            lccCaption.BackColor = UserSkin.GetSystemColor(UserSkinColors.Control);
            pnlTop.BackColor = pnlSubmit.BackColor = this.BackColor;

            // The WebBrowser exposes ObjectForScripting to page script as window.external, so the
            // page can call back into this control through ComScriptAccess.
            ComScriptAccess scriptAccess = new ComScriptAccess(this);
            webBrowserComment.ObjectForScripting = scriptAccess;

        }

        #endregion

        #region 组件设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two areas: pnlMain fills the control with the top bar above the browser, and
        /// dockPanelEditor docks at the bottom. Inside dockPanel1_Container, WinForms docks the
        /// last-added control first, so pnlSubmit takes the bottom, rgpCommentType then pnlGroup
        /// stack at the top, and htmlEditor1 fills what is left. timer1 ticks every 200 ms while
        /// RefreshData waits for the page.
        /// </summary>
        private void InitializeComponent()
        {
            this.lccCaption = new DevExpress.XtraLayout.LayoutControl();
            this.lcgCaption = new DevExpress.XtraLayout.LayoutControlGroup();
            this.pnlMain = new DevExpress.XtraEditors.PanelControl();
            this.webBrowserComment = new System.Windows.Forms.WebBrowser();
            this.pnlTop = new DevExpress.XtraEditors.PanelControl();
            this.cbxCondition = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.pnlSubmit = new DevExpress.XtraEditors.PanelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnSubmit = new DevExpress.XtraEditors.SimpleButton();
            this.rgpCommentType = new DevExpress.XtraEditors.RadioGroup();
            this.htmlEditor1 = new Torradex.Winform.Contorls.Editor.HtmlEditor();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager();
            this.dockPanelEditor = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.pnlGroup = new DevExpress.XtraEditors.PanelControl();
            this.lblGroupName = new DevExpress.XtraEditors.LabelControl();
            this.timer1 = new System.Windows.Forms.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.lccCaption)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgCaption)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).BeginInit();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbxCondition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSubmit)).BeginInit();
            this.pnlSubmit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rgpCommentType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.dockPanelEditor.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlGroup)).BeginInit();
            this.pnlGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // lccCaption
            // 
            this.lccCaption.AllowCustomizationMenu = false;
            this.lccCaption.AutoScroll = false;
            this.lccCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lccCaption.Location = new System.Drawing.Point(0, 0);
            this.lccCaption.Name = "lccCaption";
            this.lccCaption.Root = this.lcgCaption;
            this.lccCaption.Size = new System.Drawing.Size(272, 25);
            this.lccCaption.TabIndex = 1;
            this.lccCaption.Text = "layoutControl1";
            this.lccCaption.Visible = false;
            // 
            // lcgCaption
            // 
            this.lcgCaption.CustomizationFormText = "lcgCaption";
            this.lcgCaption.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.lcgCaption.GroupBordersVisible = false;
            this.lcgCaption.Location = new System.Drawing.Point(0, 0);
            this.lcgCaption.Name = "lcgCaption";
            this.lcgCaption.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            this.lcgCaption.Size = new System.Drawing.Size(272, 25);
            this.lcgCaption.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.lcgCaption.Text = "lcgCaption";
            this.lcgCaption.TextVisible = false;
            // 
            // pnlMain
            // 
            this.pnlMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlMain.Controls.Add(this.webBrowserComment);
            this.pnlMain.Controls.Add(this.pnlTop);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(272, 160);
            this.pnlMain.TabIndex = 2;
            // 
            // webBrowserComment
            // 
            this.webBrowserComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserComment.Location = new System.Drawing.Point(0, 25);
            this.webBrowserComment.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserComment.Name = "webBrowserComment";
            this.webBrowserComment.Size = new System.Drawing.Size(272, 135);
            this.webBrowserComment.TabIndex = 0;
            this.webBrowserComment.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowserComment_DocumentCompleted);
            // 
            // pnlTop
            // 
            this.pnlTop.Appearance.BackColor = System.Drawing.Color.White;
            this.pnlTop.Appearance.Options.UseBackColor = true;
            this.pnlTop.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlTop.Controls.Add(this.cbxCondition);
            this.pnlTop.Controls.Add(this.btnRefresh);
            this.pnlTop.Controls.Add(this.lccCaption);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(272, 25);
            this.pnlTop.TabIndex = 2;
            // 
            // cbxCondition
            // 
            this.cbxCondition.Location = new System.Drawing.Point(2, 2);
            this.cbxCondition.Name = "cbxCondition";
            this.cbxCondition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxCondition.Size = new System.Drawing.Size(100, 21);
            this.cbxCondition.TabIndex = 2;
            this.cbxCondition.Visible = false;
            this.cbxCondition.SelectedIndexChanged += new System.EventHandler(this.cbxCondition_SelectedIndexChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.Image = Torradex.Winform.Contorls.Properties.Resources.imgRefresh;
            this.btnRefresh.Location = new System.Drawing.Point(214, 2);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(54, 21);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "刷新";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // pnlSubmit
            // 
            this.pnlSubmit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlSubmit.Controls.Add(this.btnCancel);
            this.pnlSubmit.Controls.Add(this.btnSubmit);
            this.pnlSubmit.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSubmit.Location = new System.Drawing.Point(0, 185);
            this.pnlSubmit.Name = "pnlSubmit";
            this.pnlSubmit.Size = new System.Drawing.Size(266, 33);
            this.pnlSubmit.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(130, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(47, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "清空";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSubmit
            // 
            this.btnSubmit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSubmit.Location = new System.Drawing.Point(183, 5);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(75, 23);
            this.btnSubmit.TabIndex = 0;
            this.btnSubmit.Text = "发表评论";
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // rgpCommentType
            // 
            this.rgpCommentType.Dock = System.Windows.Forms.DockStyle.Top;
            this.rgpCommentType.Location = new System.Drawing.Point(0, 0);
            this.rgpCommentType.Name = "rgpCommentType";
            this.rgpCommentType.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgpCommentType.Properties.Appearance.Options.UseBackColor = true;
            this.rgpCommentType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgpCommentType.Properties.Columns = 1;
            this.rgpCommentType.Size = new System.Drawing.Size(266, 35);
            this.rgpCommentType.TabIndex = 1;
            this.rgpCommentType.Visible = false;
            // 
            // htmlEditor1
            // 
            this.htmlEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlEditor1.IsBase64Object = true;
            this.htmlEditor1.Location = new System.Drawing.Point(0, 64);
            this.htmlEditor1.Name = "htmlEditor1";
            this.htmlEditor1.Size = new System.Drawing.Size(266, 121);
            this.htmlEditor1.TabIndex = 0;
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PaintStyleName = "WindowsXP";
            // 
            // dockManager1
            // 
            this.dockManager1.Controller = this.barAndDockingController1;
            this.dockManager1.DockingOptions.FloatOnDblClick = false;
            this.dockManager1.DockingOptions.HideImmediatelyOnAutoHide = true;
            this.dockManager1.DockingOptions.ShowCloseButton = false;
            this.dockManager1.DockingOptions.ShowMaximizeButton = false;
            this.dockManager1.DockMode = DevExpress.XtraBars.Docking.Helpers.DockMode.VS2005;
            this.dockManager1.Form = this;
            this.dockManager1.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanelEditor});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // dockPanelEditor
            // 
            this.dockPanelEditor.Controls.Add(this.dockPanel1_Container);
            this.dockPanelEditor.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.dockPanelEditor.ID = new System.Guid("1547ddbe-b38e-49d3-888b-8e5547b0e4e2");
            this.dockPanelEditor.Location = new System.Drawing.Point(0, 160);
            this.dockPanelEditor.Name = "dockPanelEditor";
            this.dockPanelEditor.Options.AllowDockFill = false;
            this.dockPanelEditor.Options.AllowDockLeft = false;
            this.dockPanelEditor.Options.AllowDockRight = false;
            this.dockPanelEditor.Options.AllowDockTop = false;
            this.dockPanelEditor.Options.AllowFloating = false;
            this.dockPanelEditor.Options.FloatOnDblClick = false;
            this.dockPanelEditor.Options.ShowCloseButton = false;
            this.dockPanelEditor.Options.ShowMaximizeButton = false;
            this.dockPanelEditor.OriginalSize = new System.Drawing.Size(200, 242);
            this.dockPanelEditor.Size = new System.Drawing.Size(272, 242);
            this.dockPanelEditor.Text = "发表评论";
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.htmlEditor1);
            this.dockPanel1_Container.Controls.Add(this.pnlGroup);
            this.dockPanel1_Container.Controls.Add(this.rgpCommentType);
            this.dockPanel1_Container.Controls.Add(this.pnlSubmit);
            this.dockPanel1_Container.Location = new System.Drawing.Point(3, 21);
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            this.dockPanel1_Container.Size = new System.Drawing.Size(266, 218);
            this.dockPanel1_Container.TabIndex = 0;
            // 
            // pnlGroup
            // 
            this.pnlGroup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlGroup.Controls.Add(this.lblGroupName);
            this.pnlGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlGroup.Location = new System.Drawing.Point(0, 35);
            this.pnlGroup.Name = "pnlGroup";
            this.pnlGroup.Padding = new System.Windows.Forms.Padding(8, 5, 8, 5);
            this.pnlGroup.Size = new System.Drawing.Size(266, 29);
            this.pnlGroup.TabIndex = 3;
            this.pnlGroup.Visible = false;
            // 
            // lblGroupName
            // 
            this.lblGroupName.AutoEllipsis = true;
            this.lblGroupName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblGroupName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGroupName.Location = new System.Drawing.Point(8, 5);
            this.lblGroupName.Name = "lblGroupName";
            this.lblGroupName.Size = new System.Drawing.Size(250, 19);
            this.lblGroupName.TabIndex = 2;
            this.lblGroupName.Text = "组名：";
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // CommentControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.dockPanelEditor);
            this.Name = "CommentControl";
            this.Size = new System.Drawing.Size(272, 402);
            this.Load += new System.EventHandler(this.CommentControl_Load);
            this.Controls.SetChildIndex(this.dockPanelEditor, 0);
            this.Controls.SetChildIndex(this.pnlMain, 0);
            ((System.ComponentModel.ISupportInitialize)(this.lccCaption)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgCaption)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).EndInit();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).EndInit();
            this.pnlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbxCondition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSubmit)).EndInit();
            this.pnlSubmit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rgpCommentType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.dockPanelEditor.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlGroup)).EndInit();
            this.pnlGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region 方法

        /// <summary>
        /// <remarks>评论加载时初始化数据</remarks>
        /// </summary>
        private void CommentControl_Load(object sender, EventArgs e)
        {
            // Skips file I/O and navigation in the designer.
            if (!DesignMode)
            {
                _templateDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
                if (!System.IO.Directory.Exists(_templateDirectory))
                {
                    System.IO.Directory.CreateDirectory(_templateDirectory);
                }

                // The parent of Templates is the base directory, so jquery.js must be at
                // BaseDirectory\Plugins\jquery.js. If it is missing, Load throws here, before any
                // template is written or the page is loaded.
                string jqueryFile = System.IO.Path.Combine(System.IO.Directory.GetParent(_templateDirectory).FullName, "Plugins/jquery.js");
                if (!System.IO.File.Exists(jqueryFile))
                {
                    throw new System.IO.FileNotFoundException("未在当前程序目录下找到“Plugins/jquery.js”文件");
                }

                // Both generated files are rewritten unless an existing jqComment.js carries a
                // version equal to FileHelper.Version.
                bool isCreateJQFile = true;
                string jqCommentFile = System.IO.Path.Combine(_templateDirectory, "jqComment.js");
                if (System.IO.File.Exists(jqCommentFile))
                {
                    string content = System.IO.File.ReadAllText(jqCommentFile);
                    // Captures the quoted text after "var version =", which is the line written
                    // below. The files are kept only when it equals FileHelper.Version exactly.
                    Match m = Regex.Match(content, @"var\s+version\s*=\s*""([^""]*)""");
                    if (m != null && m.Groups[1].Value == FileHelper.Version)
                    {
                        isCreateJQFile = false;
                    }
                }

                // Set whether or not the files are regenerated, because navigation below always
                // needs it.
                _commentHtmlFile = System.IO.Path.Combine(_templateDirectory, "comment.html");
                if (isCreateJQFile)
                {
                    //生成jqCommentFile文件
                    string script = string.Format("var version = \"{0}\";\r\n{1}", FileHelper.Version, Resources.fileJqComment);
                    System.IO.File.WriteAllText(System.IO.Path.Combine(_templateDirectory, "jqComment.js"), script);
                    //生成评论模板页面
                    string htmlContent = Resources.fileCommentTemplate;
                    // Appended after the template so it runs after the template's own script. It
                    // sets settings.isGrouped to true whatever the IsGrouped property holds.
                    // comment.html is only rewritten together with jqComment.js.
                    string appendScript = @"
<script>
settings.isGrouped = true;
</script>
";
                    System.IO.File.WriteAllText(_commentHtmlFile, htmlContent + appendScript);

                }

                // Backslashes become slashes to form a file URI, and the query "?f=true" is passed
                // to the page.
                string url = string.Format("file:///{0}?f=true", _commentHtmlFile.Replace("\\", "/"));
                // Navigate returns before the page loads. For that reason RefreshData(true) polls
                // ReadyState through timer1, and OnExecCompleted waits while IsBusy.
                this.webBrowserComment.Navigate(url);

                // SubmitPannelVisibility is applied only here, so the editor panel's initial state
                // comes from the value set before Load.
                this.dockPanelEditor.Visibility = this._submitPannelVisibility;

            }

        }



        /// <summary>
        /// 追加标签，默认是左对齐
        /// </summary>
        public void AppendLabel(string name, string text)
        {
            // A duplicate name is ignored and keeps its first text and label.
            if (!_dictLabels.ContainsKey(name))
            {
                _dictLabels.Add(name, text);
                LabelControl lbl = new LabelControl();
                lbl.AutoSizeMode = LabelAutoSizeMode.Vertical;
                lbl.AutoEllipsis = true;
                lbl.Dock = DockStyle.Fill;
                lbl.Text = text;
                lbl.Appearance.Options.UseFont = true;
                lbl.Appearance.Font = new System.Drawing.Font(lbl.Font, System.Drawing.FontStyle.Bold);
                LayoutControlItem lci = new LayoutControlItem();
                lci.Text = name + "：";
                lci.Control = lbl;
                // The name is stored in Tag so that UpdateLabelTextByName can find the layout item
                // again.
                lci.Tag = name; //记录名字
                this.lcgCaption.AddItem(lci);

                // Each label row takes 22 px plus a 3 px margin. For example, two labels make the
                // top bar 47 px high.
                this.pnlTop.Height = 22 * _dictLabels.Count + 3;
                this.lccCaption.Visible = true;
            }
        }

        /// <summary>
        /// 根据名称更新标签显示的内容
        /// </summary>
        public void UpdateLabelTextByName(string name, string text)
        {
            // Finds the first layout item whose Tag equals the name. Nothing changes for a name
            // that was never appended.
            for (int i = 0; i < this.lcgCaption.Items.Count; i++)
            {
                LayoutControlItem lci = this.lcgCaption.Items[i] as LayoutControlItem;
                if ((string)lci.Tag == name && lci.Control != null
                    && _dictLabels.ContainsKey(name))
                {
                    _dictLabels[name] = text;
                    lci.Control.Text = text;
                    break;
                }
            }
        }

        /// <summary>
        /// 从字典批量追加标签
        /// </summary>
        public void AppendLabelRange(IDictionary<string, string> dict)
        {
            // Goes through AppendLabel, so keys already present are skipped.
            foreach (string key in dict.Keys)
            {
                this.AppendLabel(key, dict[key]);
            }
        }

        /// <summary>
        /// 清除标签
        /// </summary>
        public void ClearLabels()
        {
            _dictLabels.Clear();
            // Walks backwards because RemoveAt shifts later indexes. Each label control is also
            // removed from lccCaption.
            for (int i = this.lcgCaption.Items.Count - 1; i >= 0; i--)
            {
                LayoutControlItem lci = this.lcgCaption.Items[i] as LayoutControlItem;
                if (lci.Control != null)
                {
                    this.lccCaption.Controls.Remove(lci.Control);
                    this.lcgCaption.Items.RemoveAt(i);
                }
            }

            this.lccCaption.Visible = false;
        }

        /// <summary>
        /// 追加条件
        /// </summary>
        public void AppendFilter(string key, string text)
        {
            // A duplicate key is skipped. The RadioGroupItem stores the key as its value and the
            // text as its description.
            if (!_dictFilters.ContainsKey(key))
            {
                _dictFilters.Add(key, text);
                RadioGroupItem rgi = new RadioGroupItem(key, text);
                this.rgpCommentType.Properties.Items.Add(rgi);

                // 22 px per option plus 3. For example, three filters give the radio group a
                // height of 69 px.
                this.rgpCommentType.Height = 22 * _dictFilters.Count + 3;
                this.rgpCommentType.Visible = true;
            }

            // Runs even for a duplicate key, so every call selects the first option again.
            this.rgpCommentType.SelectedIndex = 0;
        }


        /// <summary>
        /// 从字典批量追加过滤器
        /// </summary>
        public void AppendFilterRange(IDictionary<string, string> dict)
        {
            foreach (string key in dict.Keys)
            {
                this.AppendFilter(key, dict[key]); 
            }
            this.rgpCommentType.SelectedIndex = 0;
        }

        /// <summary>
        /// 根据名称更新过滤器显示的内容
        /// </summary>
        public void UpdateFilterTextByKey(string key, string text)
        {
            // Matches the radio item by its value. The dictionary is updated too, so later
            // submissions use the new text as GroupName.
            foreach (RadioGroupItem item in rgpCommentType.Properties.Items)
            {
                if ((string)item.Value == key && _dictFilters.ContainsKey(key))
                {
                    _dictFilters[key] = text;
                    item.Description = text;
                    break;
                }
            }
        }

        /// <summary>
        /// 清除过滤器
        /// </summary>
        public void ClearFilters()
        {
            _dictFilters.Clear();
            rgpCommentType.Properties.Items.Clear();
            rgpCommentType.Visible = false;
        }

        /// <summary>
        /// 滚动至对应评论
        /// </summary>
        /// <param name="commentId">评论id</param>
        public void ScrollToComment(string commentId)
        {
            // Both scroll methods need a loaded Document. With no id, the script is called with no
            // arguments and the page picks the position.
            if (string.IsNullOrEmpty(commentId))
            {
                webBrowserComment.Document.InvokeScript("scrollToComment");
            }
            else
            {
                webBrowserComment.Document.InvokeScript("scrollToComment", new object[] { commentId });
            }
        }

        /// <summary>
        /// <remarks>定位分组</remarks>
        /// </summary>
        /// <param name="groupName">分组名称</param>
        public void ScrollToGroup(string groupName)
        {
            // Null becomes an empty string so that the script always receives a string.
            webBrowserComment.Document.InvokeScript("scrollToGroup", new object[] { groupName ?? string.Empty });
        }

        /// <summary>
        /// 引用评论
        /// </summary>
        /// <param name="commentId">被引用客户标识</param>
        /// <param name="content">被引用内容</param>
        /// <param name="groupName">被引用评论用户的分组名称</param>
        public void QuoteComment(string commentId, string content, string groupName)
        {
            // When grouped, quoting hides the filter choice and shows the quoted comment's group
            // in pnlGroup. btnSubmit then reads GroupName from lblGroupName, because the radio
            // group is no longer visible. An empty group name leaves pnlGroup hidden.
            if (IsGrouped)
            {
                this.rgpCommentType.Visible = false;
                if (!string.IsNullOrEmpty(groupName))
                {
                    // The leading space is trimmed again when btnSubmit reads the label.
                    this.lblGroupName.Text = " " + groupName;
                    this.pnlGroup.Visible = true;
                }
            }

            
            // Shows the editor even if SubmitPannelVisibility hid it at Load.
            if (this.dockPanelEditor.Visibility != DockVisibility.Visible)
            {
                this.dockPanelEditor.Visibility = DockVisibility.Visible;
            }
            
            //去除图片的onload、onerror、alt、width、height属性
            Regex imgReg = new Regex(@"(<img)(\s+[^>]+>)", RegexOptions.IgnoreCase);
            // Removes onload, onerror, alt, width and height from every img tag in the quoted
            // HTML. For example, <img src="a.png" width="10" alt="x"> becomes <img src="a.png"  >.
            content = imgReg.Replace(content, delegate(Match item)
            {
                Regex attrReg = new Regex(@"\s+(onload|onerror|alt|width|height)=((""|')([^\3]*?)\3|[^\s]+)", RegexOptions.IgnoreCase);
                string attributes = attrReg.Replace(item.Groups[2].Value, " ");
                return string.Format("{0}{1}", item.Groups[1].Value, attributes);
            });

            // Tag carries the quoted comment id until submission, where it becomes QuoteId.
            this.htmlEditor1.Tag = commentId;
            this.htmlEditor1.Html = content;
            this.htmlEditor1.Select();
        }

        /// <summary>
        /// 预览图片
        /// </summary>
        public void PreviewImage(string imgfile)
        {
            if (!string.IsNullOrEmpty(imgfile))
            {
                imgfile = HttpUtility.UrlDecode(imgfile.Replace("file:///", ""));
                if (System.IO.File.Exists(imgfile))
                {
                    Torradex.Winform.Contorls.Util.FileHelper.OpenFile(imgfile);
                }
            }
        }

        #region 重写方法

        /// <summary>
        /// Rewrites the Content of each CommentVo in place when the data source is a
        /// List&lt;CommentVo&gt;; any other data source is left as it is.
        /// </summary>
        protected override void OnLoadData(DockPanelControlLoadDataEventArgs e)
        {
            base.OnLoadData(e);

            List<CommentVo> lsCommentVo = e.DataSource as List<CommentVo>;
            if (lsCommentVo != null)
            {
                lsCommentVo.ForEach(delegate(CommentVo item)
                {
                    item.Content = this.FormatContent(item.Content);
                });
            }

        }

        protected override void OnExecCompleted(EventArgs e)
        {
            base.OnExecCompleted(e);
            // If the page has no document yet, nothing is appended and the editor is not cleared.
            if (this.webBrowserComment.Document != null)
            {
                //等待浏览器加载完成
                while (this.webBrowserComment.IsBusy)
                {
                    // DoEvents lets the browser and other UI messages run during the wait. The
                    // loop polls every 100 ms.
                    Application.DoEvents();
                    Thread.Sleep(100);
                }

                //增量评论
                if (e is CommentControlEventArgs)
                {
                    CommentControlEventArgs args = e as CommentControlEventArgs;
                    //追加自定义筛选条件
                    if (!string.IsNullOrEmpty(args.Comment.FilterKey) && !_lsFilterKeys.Contains(args.Comment.FilterKey))
                    {
                        if (_dictFilters.ContainsKey(args.Comment.FilterKey))
                        {
                            _lsFilterKeys.Add(args.Comment.FilterKey);
                            ImageComboBoxItem item = new ImageComboBoxItem(_dictFilters[args.Comment.FilterKey]);
                            item.Value = args.Comment.FilterKey;
                            this.cbxCondition.Properties.Items.Add(item);
                        }
                    }

                    // Passes the same arguments that the full-load path uses; see
                    // GetScriptArguments.
                    this.webBrowserComment.Document.InvokeScript("appendComment", GetScriptArguments(args.Comment));
                    //滚动至评论尾端
                    ScrollToComment(args.Comment.Id);

                    //保存评论记录
                    this._lsComments.Add(args.Comment);

                    if (this.cbxCondition.Visible)
                    {
                        this.cbxCondition.SelectedIndex = 0;
                    }

                    // Returns the editor to its unquoted state: the radio group reappears if there
                    // are filters, and the quoted group panel is hidden.
                    if (_dictFilters.Count > 0 && !this.rgpCommentType.Visible)
                    {
                        this.rgpCommentType.Visible = true;
                    }

                    if (this.pnlGroup.Visible)
                    {
                        this.pnlGroup.Visible = false;
                    }

                }
                else
                {
                    // Clears all state derived from the previous list and empties the page before
                    // any new comment is appended.
                    DockPanelControlLoadDataEventArgs args = e as DockPanelControlLoadDataEventArgs;
                    //追加评论
                    _lsImageCode.Clear();
                    _lsFilterKeys.Clear();
                    _lsComments.Clear();
                    this.cbxCondition.Properties.Items.Clear();
                    this.webBrowserComment.Document.InvokeScript("clearComment");

                    List<CommentVo> lsCommentVo = args.DataSource as List<CommentVo>;
                    if (lsCommentVo != null && lsCommentVo.Count > 0)
                    {
                        // The "全部" entry has an empty value and comes first, so index 0 means no
                        // filter.
                        this.cbxCondition.Properties.Items.Add(new ImageComboBoxItem("全部", ""));
                        lsCommentVo.ForEach(delegate(CommentVo item)
                        {
                            if (!_lsFilterKeys.Contains(item.FilterKey) && _dictFilters.ContainsKey(item.FilterKey))
                            {
                                _lsFilterKeys.Add(item.FilterKey);
                                ImageComboBoxItem comboBoxItem = new ImageComboBoxItem(_dictFilters[item.FilterKey]);
                                comboBoxItem.Value = item.FilterKey;
                                this.cbxCondition.Properties.Items.Add(comboBoxItem);
                            }
                            this.webBrowserComment.Document.InvokeScript("appendComment", GetScriptArguments(item));
                        });

                        //保存评论记录
                        _lsComments.AddRange(lsCommentVo);

                        //追加完成后滚动
                        if (this.LoadedCompleteScroll == null)
                        {
                            if (IsGrouped && this.rgpCommentType.Properties.Items.Count > 0)
                            {
                                ScrollToGroup(this.rgpCommentType.Properties.Items[0].Description);
                            }
                            else
                            {
                                ScrollToComment(null);
                            }
                        }
                        else
                        {
                            LoadedCompleteScroll(this, EventArgs.Empty);
                        }
                    }
                }

                //清空编辑区
                this.htmlEditor1.Html = string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// 获取前端js方法参数列表
        /// </summary>
        private object[] GetScriptArguments(CommentVo commentVo)
        {
            // Builds the script arguments: the comment's JSON, then the active combo value or
            // null, then the trimmed group name only when grouped and present. For example, a
            // grouped comment with GroupName " A " and a hidden combo gives [json, null, "A"].
            List<object> lsArg = new List<object>();
            lsArg.Add(commentVo.GetJsonString());//传递Json字符串回Js格式化
            if (this.cbxCondition.Visible && this.cbxCondition.EditValue != null)
            {
                lsArg.Add(this.cbxCondition.EditValue.ToString());
            }
            else
            {
                lsArg.Add(null);
            }

            if (IsGrouped && !string.IsNullOrEmpty(commentVo.GroupName))
            {
                lsArg.Add(commentVo.GroupName.Trim());
            }

            return lsArg.ToArray();
        }

        /// <summary>
        /// 格式化图片，并还原Base64编码至本地的图片
        /// </summary>
        private string FormatContent(string content)
        {
            // Each data-URI image is decoded into CommentImageDirectory. The file name is the MD5
            // of the base64 text plus the subtype, so identical images share one file. For
            // example, src="data:image/png;base64,XYZ" splits into ["image/png","base64","XYZ"],
            // which gives "<md5 of XYZ>.png".
            if (IsBase64Object)
            {
                Regex dataImgReg = new Regex(@"(<img\s+[^>]*src=)(""|')data:([^""'>]+)\2([^>]*>)", RegexOptions.IgnoreCase);
                content = dataImgReg.Replace(content, delegate(Match item)
                {
                    string data = item.Groups[3].Value;
                    string[] parts = data.Split(';', ',');
                    string imgExt = parts[0].Split('/')[1];
                    string base64Code = parts[2].Trim();

                    string fileName = string.Format("{0}.{1}", ImageBase64.GenerateMD5(base64Code), imgExt);
                    string fullName = System.IO.Path.GetFullPath(System.IO.Path.Combine(CommentImageDirectory, fileName));
                    ImageBase64.Base64StringToFile(fullName, base64Code);

                    // Rebuilds the tag with a double-quoted file URL and an onload that calls the
                    // page's autoResize, and keeps the attributes that followed src.
                    return string.Format("{0}\"file:///{1}\" onload=\"autoResize(this);\" {2}", item.Groups[1].Value,
                        fullName.Replace("\\", "/"), item.Groups[4].Value);
                });
            }

            //使图片可双击查看
            Regex imgReg = new Regex(@"(<img)(\s+[^>]+>)", RegexOptions.IgnoreCase);
            // Every img gets the fixed alt "双击查看", and any alt it already had is removed.
            content = imgReg.Replace(content, delegate(Match item)
            {
                Regex altReg = new Regex(@"\s+alt=((""|')([^\2]*?)\2|[^\s]+)", RegexOptions.IgnoreCase);
                string attributes = altReg.Replace(item.Groups[2].Value, " ");
                return string.Format("{0} alt=\"双击查看\"{1}", item.Groups[1].Value, attributes);
            });

            //清除对话中的CSS格式，保留alt
            Regex classReg = new Regex(@"\s+((?:class)|(?:data-\w+))\s*=\s*(((""|')[^\4]+?\4)|([^\s>]+))", RegexOptions.IgnoreCase);
            // Removes class and data-* attributes. For example, <p class="x" data-id="1"> becomes
            // <p>.
            content = classReg.Replace(content, "");

            //加入新窗口打开属性
            Regex linkReg = new Regex(@"(<a)(\s+[^>]+>)", RegexOptions.IgnoreCase);
            // Every anchor gets target="_blank", and any existing target is removed.
            content = linkReg.Replace(content, delegate(Match item)
            {
                Regex targetReg = new Regex(@"\s+target=((""|')([^\2]*?)\2|[^\s]+)", RegexOptions.IgnoreCase);
                string attributes = targetReg.Replace(item.Groups[2].Value, " ");
                return string.Format("{0} target=\"_blank\"{1}", item.Groups[1].Value, attributes);
            });

            return content;
        }

        /// <summary>
        /// 写入Base64编码的文件，使用Mhtml格式
        /// </summary>
        /// <param name="locationCode"></param>
        /// <param name="base64Code"></param>
        private void WriteCommentData(string locationCode, string base64Code)
        {
            if (!_lsImageCode.Contains(locationCode))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                XmlElement root;
                if (System.IO.File.Exists(this.CommentImageDirectory))
                {
                    xmlDoc.Load(this.CommentImageDirectory);
                    root = xmlDoc.DocumentElement;
                }
                else
                {
                    XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                    xmlDoc.AppendChild(xmldecl);
                    root = xmlDoc.CreateElement("root");
                    xmlDoc.AppendChild(root);
                }

                StringBuilder builder = new StringBuilder();
                builder.AppendLine();
                builder.AppendLine("Content-Type: multipart/related; boundary=\"[MHTML_EMBED_CODE]\"");
                builder.AppendLine();
                builder.AppendLine("--[MHTML_EMBED_CODE]");
                builder.AppendFormat("Content-Type: image/{0}", System.IO.Path.GetExtension(locationCode).TrimStart('.').ToLower());
                builder.AppendLine();
                builder.AppendFormat("Content-Location: {0}", locationCode);
                builder.AppendLine();
                builder.AppendLine("Content-Transfer-Encoding: base64");
                builder.AppendLine();
                builder.AppendLine(base64Code);

                this._lsImageCode.Add(locationCode);

                XmlAttribute xmlAttr = xmlDoc.CreateAttribute("locationCode");
                xmlAttr.Value = locationCode;
                XmlElement xmlElem = xmlDoc.CreateElement("data");
                xmlElem.Attributes.Append(xmlAttr);
                xmlElem.InnerText = builder.ToString();
                root.AppendChild(xmlElem);

                xmlDoc.Save(this.CommentImageDirectory);
            }
        }

        #region 事件处理

        private void cbxCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Filters the page by the combo value. "全部" sends an empty string.
            if (this.webBrowserComment.Document != null && this.cbxCondition.Visible && this.cbxCondition.EditValue != null)
            {
                this.webBrowserComment.Document.InvokeScript("filterComment", new object[] { this.cbxCondition.EditValue.ToString() });
            }
        }

        /// <summary>
        /// 提交评论
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // Does nothing unless the editor has HTML, SubmitComment has a handler and SourceId is
            // set.
            string content = this.htmlEditor1.Html;
            if (!string.IsNullOrEmpty(content))
            {
                if (SubmitComment != null && !string.IsNullOrEmpty(this.SourceId))
                {
                    CommentControlEventArgs args = new CommentControlEventArgs(this.SourceId, this.Arguments);
                    CommentVo comment = new CommentVo();
                    //优先使用过滤条件分组
                    if (this.rgpCommentType.Visible && this.rgpCommentType.EditValue != null)
                    {
                        comment.FilterKey = this.rgpCommentType.EditValue.ToString();

                        if (_dictFilters.ContainsKey(comment.FilterKey) && !string.IsNullOrEmpty(comment.FilterKey))
                        {
                            comment.GroupName = _dictFilters[comment.FilterKey];
                        }
                    }
                    else if (this.pnlGroup.Visible)
                    {
                        if (IsGrouped)
                        {
                            comment.GroupName = this.lblGroupName.Text.Trim();
                        }
                    }

                    // The id set by QuoteComment, or an empty string when no comment was quoted.
                    comment.QuoteId = this.htmlEditor1.Tag as string ?? string.Empty;
                    // Removes script blocks first, then on* attributes and javascript:/vbscript:
                    // prefixes, but only inside tags because of the lookbehind. For example, <img
                    // src=x onerror="f()"> becomes <img src=x>.
                    Regex scriptReg = new Regex(@"<script\b[^>]*>.*?</script\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    content = scriptReg.Replace(content, " ");
                    //去除标签中的事件属性及脚本链接
                    content = Regex.Replace(content, @"(?<=<[^>]*)\s+on\w+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", "", RegexOptions.IgnoreCase);
                    content = Regex.Replace(content, @"(?<=<[^>]*)(?:java|vb)script\s*:", "", RegexOptions.IgnoreCase);
                    comment.Content = content;
                    args.Comment = comment;

                    // Hands OnSubmitComment and the prepared args to the base's GetDataAsync
                    // together with SourceId and Arguments.
                    GetDataAsync(new Action<CommentControlEventArgs>(OnSubmitComment), args, this.SourceId, this.Arguments);
                }
            }
        }

        private void OnSubmitComment(CommentControlEventArgs args)
        {
            // Local images become data URIs, so SubmitComment handlers receive self-contained
            // HTML. Afterwards FormatContent writes the images back to files for display in the
            // page.
            args.Comment.Content = GetBase64ImageHtml(args.Comment.Content);

            //增量加入
            SubmitComment(this, args);

            args.Comment.Content = this.FormatContent(args.Comment.Content);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.RefreshData(false);
        }

        /// <summary>
        /// Also runs for calls made through the base type: true waits (timer1) until the page has loaded, false
        /// refreshes at once on a worker.
        /// </summary>
        public override void RefreshData(bool isDelay)
        {
            // While the timer runs, timer1_Tick calls base.RefreshData(true) once the page is
            // complete.
            if (isDelay)
            {
                this.timer1.Start();
            }
            else
            {
                base.RefreshData(true);
            }
        }

        /// <summary>
        /// 获取Html中的图像编码
        /// </summary>
        private string GetBase64ImageHtml(string html)
        {
            if (!string.IsNullOrEmpty(html))
            {
                string newHtml = html;

                Regex reg = new Regex(@"(<img\s+[^>]*src=(""|'))([^""'>]+)(\2[^>]*>)", RegexOptions.IgnoreCase);
                newHtml = reg.Replace(newHtml, delegate(Match item)
                {
                    if (item.Groups[3].Value.StartsWith("mhtml:") || item.Groups[3].Value.StartsWith("base64:"))
                    {
                        //如果是内嵌图片，直接返回
                        return item.Value;
                    }
                    else
                    {
                        string mimetype = string.Empty;
                        string file = HttpUtility.UrlDecode(item.Groups[3].Value.Replace("file:///", "").Replace("/", "\\"));
                        string base64Code = ImageBase64.ImageToBase64String(file, out mimetype);
                        if (!string.IsNullOrEmpty(mimetype) && base64Code != file)
                        {
                            return item.Groups[1].Value + string.Format("data:{0};base64,{1}", mimetype, base64Code) + item.Groups[4].Value;
                        }
                        else return item.Value;
                    }
                });
                return newHtml;
            }
            else return string.Empty;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            Form form = this.FindForm();
            // Stops polling once the form is gone, this control is disposed, the form is disposing
            // or a DialogResult is set, so a closing dialog never triggers a refresh.
            if (form == null || this.IsDisposed || form.Disposing || form.DialogResult != DialogResult.None)
            {
                this.timer1.Stop();
            }
            else if (this.webBrowserComment.ReadyState == WebBrowserReadyState.Complete)
            {
                // Refreshes only after the page has fully loaded, then stops the timer so that one
                // RefreshData(true) call gives one refresh.
                base.RefreshData(true);
                this.timer1.Stop();
            }
        }

        /// <summary>
        /// 清空editor
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Clears the draft and undoes the quoting state from QuoteComment: pnlGroup is hidden
            // and the radio group is shown again when filters exist.
            this.htmlEditor1.Html = string.Empty;

            if (this.pnlGroup.Visible)
            {
                this.pnlGroup.Visible = false;
            }

            if (_dictFilters.Count > 0)
            {
                this.rgpCommentType.Visible = true;
            }
        }

        private void webBrowserComment_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        #endregion

        #endregion

        #region 属性

        /// <summary>
        /// 获取当前页面的html
        /// </summary>
        /// <remarks>该属性用于排除设计器对html属性的序列化</remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Html
        {
            get
            {
                return this.webBrowserComment.DocumentText;
            }
            set
            {
                // Setting DocumentText replaces the template page that Load navigated to.
                this.webBrowserComment.DocumentText = value;
            }
        }

        /// <summary>
        /// 获取标签
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Dictionary<string, string> Labels
        {
            get
            {
                // Returns the live dictionary. Entries added to it directly create no label,
                // because only AppendLabel builds layout items.
                return this._dictLabels;
            }
        }

        /// <summary>
        /// 获取过滤器条件
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> Filters
        {
            get
            {
                // Returns the live dictionary. Entries added to it directly create no radio
                // option.
                return _dictFilters;
            }
        }

        /// <summary>
        /// 获取或设置是否将对象（如图片等）生成为Base64编码
        /// </summary>
        [Description("获取或设置是否将对象（如图片等）生成为Base64编码")]
        [DefaultValue(true)]
        public bool IsBase64Object
        {
            get { return this._isBase64Object; }
            set { this._isBase64Object = value; }
        }

        /// <summary>
        /// 获取或设置评论图片目录
        /// </summary>
        [DefaultValue("")]
        [Description("获取或设置评论图片目录")]
        public string CommentImageDirectory
        {
            get
            {
                // Reading the property at runtime creates the folder when it is missing.
                // FormatContent depends on this before it writes image files.
                if (!DesignMode && !string.IsNullOrEmpty(this._commentImageDirectory))
                {
                    if (!System.IO.Directory.Exists(this._commentImageDirectory))
                    {
                        System.IO.Directory.CreateDirectory(this._commentImageDirectory);
                    }
                }
                return this._commentImageDirectory;
            }
            set
            {
                this._commentImageDirectory = value;
            }
        }

        /// <summary>
        /// Read only in Load.
        /// </summary>
        private DockVisibility _submitPannelVisibility = DockVisibility.Visible;
        /// <summary>
        /// 获取或设置发表评论面板显示状态
        /// </summary>
        [Description("获取或设置发表评论面板显示状态")]
        [DefaultValue(DockVisibility.Visible)]
        public DockVisibility SubmitPannelVisibility
        {
            get { return _submitPannelVisibility; }
            set { _submitPannelVisibility = value; }
        }

        /// <summary>
        /// 获取或设置是否分组显示评论列表
        /// </summary>
        [DefaultValue(true)]
        [Description("获取或设置是否分组显示评论列表")]
        public bool IsGrouped
        {
            get { return _isGrouped; }
            set { _isGrouped = value; }
        }

        /// <summary>
        /// 获取评论信息集合
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CommentVo> Comments
        {
            get
            {
                // Sorts the stored list in place on every read. When grouped, the order is by
                // group name (null counts as empty) and then by DateTime. For example, (B, 9:00),
                // (A, 10:00), (A, 8:00) becomes A 8:00, A 10:00, B 9:00.
                if (IsGrouped)
                {
                    _lsComments.Sort(delegate(CommentVo x, CommentVo y)
                    {
                        //先根据组名排序，再根据发表时间排序
                        int groupOrder = (x.GroupName ?? string.Empty).CompareTo((y.GroupName ?? string.Empty));
                        if (groupOrder == 0)
                        {
                            return x.DateTime.CompareTo(y.DateTime);
                        }
                        return groupOrder;
                    });
                }
                else
                {
                    // CommentVo is the comparer: oldest first.
                    _lsComments.Sort(new CommentVo());
                }

                return _lsComments;
            }
        }
        #endregion

        #region 事件触发

        /// <summary>
        /// <remarks>在评论提交时发生</remarks>
        /// </summary>
        [Description("在评论提交时发生")]
        public event EventHandler<CommentControlEventArgs> SubmitComment;

        /// <summary>
        /// <remarks>当刷新数据，网页加载完成时发生</remarks>
        /// </summary>
        [Description("在评论加载完成触发默认滚动时发生")]
        public event EventHandler LoadedCompleteScroll;

        #endregion

    }
}
