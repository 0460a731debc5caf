/*
 * Hosts an attachment browser: a FileListView with a DevExpress toolbar, a context menu, an image
 * preview pane and a recycle-bin entry, while the host does the storage work through events. Data
 * arrives in OnExecCompleted, either as the file list alone or as a two-element array whose first
 * element is the recycle data. The list's DataSourceChanged handler then adds the recycle-bin
 * item. Upload, download, edit, move, copy, delete and recovery actions build event args carrying
 * SourceId and Arguments and raise the matching event; only after that do they change the list or
 * local files under CurrentDirectory, and without SourceId most of them do nothing. Uploads and
 * downloads run inside a modal FrmLoadingWindow with progress reports, while thumbnails are
 * downloaded one at a time from LoadTaskQueue by a BackgroundWorker whose completion handler
 * starts the next item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Loader;
using Torradex.Winform.Contorls.Util;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// 文件管理器控件
    /// </summary>
    public class FileManager : LoadPanelContainer
    {
        /// <summary>
        /// Owns bar1, the three popup menus and every bar item. Its Form is this control, so the
        /// four dock controls live inside it.
        /// </summary>
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        /// <summary>
        /// Context menu shared by lsvFiles and imagePreview1. popupMenu1_BeforePopup decides, each
        /// time it opens, which of its links are visible.
        /// </summary>
        private PopupMenu popupMenuView;
        /// <summary>
        /// Holds the six view-mode check items. barItemViewMode_CheckedChanged casts every one of
        /// its links to BarCheckItem.
        /// </summary>
        private BarSubItem barSubView;
        private BarButtonItem barbtnAdd;
        private Bar bar1;
        private BarButtonItem barbtnDelete;
        private BarButtonItem barbtnReName;
        private BindingSource bindingSourceFiles;
        private BarCheckItem barItemThumbnail;
        private BarCheckItem barItemTile;
        private BarCheckItem barItemIcon;
        private BarCheckItem barItemList;
        private BarCheckItem barItemDetails;
        /// <summary>
        /// The file list. Item names, keys and sizes are always read through its getters, and
        /// several properties of this control forward to it.
        /// </summary>
        private FileListView lsvFiles;
        private ImageList imageListThumbnail;
        private BarCheckItem barItemSlide;
        /// <summary>
        /// Drop-down of barbtnAdd, holding the local-file and camera entries.
        /// </summary>
        private PopupMenu popupMenuAdd;
        /// <summary>
        /// Tip label shown in front of the list only while Enabled is false. Its text is
        /// EnabledTipText.
        /// </summary>
        private LabelControl lblEnabledText;
        private DevExpress.XtraBars.BarButtonItem barbtnAddLocal;
        private DevExpress.XtraBars.BarButtonItem barbtnAddCapture;
        private BarButtonItem barbtnOpen;
        private BarButtonItem barbtnProperty;
        private BarButtonItem barbtnMove;
        private BarButtonItem barbtnCopy;
        private BarButtonItem barbtnDownload;
        /// <summary>
        /// Downloads thumbnails taken from LoadTaskQueue, one task per run; RunLoadThumb starts
        /// each run.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgwLoadThumb;
        /// <summary>
        /// Wraps the recycle data. Its Count picks the recycle-bin icon, deletions insert into it
        /// and recoveries remove from it.
        /// </summary>
        private BindingSource bindingSourceRecycle;
        private BarButtonItem barbtnUpdate;
        private BarButtonItem barbtnUpdateLog;
        private BarButtonItem barButtonItem1;
        /// <summary>
        /// Drop-down of barbtnUpdate. It links the same two items as popupMenuAdd, so their click
        /// handlers check which menu the clicked link belongs to.
        /// </summary>
        private PopupMenu popupMenuUpdate;
        private BarButtonItem barbtnRefresh;
        /// <summary>
        /// Used only to count the rows that a LoadUpdateLog handler returns.
        /// </summary>
        private BindingSource bindingSourceUpdateLog;
        /// <summary>
        /// Large preview shown in slide mode. Its Tag holds the file name of the previewed item and
        /// Index holds the item's position in the list.
        /// </summary>
        private ImagePreview imagePreview1;
        /// <summary>
        /// Subfolder of CurrentDirectory that is given to the camera dialog for captured files.
        /// </summary>
        private const string CapturePath = "Capture";
        private IContainer components = null;
        private bool _readOnly = false;//只读
        private string _currentDirectory = "";//当前目录
        /// <summary>
        /// Set in OnExecCompleted from the shape of the loaded data. While it is false, no
        /// recycle-bin item is added to the list.
        /// </summary>
        private bool _useRecycle = false;//是否使用回收站，只对一个相关页有效
        /// <summary>
        /// First element of a two-element data source. It is handed as-is to the recycle dialog.
        /// </summary>
        private object _recyclesDataSource;//回收站数据
        /// <summary>
        /// When null, the context menu hides Update and Update log.
        /// </summary>
        private UpdateLogFields _updateFields;
        /// <summary>
        /// Kept on this control rather than on the list, and passed only to the properties dialog.
        /// </summary>
        private string _fileDescriptionField = string.Empty;
        /// <summary>
        /// Last value given to ShowBarItemCaption. The getter returns it without reading the bar
        /// items.
        /// </summary>
        private bool _showBarItemCaption = true;

        #region 初始化
        public FileManager()
            : base()
        {
            // Must run first, because every later line uses controls it creates.
            InitializeComponent();

            // Default folder is "Attachment" under the application base directory.
            _currentDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Attachment");//默认为当前目录下Attachment

            // Each view item carries its list mode in Tag. barItemSlide has no Tag, and a null Tag
            // is how the view handler recognises slide mode.
            barItemThumbnail.Tag = FileListViewMode.Thumbnail;
            barItemDetails.Tag = FileListViewMode.Details;
            barItemList.Tag = FileListViewMode.List;
            barItemIcon.Tag = FileListViewMode.Icon;
            barItemTile.Tag = FileListViewMode.Tile;

            // Routes the list view's Paint through this control's OnPaint, so drawing done there
            // also reaches the list view.
            lsvFiles.Paint += new PaintEventHandler(lsvFiles_Paint);

            //默认数据
            lblEnabledText.BackColor = Util.UserSkin.GetSystemColor(UserSkinColors.Control);
            // Must follow the Tag assignments above. Checking fires
            // barItemViewMode_CheckedChanged, which reads the Tag to pick the Icon view and
            // unchecks the other view items.
            barItemIcon.Checked = true;
        }
        #endregion

        #region 覆盖
        /// <summary>
        /// Disposes the components container when one is set, then runs the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Events
        /// <summary>
        /// 上传文件消息
        /// </summary>
        public event EventHandler<AttachmentFileLoadEventArgs> UploadFile;
        /// <summary>
        /// 下载文件消息
        /// </summary>
        public event EventHandler<AttachmentFileLoadEventArgs> DownloadFile;
        /// <summary>
        /// 移动文件
        /// </summary>
        public event EventHandler<AttachmentFileMoveEventArgs> MoveFile;
        /// <summary>
        /// 复制文件
        /// </summary>
        public event EventHandler<AttachmentFileMoveEventArgs> CopyFile;
        /// <summary>
        /// 删除文件消息
        /// </summary>
        public event EventHandler<AttachmentFileMoveEventArgs> DeleteFile;

        /// <summary>
        /// 恢复文件消息
        /// </summary>
        public event EventHandler<AttachmentFileMoveEventArgs> RecoveryFile;
        /// <summary>
        /// 编辑文件
        /// </summary>
        public event EventHandler<AttachmentFileEditEventArgs> EditFile;
        /// <summary>
        /// 中止装载
        /// </summary>
        public event EventHandler AbortLoading;
        /// <summary>
        /// 装载更新日志
        /// </summary>
        public event EventHandler<AttachmentFileUpdateLogEventArgs> LoadUpdateLog;
        /// <summary>
        /// 自定义属性
        /// </summary>
        public event EventHandler<CustomPropertyDescriptorEventArgs> CustomPropertyDescriptor;

        #endregion

        #region Properties
        /// <summary>
        /// 获取或设置文件当前目录，不可为空，如果附件上载时，设置附件上传目录
        /// </summary>
        [Description("获取或设置文件当前目录"), DefaultValue("")]
        public string CurrentDirectory
        {
            get
            {
                // Every read creates the folder if it is missing. A null or empty value makes
                // CreateDirectory throw on the next read.
                if (!Directory.Exists(_currentDirectory))
                {
                    Directory.CreateDirectory(_currentDirectory);
                }
                return _currentDirectory;
            }
            // Stores the path without any check. The folder is created by the getter on its next
            // read, not here.
            set
            {
                _currentDirectory = value;
            }
        }

        /// <summary>
        /// 获取或设置文件项标识字段，用于DataSource为DateTable，DataRowView，ICustomTypeDescriptor类型的映射，不区分大小写
        /// </summary>
        [Description("获取或设置文件项标识字段"), DefaultValue("Id")]
        public string FileKeyField
        {
            // Not stored here. The list keeps the value, and the properties, update-log and
            // recycle dialogs read it back from the list.
            get { return lsvFiles.FileKeyField; }
            set { lsvFiles.FileKeyField = value; }
        }
        /// <summary>
        /// 获取或设置文件名字段，用于DataSource为DateTable，DataRowView，ICustomTypeDescriptor类型的映射，不区分大小写
        /// </summary>
        [Description("获取或设置文件名字段"), DefaultValue("FileName")]
        public string FileNameField
        {
            get { return lsvFiles.FileNameField; }
            set { lsvFiles.FileNameField = value; }
        }
        /// <summary>
        /// 获取或设置文件大小字段，用于DataSource为DateTable，DataRowView，ICustomTypeDescriptor类型的映射，不区分大小写
        /// </summary>
        [Description("获取或设置文件大小字段"), DefaultValue("")]
        public string FileSizeField
        {
            get { return lsvFiles.FileSizeField; }
            set { lsvFiles.FileSizeField = value; }
        }
        /// <summary>
        /// 获取或设置文件描述字段，用于DataSource为DateTable，DataRowView，ICustomTypeDescriptor类型的映射，不区分大小写
        /// </summary>
        [Description("获取或设置文件描述字段"), DefaultValue("")]
        public string FileDescriptionField
        {
            // Unlike the other field names, this one stays on FileManager, and only ViewProperties
            // uses it.
            get { return _fileDescriptionField; }
            set { _fileDescriptionField = value; }
        }
        /// <summary>
        /// 获取或设置文件排序字段，用于DataSource为DateTable，DataRowView，ICustomTypeDescriptor类型的映射，不区分大小写
        /// </summary>
        [Description("获取或设置文件排序字段"), DefaultValue("")]
        public string FileSortField
        {
            get { return lsvFiles.FileSortField; }
            set { lsvFiles.FileSortField = value; }
        }
        /// <summary>
        /// 获取或设置更换相关字段
        /// </summary>
        [Description("获取或设置更新相关字段"), DefaultValue(null)]
        public UpdateLogFields UpdateFields
        {
            // The reference is passed on to FrmUpdateLog. Setting it to null hides the update
            // entries in the context menu.
            get { return _updateFields; }
            set { _updateFields = value; }
        }

        /// <summary>
        /// 指示是否可用状态
        /// </summary>
        [Description("获取或设置一个值，该值指示控件是否可以对用户交互作出响应"), DefaultValue(true)]
        public new bool Enabled
        {
            // Hides Control.Enabled with new, so this property never disables the control itself;
            // the getter reports the list's state. A caller holding a Control reference reaches
            // the base property instead.
            get { return lsvFiles.Enabled; }
            set
            {
                lsvFiles.Enabled = value;
                imagePreview1.Enabled = value;

                // Only items linked on the toolbar are toggled. Entries that appear only in the
                // context menu keep their state.
                foreach (LinkPersistInfo info in bar1.LinksPersistInfo)
                {
                    info.Item.Enabled = value;
                }

                lblEnabledText.Visible = !value;
                if (!value)
                {
                    // Keeps the label above the docked list while disabled.
                    lblEnabledText.BringToFront();
                }
            }
        }
        

        /// <summary>
        /// 获取或设置工具栏显示状态
        /// </summary>
        [Description("获取或设置是否显示工具栏"), System.ComponentModel.DefaultValue(FileToolBarMode.SingleLine)]
        public FileToolBarMode ToolBarMode
        {
            // Derived from bar1 on every read. A hidden bar reads as None, whatever its MultiLine
            // flag holds.
            get
            {
                if (bar1.Visible)
                {
                    if (bar1.OptionsBar.MultiLine)
                    {
                        return FileToolBarMode.MultiLine;
                    }
                    else
                        return FileToolBarMode.SingleLine;
                }
                else
                    return FileToolBarMode.None;
            }
            set
            {
                // None, and any other value, hides the bar and leaves MultiLine as it was.
                switch (value)
                {
                    case FileToolBarMode.SingleLine:
                        bar1.Visible = true;
                        bar1.OptionsBar.MultiLine = false;
                        break;
                    case FileToolBarMode.MultiLine:
                        bar1.Visible = true;
                        bar1.OptionsBar.MultiLine = true;
                        break;
                    default:
                        bar1.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// 获取或设置工具栏项样式
        /// </summary>
        [DefaultValue(true), Description("获取或设置工具栏项样式"),RefreshProperties(RefreshProperties.All)]
        public bool ShowBarItemCaption
        {
            get { return _showBarItemCaption; }
            set 
            {
                // Walks only the toolbar's links, so items that appear only in the context menu
                // keep their paint style.
                foreach (LinkPersistInfo info in bar1.LinksPersistInfo)
                {
                    if (value)
                    {
                        info.Item.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                    }
                    else
                    {
                        // Sub items keep their caption when captions are turned off.
                        if (info.Item is BarSubItem)
                        { 
                        
                        }
                        else
                        {
                            info.Item.PaintStyle = BarItemPaintStyle.Standard;
                        }
                    }
                }
                // Stored after applying; the getter returns this value, not the items' state.
                _showBarItemCaption = value;
            }
        }

        /// <summary>
        /// 获取或设置否允许只读，为是时，不允许上传、重命名、删除操作。
        /// </summary>
        [Description("获取或设置是否允许只读"), DefaultValue(false)]
        public bool ReadOnly
        {
            // Also read by BeforeLabelEdit, SelectedIndexChanged and the recycle dialog.
            get { return _readOnly; }
            set 
            {
                _readOnly = value;

                // Only Add, Delete and Rename are hidden. Label editing is blocked separately in
                // BeforeLabelEdit.
                barbtnAdd.Visibility = value ? DevExpress.XtraBars.BarItemVisibility.Never : DevExpress.XtraBars.BarItemVisibility.Always;
                barbtnDelete.Visibility = value ? DevExpress.XtraBars.BarItemVisibility.Never : DevExpress.XtraBars.BarItemVisibility.Always;
                barbtnReName.Visibility = value ? DevExpress.XtraBars.BarItemVisibility.Never : DevExpress.XtraBars.BarItemVisibility.Always;
            }
        }

        /// <summary>
        /// 获取或设置禁用状态提示文字
        /// </summary>
        [Description("获取或设置禁用状态提示文字"), DefaultValue("")]
        public string EnabledTipText
        {
            // The label is visible only while Enabled is false, so setting this text alone shows
            // nothing.
            get { return lblEnabledText.Text; }
            set
            {
                lblEnabledText.Text = value;
            }
        }

        #endregion

        /// <summary>
        /// Creates the bar manager, toolbar, popup menus, list, preview and background worker, and
        /// wires their events. The toolbar links Add, Download, Refresh, Delete, Copy, Move and
        /// View. The context menu adds Open, Update, Rename, Update log and Properties, and
        /// barbtnAddLocal and barbtnAddCapture sit in both drop-downs. The list starts with label
        /// editing on, Fill docking and dropping allowed. The preview starts docked Top, and the
        /// constructor's Icon check then hides it.
        /// </summary>
        private void InitializeComponent()
        {
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barbtnAdd = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuAdd = new DevExpress.XtraBars.PopupMenu();
            this.barbtnAddLocal = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnAddCapture = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnDownload = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnMove = new DevExpress.XtraBars.BarButtonItem();
            this.barSubView = new DevExpress.XtraBars.BarSubItem();
            this.barItemSlide = new DevExpress.XtraBars.BarCheckItem();
            this.barItemThumbnail = new DevExpress.XtraBars.BarCheckItem();
            this.barItemTile = new DevExpress.XtraBars.BarCheckItem();
            this.barItemIcon = new DevExpress.XtraBars.BarCheckItem();
            this.barItemList = new DevExpress.XtraBars.BarCheckItem();
            this.barItemDetails = new DevExpress.XtraBars.BarCheckItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barbtnReName = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnOpen = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnProperty = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnUpdateLog = new DevExpress.XtraBars.BarButtonItem();
            this.barbtnUpdate = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuUpdate = new DevExpress.XtraBars.PopupMenu();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.lsvFiles = new Torradex.Winform.Contorls.Attachment.FileListView();
            this.popupMenuView = new DevExpress.XtraBars.PopupMenu();
            this.imagePreview1 = new Torradex.Winform.Contorls.Attachment.ImagePreview();
            this.bindingSourceFiles = new System.Windows.Forms.BindingSource();
            this.imageListThumbnail = new System.Windows.Forms.ImageList();
            this.lblEnabledText = new DevExpress.XtraEditors.LabelControl();
            this.bgwLoadThumb = new System.ComponentModel.BackgroundWorker();
            this.bindingSourceRecycle = new System.Windows.Forms.BindingSource();
            this.bindingSourceUpdateLog = new System.Windows.Forms.BindingSource();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceRecycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceUpdateLog)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barSubView,
            this.barbtnAdd,
            this.barbtnDelete,
            this.barbtnReName,
            this.barItemThumbnail,
            this.barItemTile,
            this.barItemIcon,
            this.barItemList,
            this.barItemDetails,
            this.barItemSlide,
            this.barbtnAddLocal,
            this.barbtnAddCapture,
            this.barbtnOpen,
            this.barbtnProperty,
            this.barbtnMove,
            this.barbtnCopy,
            this.barbtnDownload,
            this.barbtnUpdateLog,
            this.barbtnUpdate,
            this.barButtonItem1,
            this.barbtnRefresh});
            this.barManager1.MaxItemId = 42;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 2";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnDownload),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnCopy, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnMove),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubView, true)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 2";
            // 
            // barbtnAdd
            // 
            this.barbtnAdd.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barbtnAdd.Caption = "上传";
            this.barbtnAdd.DropDownControl = this.popupMenuAdd;
            this.barbtnAdd.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgAdd;
            this.barbtnAdd.Hint = "上传";
            this.barbtnAdd.Id = 2;
            this.barbtnAdd.Name = "barbtnAdd";
            this.barbtnAdd.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnAdd_ItemClick);
            // 
            // popupMenuAdd
            // 
            this.popupMenuAdd.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnAddLocal),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnAddCapture)});
            this.popupMenuAdd.Manager = this.barManager1;
            this.popupMenuAdd.Name = "popupMenuAdd";
            // 
            // barbtnAddLocal
            // 
            this.barbtnAddLocal.Caption = "从本地文件选择...";
            this.barbtnAddLocal.Id = 24;
            this.barbtnAddLocal.Name = "barbtnAddLocal";
            this.barbtnAddLocal.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnAddLocal_ItemClick);
            // 
            // barbtnAddCapture
            // 
            this.barbtnAddCapture.Caption = "启动摄像头生成...";
            this.barbtnAddCapture.Id = 25;
            this.barbtnAddCapture.Name = "barbtnAddCapture";
            this.barbtnAddCapture.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnAddCapture_ItemClick);
            // 
            // barbtnDownload
            // 
            this.barbtnDownload.Caption = "下载";
            this.barbtnDownload.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgDownload;
            this.barbtnDownload.Hint = "下载";
            this.barbtnDownload.Id = 37;
            this.barbtnDownload.Name = "barbtnDownload";
            this.barbtnDownload.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnDownload.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnDownload_ItemClick);
            // 
            // barbtnRefresh
            // 
            this.barbtnRefresh.Caption = "刷新";
            this.barbtnRefresh.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgRefresh;
            this.barbtnRefresh.Hint = "刷新";
            this.barbtnRefresh.Id = 41;
            this.barbtnRefresh.Name = "barbtnRefresh";
            this.barbtnRefresh.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnRefresh_ItemClick);
            // 
            // barbtnDelete
            // 
            this.barbtnDelete.Caption = "删除";
            this.barbtnDelete.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgDelete;
            this.barbtnDelete.Hint = "删除";
            this.barbtnDelete.Id = 5;
            this.barbtnDelete.Name = "barbtnDelete";
            this.barbtnDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnDelete_ItemClick);
            // 
            // barbtnCopy
            // 
            this.barbtnCopy.Caption = "复制到";
            this.barbtnCopy.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgCopy;
            this.barbtnCopy.Hint = "复制到";
            this.barbtnCopy.Id = 36;
            this.barbtnCopy.Name = "barbtnCopy";
            this.barbtnCopy.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnCopy_ItemClick);
            // 
            // barbtnMove
            // 
            this.barbtnMove.Caption = "移动到";
            this.barbtnMove.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgMove;
            this.barbtnMove.Hint = "移动到";
            this.barbtnMove.Id = 33;
            this.barbtnMove.Name = "barbtnMove";
            this.barbtnMove.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnMove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnMove_ItemClick);
            // 
            // barSubView
            // 
            this.barSubView.Caption = "查看";
            this.barSubView.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgView;
            this.barSubView.Hint = "查看";
            this.barSubView.Id = 0;
            this.barSubView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemSlide),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemThumbnail),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemTile),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemIcon),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemList),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemDetails)});
            this.barSubView.Name = "barSubView";
            this.barSubView.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barItemSlide
            // 
            this.barItemSlide.Caption = "幻灯片";
            this.barItemSlide.Id = 23;
            this.barItemSlide.Name = "barItemSlide";
            this.barItemSlide.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemViewMode_CheckedChanged);
            // 
            // barItemThumbnail
            // 
            this.barItemThumbnail.Caption = "缩略图";
            this.barItemThumbnail.Id = 16;
            this.barItemThumbnail.Name = "barItemThumbnail";
            this.barItemThumbnail.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemViewMode_CheckedChanged);
            // 
            // barItemTile
            // 
            this.barItemTile.Caption = "平铺";
            this.barItemTile.Id = 17;
            this.barItemTile.Name = "barItemTile";
            this.barItemTile.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemViewMode_CheckedChanged);
            // 
            // barItemIcon
            // 
            this.barItemIcon.Caption = "图标";
            this.barItemIcon.Id = 18;
            this.barItemIcon.Name = "barItemIcon";
            this.barItemIcon.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemViewMode_CheckedChanged);
            // 
            // barItemList
            // 
            this.barItemList.Caption = "列表";
            this.barItemList.Id = 19;
            this.barItemList.Name = "barItemList";
            this.barItemList.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemViewMode_CheckedChanged);
            // 
            // barItemDetails
            // 
            this.barItemDetails.Caption = "详细信息";
            this.barItemDetails.Id = 20;
            this.barItemDetails.Name = "barItemDetails";
            this.barItemDetails.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemViewMode_CheckedChanged);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(585, 31);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 372);
            this.barDockControlBottom.Size = new System.Drawing.Size(585, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 31);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 341);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(585, 31);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 341);
            // 
            // barbtnReName
            // 
            this.barbtnReName.Caption = "重命名";
            this.barbtnReName.Id = 7;
            this.barbtnReName.Name = "barbtnReName";
            this.barbtnReName.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnReName_ItemClick);
            // 
            // barbtnOpen
            // 
            this.barbtnOpen.Caption = "打开";
            this.barbtnOpen.Id = 26;
            this.barbtnOpen.Name = "barbtnOpen";
            this.barbtnOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnOpen_ItemClick);
            // 
            // barbtnProperty
            // 
            this.barbtnProperty.Caption = "属性";
            this.barbtnProperty.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgProperty;
            this.barbtnProperty.Id = 27;
            this.barbtnProperty.Name = "barbtnProperty";
            this.barbtnProperty.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnProperty.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnProperty_ItemClick);
            // 
            // barbtnUpdateLog
            // 
            this.barbtnUpdateLog.Caption = "更新记录";
            this.barbtnUpdateLog.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgViewRecords;
            this.barbtnUpdateLog.Id = 38;
            this.barbtnUpdateLog.Name = "barbtnUpdateLog";
            this.barbtnUpdateLog.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnUpdateLog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnUpdateLog_ItemClick);
            // 
            // barbtnUpdate
            // 
            this.barbtnUpdate.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barbtnUpdate.Caption = "更新";
            this.barbtnUpdate.DropDownControl = this.popupMenuUpdate;
            this.barbtnUpdate.Glyph = global::Torradex.Winform.Contorls.Properties.Resources.imgUpdate;
            this.barbtnUpdate.Id = 39;
            this.barbtnUpdate.Name = "barbtnUpdate";
            this.barbtnUpdate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barbtnUpdate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbtnUpdate_ItemClick);
            // 
            // popupMenuUpdate
            // 
            this.popupMenuUpdate.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnAddLocal),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnAddCapture)});
            this.popupMenuUpdate.Manager = this.barManager1;
            this.popupMenuUpdate.Name = "popupMenuUpdate";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 40;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // lsvFiles
            // 
            this.lsvFiles.AllowDrop = true;
            this.lsvFiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lsvFiles.LabelEdit = true;
            this.lsvFiles.Location = new System.Drawing.Point(0, 302);
            this.lsvFiles.Name = "lsvFiles";
            this.barManager1.SetPopupContextMenu(this.lsvFiles, this.popupMenuView);
            this.lsvFiles.ShowItemToolTips = true;
            this.lsvFiles.Size = new System.Drawing.Size(585, 70);
            this.lsvFiles.TabIndex = 21;
            this.lsvFiles.UseCompatibleStateImageBehavior = false;
            this.lsvFiles.DataSourceChanged += new System.EventHandler(this.lsvFiles_DataSourceChanged);
            this.lsvFiles.ItemDoubleClick += new System.EventHandler<Torradex.Winform.Contorls.Attachment.FileListViewItemEventArgs>(this.lsvFiles_ItemDoubleClick);
            this.lsvFiles.CustomPropertyDescriptor += new System.EventHandler<Torradex.Winform.Contorls.Attachment.CustomPropertyDescriptorEventArgs>(this.lsvFiles_CustomPropertyDescriptor);
            this.lsvFiles.ThumbImageLoad += new System.EventHandler<Torradex.Winform.Contorls.Attachment.FileListViewItemEventArgs>(this.lsvFiles_ThumbImageLoad);
            this.lsvFiles.DragDropItem += new System.EventHandler<FileListViewItemEventArgs>(lsvFiles_DragDropItem);
            this.lsvFiles.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lsvFiles_AfterLabelEdit);
            this.lsvFiles.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lsvFiles_BeforeLabelEdit);
            this.lsvFiles.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lsvFiles_ItemSelectionChanged);
            this.lsvFiles.SelectedIndexChanged += new System.EventHandler(this.lsvFiles_SelectedIndexChanged);
            // 
            // popupMenuView
            // 
            this.popupMenuView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnDownload),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubView),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnAdd, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnUpdate),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnMove),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnReName),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnUpdateLog, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barbtnProperty)});
            this.popupMenuView.Manager = this.barManager1;
            this.popupMenuView.Name = "popupMenuView";
            this.popupMenuView.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu1_BeforePopup);
            // 
            // imagePreview1
            // 
            this.imagePreview1.Appearance.BackColor = System.Drawing.Color.White;
            this.imagePreview1.Appearance.Options.UseBackColor = true;
            this.imagePreview1.Dock = System.Windows.Forms.DockStyle.Top;
            this.imagePreview1.Location = new System.Drawing.Point(0, 31);
            this.imagePreview1.Name = "imagePreview1";
            this.imagePreview1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.barManager1.SetPopupContextMenu(this.imagePreview1, this.popupMenuView);
            this.imagePreview1.Size = new System.Drawing.Size(585, 271);
            this.imagePreview1.TabIndex = 36;
            this.imagePreview1.Forward += new System.EventHandler(this.imagePreview1_Forward);
            this.imagePreview1.Backward += new System.EventHandler(this.imagePreview1_Backward);
            // 
            // imageListThumbnail
            // 
            this.imageListThumbnail.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListThumbnail.ImageSize = new System.Drawing.Size(100, 100);
            this.imageListThumbnail.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lblEnabledText
            // 
            this.lblEnabledText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEnabledText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblEnabledText.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblEnabledText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblEnabledText.Location = new System.Drawing.Point(64, 215);
            this.lblEnabledText.Name = "lblEnabledText";
            this.lblEnabledText.Size = new System.Drawing.Size(450, 0);
            this.lblEnabledText.TabIndex = 31;
            this.lblEnabledText.Visible = false;
            // 
            // bgwLoadThumb
            // 
            this.bgwLoadThumb.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwLoadThumb_DoWork);
            this.bgwLoadThumb.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwLoadThumb_RunWorkerCompleted);
            // 
            // FileManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lsvFiles);
            this.Controls.Add(this.imagePreview1);
            this.Controls.Add(this.lblEnabledText);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "FileManager";
            this.Size = new System.Drawing.Size(585, 372);
            this.Load += new System.EventHandler(this.FileManager_Load);
            this.Resize += new System.EventHandler(this.FileManager_Resize);
            this.Controls.SetChildIndex(this.barDockControlTop, 0);
            this.Controls.SetChildIndex(this.barDockControlBottom, 0);
            this.Controls.SetChildIndex(this.barDockControlRight, 0);
            this.Controls.SetChildIndex(this.barDockControlLeft, 0);
            this.Controls.SetChildIndex(this.lblEnabledText, 0);
            this.Controls.SetChildIndex(this.imagePreview1, 0);
            this.Controls.SetChildIndex(this.lsvFiles, 0);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuUpdate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceRecycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceUpdateLog)).EndInit();
            this.ResumeLayout(false);

        }

        #region 逻辑方法

        #region  帮助方法
        /// <summary>
        /// 切换预览布局
        /// </summary>
        /// <param name="isPreview"></param>
        private void ResetPreviewSize(bool isPreview)
        {
            // True gives the slide layout, with the preview filling the control and the list as a
            // 160-pixel strip at the bottom. False gives the plain full-size list.
            if (isPreview)
            {
                lsvFiles.Dock = DockStyle.Bottom;
                lsvFiles.Height = 160;
                imagePreview1.Dock = DockStyle.Fill;
                lsvFiles.Alignment = ListViewAlignment.Left;
                // Docking follows z-order. Bringing the Fill control to front lays it out last, so
                // it takes what the 160-pixel bottom list leaves.
                imagePreview1.BringToFront();
                imagePreview1.Visible = true;
            }
            else
            {
                // The preview keeps its Fill dock while hidden. An invisible control takes no
                // space, so the list fills the area.
                imagePreview1.Visible = false;
                lsvFiles.Dock = DockStyle.Fill;
                lsvFiles.Alignment = ListViewAlignment.Top;
            }
        }

        /// <summary>
        /// 获取回收站目录
        /// </summary>
        public string GetRecycleDirectory()
        {
            // Goes through the CurrentDirectory getter, so the parent folder is created as well,
            // and each call creates recycle if it is missing. Example: with the default directory
            // this gives Attachment\recycle under the application base directory.
            string dir = Path.Combine(CurrentDirectory, "recycle");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return dir;
        }

        /// <summary>
        /// 获取更新记录历史目目录
        /// </summary>
        /// <returns></returns>
        public string GetHistoryDirectory()
        {
            // Same pattern as GetRecycleDirectory, using a history subfolder.
            string dir = Path.Combine(CurrentDirectory, "history");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return dir;
        }

        /// <summary>
        /// 激发装载文件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnExecCompleted(EventArgs e)
        {
            base.OnExecCompleted(e);
            // The argument must be a DockPanelControlLoadDataEventArgs; its DataSource is read
            // without a type check.
            DockPanelControlLoadDataEventArgs args = e as DockPanelControlLoadDataEventArgs;

            //有回收站
            if (args.DataSource is object[] && (args.DataSource as object[]).Length == 2)
            {
                // Example: an object[] { recycleRows, fileRows } turns the recycle bin on. An
                // array of any other length is bound as the file list itself.
                object[] dataSources = args.DataSource as object[];

                _useRecycle = true;
                _recyclesDataSource = dataSources[0];
                bindingSourceRecycle.DataSource = _recyclesDataSource;
                // Set after _useRecycle and the recycle source, because the list's
                // DataSourceChanged handler reads both to add or update the recycle-bin item.
                lsvFiles.DataSource = dataSources[1];
            }
            else
            {
                // The previous recycle data stays in _recyclesDataSource and bindingSourceRecycle,
                // but no recycle-bin item is added.
                _useRecycle = false;
                lsvFiles.DataSource = args.DataSource;
            }

            // Refreshes the preview for the new data when slide mode is on.
            if (imagePreview1.Visible)
            {
                PreviewCurrentImage();
            }
        }        

        #endregion

        #region 业务功能
        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="item"></param>
        private void OpenFile(ListViewItem item)
        {
            // The item must belong to a FileListView. The list is read from the item, not from
            // lsvFiles.
            FileListView list = item.ListView as FileListView;
            string fileName = list.GetFileName(item);
            // The recycle-bin entry reports these pseudo names and opens the recycle dialog
            // instead of a file.
            switch (fileName)
            {
                case AttachmentUtil.RecycleImageKey:
                case AttachmentUtil.RecycleEmptyImageKey:
                    OpenFileRecycles();
                    return;
            }
            
            // Opening a blank item starts the add flow, which replaces a selected blank item.
            if (!lsvFiles.IsBlankFile(fileName))
            {
                List<LoadTaskItem> taskItems = new List<LoadTaskItem>();

                // The key, name, Tag and size all come from the list's field mappings.
                LoadTaskItem taskItem = new LoadTaskItem(list.GetFileKey(item), fileName, item.Tag, list.GetFileSize(item));
                taskItems.Add(taskItem);
                // When opening an image, every other valid image item is downloaded in the same
                // batch, so the viewer can page through them locally.
                if (AttachmentUtil.IsImageFile(fileName))
                {
                    //缓冲其它图片
                    foreach (ListViewItem otherItem in lsvFiles.Items)
                    {
                        // Skips the opened item itself and anything the list does not count as a
                        // valid file.
                        if (otherItem != item && lsvFiles.IsValidFile(otherItem))
                        {
                            string filePath = lsvFiles.GetFileName(otherItem);
                            if (AttachmentUtil.IsImageFile(filePath))
                            {
                                LoadTaskItem otherTaskItem = new LoadTaskItem(list.GetFileKey(otherItem), filePath, otherItem.Tag, list.GetFileSize(otherItem));
                                taskItems.Add(otherTaskItem);
                            }
                        }

                    }
                }

                // The item's file name doubles as the local path. The download writes there and
                // the same path is then opened, after the modal dialog closes.
                ExecDownload(taskItems, false);
                // Runs even when ExecDownload did nothing, for example without SourceId, so an
                // existing local copy is opened as it is.
                FileHelper.OpenFile(fileName);
            }
            else
            {
                // Passes null event args. barbtnAdd_ItemClick reads only the selection, and for a
                // single selected blank item it forwards to the update flow.
                barbtnAdd_ItemClick(this, null);
            }

        }

        /// <summary>
        /// 查看更新记录
        /// </summary>
        /// <param name="item"></param>
        private void ViewUpdateLog(ListViewItem item)
        {
            // Does nothing without a handler, a tagged item or SourceId.
            if (LoadUpdateLog != null && item.Tag != null && !string.IsNullOrEmpty(SourceId))
            {
                FileListView list = item.ListView as FileListView;

                // The host fills args.DataSource with the log records for this item.
                AttachmentFileUpdateLogEventArgs args = new AttachmentFileUpdateLogEventArgs(item, SourceId, Arguments);
                LoadUpdateLog(this, args);
                bindingSourceUpdateLog.DataSource = args.DataSource;

                // The binding source is used here to count the result; a null DataSource counts as
                // 0.
                if (bindingSourceUpdateLog.Count > 0)
                {
                    // Field mappings come from the list, so log rows are read with the same column
                    // names as the files.
                    FrmUpdateLog frm = new FrmUpdateLog(args.DataSource);
                    frm.FileNameField = list.FileNameField;
                    frm.FileKeyField = list.FileKeyField;
                    frm.FileSizeField = list.FileSizeField;
                    frm.UpdateFields = _updateFields;
                    // Downloads from the log dialog use the single-task overload. No save dialog
                    // is shown, and the task's own FileName is the target.
                    frm.DownloadFile = (taskItem) =>
                        {
                            ExecDownload(taskItem);
                        };
                    frm.ShowDialog();
                }
                else
                {
                    XtraMessageBox.Show("暂无更新记录", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// 显示文件属性
        /// </summary>
        /// <param name="item"></param>
        private void ViewProperties(ListViewItem item,bool isReadonly)
        {
            // An EditFile handler is required even for read-only viewing, as from the recycle bin.
            if (EditFile != null && item.Tag != null)
            {
                FileListView list = item.ListView as FileListView;

                // The dialog is built around the item's Tag object.
                FrmProperties frm = new FrmProperties(item.Tag);
                frm.Readonly = isReadonly;

                // The host's handlers are subscribed to the dialog's own event.
                if (CustomPropertyDescriptor != null)
                {
                    frm.CustomPropertyDescriptor += CustomPropertyDescriptor;
                }

                frm.FileNameField = lsvFiles.FileNameField;

                frm.FileSizeField = lsvFiles.FileSizeField;

                frm.FileDescriptionField = _fileDescriptionField;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The extension prompt comes only after OK. Answering Cancel discards every
                    // edit made in the dialog.
                    if (frm.IsExtensionChanged())
                    {
                        if (XtraMessageBox.Show("如果改变文件扩展名，可能会导致文件不可用？\r\n\r\n确定要更改吗", "提示",
                               MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.OK)
                        {
                            return;
                        }
                    }
                    // In read-only mode or without SourceId the dialog closes without reporting
                    // changes.
                    if (!isReadonly && !string.IsNullOrEmpty(SourceId))
                    {
                        // Reports the dialog's SelectedObject to the host, not the original Tag.
                        AttachmentFileEditEventArgs args = new AttachmentFileEditEventArgs(frm.SelectedObject, SourceId, Arguments);
                        EditFile(this, args);
                        // The host may replace args.Current; the list shows whatever it holds
                        // afterwards.
                        list.EditItem(item, args.Current);
                    }

                }
            }
        }

        /// <summary>
        /// 执行上传
        /// </summary>
        /// <param name="fileNames"></param>
        private void ExecUpload(string[] fileNames)
        {
            // One task per path. Each callback keeps a local copy and appends the result it is
            // given.
            List<LoadTaskItem> taskItems = new List<LoadTaskItem>();
            foreach (string fileName in fileNames)
            {
                // The chosen path is the source file for the upload.
                LoadTaskItem taskItem = new LoadTaskItem(fileName);
                taskItem.Callback = (result) =>
                    {
                        // Keeps a local copy under CurrentDirectory with the same file name,
                        // overwriting any earlier one. The host's result is then appended to the
                        // list.
                        if (File.Exists(taskItem.FileName))
                        {
                            File.Copy(taskItem.FileName, Path.Combine(CurrentDirectory, Path.GetFileName(taskItem.FileName)), true);
                        }
                        lsvFiles.AppendItem(result);
                        // Keeps the preview's item count equal to the list's, recycle entry
                        // included.
                        imagePreview1.ItemsLength = lsvFiles.Items.Count;
                    };
                taskItems.Add(taskItem);
            }

            ExecUpload(taskItems);

        }

        /// <summary>
        /// 执行上传
        /// </summary>
        /// <param name="taskItems"></param>
        private void ExecUpload(List<LoadTaskItem> taskItems)
        {
            // Without SourceId no dialog opens and nothing is uploaded.
            if (!string.IsNullOrEmpty(SourceId))
            {
                FrmLoadingWindow frm = new FrmLoadingWindow(FileLoadType.Upload);
                frm.AppendItems(taskItems);
                // Receives a task, a worker that offers ReportProgress and CancellationPending,
                // and arguments whose Cancel flag marks an abort. Its return value is the task's
                // result.
                frm.LoadFileMethod = (taskItem, worker, e) =>
                {
                    // Without an UploadFile handler, the task yields null.
                    if (UploadFile != null)
                    {
                        AttachmentFileLoadEventArgs args = new AttachmentFileLoadEventArgs(taskItem, SourceId, Arguments);
                        // The control opens the local file and hands the host a progress-reporting
                        // wrapper. Both are disposed before args.Current is returned.
                        using (FileStream fs = File.OpenRead(args.FileName))
                        {

                            // Reports 0 percent with the full file length before the host reads
                            // anything.
                            worker.ReportProgress(0, new UserState(0, fs.Length));

                            using (ProgressionStream stream = new ProgressionStream(fs))
                            {
                                args.Stream = stream;
                                // Example: 512 of 2048 bytes read gives Math.Floor(25.0), which is
                                // 25.
                                stream.ProgressChanged += (byteTotalRead, length) =>
                                {
                                    // Cancelling does not throw. It flags e.Cancel and raises
                                    // AbortLoading, leaving the host to stop reading.
                                    if (worker.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        if (AbortLoading != null)
                                        {
                                            AbortLoading(this, EventArgs.Empty);
                                        }
                                    }
                                    else
                                        worker.ReportProgress((int)Math.Floor(byteTotalRead * 100.0 / length), new UserState(byteTotalRead, length));
                                };
                                // The host must read the stream during this call, because both
                                // streams are disposed as soon as it returns.
                                UploadFile(this, args);
                            }
                        }
                        // Whatever the host left in args.Current becomes the task's result.
                        return args.Current;
                    }
                    else
                        return null;


                };
                // Modal, so it returns only when the loading window closes.
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// 执行下载
        /// </summary>
        /// <param name="item"></param>
        private void ExecDownload(ListViewItem item)
        {
            List<ListViewItem> list = new List<ListViewItem>();
            list.Add(item);

            // Goes through the dialog-based overload, so the user still picks the target path.
            ExecDownload(list);
        }

        /// <summary>
        /// 执行下载
        /// </summary>
        /// <param name="listViewItems"></param>
        private void ExecDownload(IList listViewItems)
        {
            // An empty list does nothing.
            if (listViewItems.Count > 0)
            {
                // All items are assumed to come from the list of the first item.
                FileListView list = (listViewItems[0] as ListViewItem).ListView as FileListView;

                DialogResult ret = System.Windows.Forms.DialogResult.None;
                // Exactly one of dir and fileName is filled below, depending on the item count.
                string dir = string.Empty;
                string fileName = string.Empty;
                // One item gets a save dialog with an exact target path. Several items get a
                // folder, and each keeps its own file name.
                if (listViewItems.Count == 1)
                {
                    // The suggested name is the item's stored file name.
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.RestoreDirectory = false;
                    dlg.Filter = "所有文件(*.*)|*.*";
                    dlg.FileName = list.GetFileName(listViewItems[0] as ListViewItem);
                    ret = dlg.ShowDialog();
                    fileName = dlg.FileName;
                }
                else
                {
                    FolderBrowserDialog dlgFolder = new FolderBrowserDialog();
                    dlgFolder.Description = "请选择保存目录";
                    ret = dlgFolder.ShowDialog();
                    dir = dlgFolder.SelectedPath;
                }

                // Cancelling either dialog downloads nothing.
                if (ret == System.Windows.Forms.DialogResult.OK)
                {
                    List<LoadTaskItem> taskItems = new List<LoadTaskItem>();
                    foreach (ListViewItem item in listViewItems)
                    {
                        string key = list.GetFileKey(item);
                        // Single-file mode always has exactly one item, which takes the dialog's
                        // path unchanged.
                        string fileNameFull = fileName;
                        // An empty fileName marks folder mode.
                        if (string.IsNullOrEmpty(fileName))
                        {
                            // Only the name part is kept. Example: a stored "D:\cache\a.pdf" saved
                            // into "E:\out" becomes "E:\out\a.pdf".
                            fileNameFull = Path.Combine(dir, Path.GetFileName(list.GetFileName(item)));
                        }
                        object tag = item.Tag;
                        LoadTaskItem taskItem = new LoadTaskItem(key, fileNameFull, tag, list.GetFileSize(item));
                        taskItems.Add(taskItem);
                    }

                    ExecDownload(taskItems, true);
                }
            }

        }

        /// <summary>
        /// 执行下载
        /// </summary>
        /// <param name="taskItem"></param>
        private void ExecDownload(LoadTaskItem taskItem)
        {
            // Wraps one task for the modal loader without any save dialog, so the task's FileName
            // is the target.
            List<LoadTaskItem> taskItems = new List<LoadTaskItem>();
            taskItems.Add(taskItem);

            ExecDownload(taskItems, false);
        }

        /// <summary>
        /// 执行下载
        /// </summary>
        /// <param name="taskItems"></param>
        /// <param name="showMultiItem"></param>
        private void ExecDownload(List<LoadTaskItem> taskItems,bool showMultiItem)
        {
            // Without SourceId, nothing is checked, shown or written.
            if (!string.IsNullOrEmpty(SourceId))
            {
                FrmLoadingWindow frm = new FrmLoadingWindow(FileLoadType.Download);
                frm.ShowMultiItem = showMultiItem;
                foreach (LoadTaskItem item in taskItems)
                {
                    // An existing target file that is still in use aborts the whole batch by
                    // throwing before any dialog is shown.
                    if (File.Exists(item.FileName) && FileHelper.IsBeingUsed(item.FileName))
                    {
                        throw (new IOException("文件正在下载中，请稍后操作。"));
                    }
                    // long.MinValue marks an unknown size. One such item hides progress for the
                    // whole dialog.
                    if (item.FileSize == long.MinValue)
                    {
                        frm.HideProgress = true;
                    }
                    frm.AppendItem(item);
                }

                frm.LoadFileMethod = (taskItem, worker,e) =>
                {
                    if (DownloadFile != null)
                    {
                        // The host sets Stream and FileSize on args.
                        AttachmentFileLoadEventArgs args = new AttachmentFileLoadEventArgs(taskItem, SourceId, Arguments);
                        DownloadFile(this, args);
                        // A null stream writes nothing, and the item passes without error.
                        if (args.Stream != null)
                        {
                            // The first report carries the host's FileSize as the total.
                            worker.ReportProgress(0, new UserState(0, args.FileSize));
                            // File.Create truncates any existing file at the target path.
                            using (FileStream fs = File.Create(taskItem.FileName))
                            {
                                int byteCountRead = 0;
                                long byteTotalRead = 0;
                                byte[] bytes = new byte[4096];

                                // Copies in 4096-byte chunks until Read returns 0.
                                while ((byteCountRead = args.Stream.Read(bytes, 0, bytes.Length)) > 0)
                                {
                                    if (worker.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        if (AbortLoading != null)
                                        {
                                            AbortLoading(this, EventArgs.Empty);
                                        }
                                        // Leaves the partially written file in place.
                                        break;
                                    }
                                    else
                                    {
                                        byteTotalRead += byteCountRead;
                                        fs.Write(bytes, 0, byteCountRead);
                                        // Computed in float from the host's FileSize. Example:
                                        // 3000 of 12000 bytes gives 25.
                                        int percent = (int)(byteTotalRead * 100.0f / args.FileSize);
                                        worker.ReportProgress(percent, new UserState(byteTotalRead, args.FileSize));
                                        // Sleeping 5 ms per 4096-byte chunk caps throughput at
                                        // roughly 800 KB/s (4096 bytes / 5 ms), whatever the
                                        // source speed.
                                        System.Threading.Thread.Sleep(5);
                                    }
                                }
                                fs.Flush();
                                // The host's stream is closed here, so the control takes it over
                                // once DownloadFile returns.
                                args.Stream.Close();
                            }
                            // A final report of 100 percent follows the loop.
                            worker.ReportProgress(100, new UserState(args.FileSize, args.FileSize));
                        }
                    }

                    // Download tasks always yield null; any callback receives null.
                    return null;
                };

                frm.ShowDialog();

            }
        }

        /// <summary>
        /// 预览当前图片
        /// </summary>
        private void PreviewCurrentImage()
        {
            // Uses the focused item, not the selection.
            ListViewItem item = lsvFiles.FocusedItem;
            // With no focused item the name stays empty, File.Exists fails, and the preview is
            // cleared. Tag and Index keep their previous values.
            string fileName = string.Empty;
            if (item != null)
            {
                fileName = lsvFiles.GetFileName(item);
                // The file name in Tag is how Forward and Backward find the current item.
                imagePreview1.Tag = fileName;
                // Index is the item's position in lsvFiles.Items.
                imagePreview1.Index = item.Index;
            }

            switch (fileName)
            {
                case AttachmentUtil.RecycleImageKey:
                case AttachmentUtil.RecycleEmptyImageKey:
                    imagePreview1.Image = null;
                    return;
            }

            // Shows only images already present locally and not in use, such as files still being
            // written by a download. Nothing is downloaded here.
            if (AttachmentUtil.IsImageFile(fileName) && File.Exists(fileName) && !FileHelper.IsBeingUsed(fileName))
            {
                // The image shown is whatever FileHelper.CopyImage returns for the local path.
                imagePreview1.Image = FileHelper.CopyImage(fileName);
            }
            else
            {
                imagePreview1.Image = null;
            }
        }  
        #endregion

        #endregion

        #region 事件
        #region 界面
        /// <summary>
        /// 调整控件大小
        /// </summary>
        private void FileManager_Resize(object sender, EventArgs e)
        {
            // Re-applies the layout for the current mode on every resize.
            ResetPreviewSize(imagePreview1.Visible);
            if (lblEnabledText.Visible)
            {
                // Centres the label 25 pixels above the middle. Example: height 372 and label
                // height 40 give (372 - 40) / 2 - 25 = 141.
                lblEnabledText.Top = (Height - lblEnabledText.Height) / 2 - 25;
                lblEnabledText.BringToFront();
            }
        }

        /// <summary>
        /// 重载界面
        /// </summary>
        private void FileManager_Load(object sender, EventArgs e)
        {

        }
        #endregion

        #region 菜单

        /// <summary>
        /// 切换视图模式
        /// </summary>
        private void barItemViewMode_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            // Fires on uncheck too; only the newly checked item acts.
            if ((e.Item as BarCheckItem).Checked)
            {
                // Slide mode shows a thumbnail strip under the preview, which displays the focused
                // item.
                if (e.Item.Tag == null)
                {
                    ResetPreviewSize(true);
                    lsvFiles.View = FileListViewMode.Thumbnail;

                    PreviewCurrentImage();
                }
                else
                {
                    // Other modes hide the preview and take the list mode from the item's Tag.
                    ResetPreviewSize(false);
                    lsvFiles.View = (FileListViewMode)e.Item.Tag;
                }

                // Radio behaviour. Unchecking the others re-enters this handler with Checked
                // false, which does nothing. Every submenu item must be a BarCheckItem.
                foreach (LinkPersistInfo info in barSubView.LinksPersistInfo)
                {
                    if (info.Item != e.Item)
                    {
                        (info.Item as BarCheckItem).Checked = false;
                    }
                }

            }
        }

        /// <summary>
        /// 重命名
        /// </summary>
        private void barbtnReName_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // SelectedIndexChanged may have switched LabelEdit off, and BeginEdit needs it on. At
            // least one item must be selected, because SelectedItems[0] is read.
            lsvFiles.LabelEdit = true;
            // Edits the first selected item. BeforeLabelEdit still cancels for read-only or
            // invalid items.
            lsvFiles.SelectedItems[0].BeginEdit();
        }

        /// <summary>
        /// 鼠标菜单
        /// </summary>
        private void popupMenu1_BeforePopup(object sender, CancelEventArgs e)
        {
            string fileName = string.Empty;
            bool isRightClickItem = false;
            bool isMultiSelect = lsvFiles.SelectedItems.Count > 1;

            // The target is whatever lies under the mouse pointer when the menu opens.
            ListViewHitTestInfo info = lsvFiles.HitTest(lsvFiles.PointToClient(MousePosition));
            // A right-click on empty space leaves fileName empty and isRightClickItem false.
            if (info.Item != null)
            {
                fileName = lsvFiles.GetFileName(info.Item);
                isRightClickItem = true;
            }
            // Slide view is offered only when the list holds at least one valid file.
            barItemSlide.Visibility = lsvFiles.HasValidFile ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
            

            // Update and update log are hidden without UpdateFields or when several items are
            // selected. Their Never visibility then also skips them in the loop below.
            bool showUpdateBar = _updateFields != null && !isMultiSelect;
            // One assignment sets both items.
            barbtnUpdate.Visibility = barbtnUpdateLog.Visibility = (showUpdateBar ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never);

            // A multi-selection containing any item that is not a valid file cancels the menu
            // entirely.
            if (isMultiSelect)
            {
                foreach (ListViewItem item in lsvFiles.SelectedItems)
                {
                    if (!lsvFiles.IsValidFile(item))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            foreach (LinkPersistInfo linkInfo in popupMenuView.LinksPersistInfo)
            {
                // Items hidden through Visibility (ReadOnly, update rules) stay hidden whatever
                // the link rules below decide.
                if (linkInfo.Item.Visibility != DevExpress.XtraBars.BarItemVisibility.Never)
                {
                    if (isMultiSelect)
                    {
                        // With several items selected, only the batch actions are offered.
                        if (linkInfo.Item == barbtnDownload
                            || linkInfo.Item == barbtnDelete
                            || linkInfo.Item == barbtnCopy
                            || linkInfo.Item == barbtnMove
                            )
                        {
                            linkInfo.Link.Visible = true;
                        }
                        else
                        {
                            linkInfo.Link.Visible = false;
                        }
                    }
                    else
                    {
                        //空白
                        if (isRightClickItem && lsvFiles.IsBlankFile(fileName))
                        {
                            // A blank item offers only Add, which then fills it through the update
                            // flow.
                            if (linkInfo.Item == barbtnAdd)
                            {
                                linkInfo.Link.Visible = true;
                            }
                            else
                            {
                                linkInfo.Link.Visible = false;
                            }
                        }

                        else if (isRightClickItem && !lsvFiles.IsValidFile(info.Item))
                        {
                            // A non-blank item that is not a valid file, such as the recycle-bin
                            // entry, offers only Open.
                            if (linkInfo.Item == barbtnOpen)
                            {
                                linkInfo.Link.Visible = true;
                            }
                            else
                            {
                                linkInfo.Link.Visible = false;
                            }
                        }
                        else
                        {
                            // On a valid file the file actions show. On empty space the general
                            // ones (refresh, view, add) show instead.
                            if (linkInfo.Item == barbtnOpen
                                   || linkInfo.Item == barbtnDownload
                                   || linkInfo.Item == barbtnProperty
                                   || linkInfo.Item == barbtnReName
                                   || linkInfo.Item == barbtnDelete
                                   || linkInfo.Item == barbtnCopy
                                   || linkInfo.Item == barbtnMove
                                   || linkInfo.Item == barbtnUpdate
                                   || linkInfo.Item == barbtnUpdateLog
                                   )
                            {
                                // Link.Visible acts only on this menu's links, so the toolbar
                                // copies of these items are unaffected.
                                linkInfo.Link.Visible = isRightClickItem;
                            }
                            else
                            {
                                linkInfo.Link.Visible = !isRightClickItem;
                            }
                        }
                    }
                }
            }



        }

        #region 工具栏区
        #region 添加
        /// <summary>
        /// 添加文件
        /// </summary>
        private void barbtnAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A single selected blank item is filled through the replace flow instead of adding
            // new files.
            if (lsvFiles.SelectedItems.Count == 1)
            {
                // Only a selection of exactly one item is checked for a blank file.
                ListViewItem item = lsvFiles.SelectedItems[0];
                string fileName = lsvFiles.GetFileName(item);
                if (lsvFiles.IsBlankFile(fileName))
                {
                    barbtnUpdate_ItemClick(sender, e);
                    return;
                }
            }

            // Otherwise every chosen file is uploaded as a new item.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            // Shortcuts resolve to their target files, so the target is uploaded and not the .lnk.
            dlg.DereferenceLinks = true;
            dlg.Filter = "所有文件(*.*)|*.*";
            dlg.RestoreDirectory = false;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ExecUpload(dlg.FileNames);
            }

        }

        private void barbtnAddLocal_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // barbtnAddLocal is linked in both popup menus. The clicked link tells which one, and
            // so whether to replace or add.
            if (popupMenuUpdate.ItemLinks.Contains(e.Link))
            {
                barbtnUpdate_ItemClick(sender, e);
            }
            else if (popupMenuAdd.ItemLinks.Contains(e.Link))
            {
                barbtnAdd_ItemClick(sender, e);
            }
        }

        private void barbtnAddCapture_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Example: captures are saved under Capture inside CurrentDirectory.
            FrmCaptureDialog frmCapture = new FrmCaptureDialog();
            frmCapture.CaptureDirectory = Path.Combine(CurrentDirectory, FileManager.CapturePath);

            if (frmCapture.ShowDialog() == DialogResult.OK)
            {

                // When a single blank item is selected, or the capture was chosen from the Update
                // menu, only the first captured file replaces the selected item and any further
                // captures are ignored. Otherwise every capture is uploaded as a new file.
                if (lsvFiles.SelectedItems.Count == 1)
                {
                    ListViewItem item = lsvFiles.SelectedItems[0];
                    string fileName = lsvFiles.GetFileName(item);
                    if (lsvFiles.IsBlankFile(fileName) || popupMenuUpdate.ItemLinks.Contains(e.Link))
                    {
                        List<LoadTaskItem> taskItems = new List<LoadTaskItem>();
                        // Only the first captured file is used, so FileNames must hold at least
                        // one entry.
                        LoadTaskItem taskItem = new LoadTaskItem(frmCapture.FileNames[0]);
                        taskItem.FileKey = lsvFiles.GetFileKey(item);
                        taskItem.Tag = item.Tag;
                        // The callback replaces the selected item with the result it is given.
                        taskItem.Callback = (result) =>
                        {
                            lsvFiles.UpdateItem(result, item);
                            // UpdateItem runs first so GetFileName returns the updated name. The
                            // captured file is copied to that path.
                            File.Copy(frmCapture.FileNames[0], lsvFiles.GetFileName(item), true);
                        };

                        taskItems.Add(taskItem);

                        ExecUpload(taskItems);
                    }
                    else
                    {
                        ExecUpload(frmCapture.FileNames.ToArray());
                    }
                }
                else
                {
                    ExecUpload(frmCapture.FileNames.ToArray());
                }

            }
        }

        #endregion

        /// <summary>
        /// 下载文件
        /// </summary>
        private void barbtnDownload_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // SelectedItems is passed as the IList. One item opens a save dialog and several open
            // a folder dialog.
            if (lsvFiles.SelectedItems.Count > 0)
            {
                ExecDownload(lsvFiles.SelectedItems);
            }

        }

        /// <summary>
        /// 移动File
        /// </summary>
        private void barbtnMove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (lsvFiles.SelectedItems.Count == 0)
            {
                return;
            }
            if (MoveFile != null && !string.IsNullOrEmpty(SourceId))
            {
                // The host receives the selected items. Setting Cancel keeps them in the list.
                AttachmentFileMoveEventArgs args = new AttachmentFileMoveEventArgs(lsvFiles.SelectedItems, SourceId, Arguments);
                MoveFile(this, args);
                if (!args.Cancel)
                {
                    // Only the list entries are removed; no local file is touched.
                    lsvFiles.RemoveItems(lsvFiles.SelectedItems);
                }
            }
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        private void barbtnCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (lsvFiles.SelectedItems.Count == 0)
            {
                return;
            }

            if (CopyFile != null && !string.IsNullOrEmpty(SourceId))
            {
                AttachmentFileMoveEventArgs args = new AttachmentFileMoveEventArgs(lsvFiles.SelectedItems, SourceId, Arguments);
                CopyFile(this, args);
                if (!args.Cancel)
                {
                    // args.FileNames and args.NewDirectory are read only after the handler
                    // returns. Names that do not exist locally are skipped.
                    foreach (string fileName in args.FileNames)
                    {
                        if (File.Exists(fileName))
                        {
                            // File.Copy without overwrite throws if the destination file already
                            // exists. Source paths and NewDirectory come from the event args.
                            File.Copy(fileName, Path.Combine(args.NewDirectory, Path.GetFileName(fileName)));
                        }
                    }
                }
            }
        }

        private void barbtnOpen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Open acts only on exactly one selected item; with none or several it does nothing.
            if (lsvFiles.SelectedItems.Count == 1)
            {
                OpenFile(lsvFiles.SelectedItems[0]);
            }

        }

        /// <summary>
        /// 更换
        /// </summary>
        private void barbtnUpdate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Replacing needs a selected item to replace.
            if (lsvFiles.SelectedItems.Count == 0)
            {
                return;
            }

            OpenFileDialog dlgOpen = new OpenFileDialog();
            // Replacing takes exactly one file.
            dlgOpen.Multiselect = false;
            dlgOpen.DereferenceLinks = true;
            dlgOpen.Filter = "所有文件(*.*)|*.*";
            dlgOpen.RestoreDirectory = false;
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                // Uses the first selected item. The context menu hides this entry when several
                // items are selected.
                ListViewItem item = lsvFiles.SelectedItems[0];
                string fileName = lsvFiles.GetFileName(item);

                List<LoadTaskItem> taskItems = new List<LoadTaskItem>();
                // The chosen file is the upload source, and the task carries the selected item's
                // key and Tag.
                LoadTaskItem taskItem = new LoadTaskItem(dlgOpen.FileName);
                taskItem.FileKey = lsvFiles.GetFileKey(item);
                taskItem.Tag = item.Tag;
                taskItem.Callback = (result) =>
                {
                    // Replaces the item with the result it is given.
                    lsvFiles.UpdateItem(result, item);
                    // Same order as the capture path: update the item, then copy the chosen file
                    // over the item's current local path.
                    File.Copy(dlgOpen.FileName, lsvFiles.GetFileName(item), true);
                };

                taskItems.Add(taskItem);

                ExecUpload(taskItems);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        private void barbtnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Requires a handler, a selection and SourceId; otherwise nothing happens.
            if (DeleteFile != null && lsvFiles.SelectedItems.Count > 0 && !string.IsNullOrEmpty(SourceId))
            {
                // If the host sets Cancel, the items stay in the list and nothing reaches the
                // recycle source.
                AttachmentFileMoveEventArgs args = new AttachmentFileMoveEventArgs(lsvFiles.SelectedItems, SourceId, Arguments);
                DeleteFile(this, args);
                if (!args.Cancel)
                {
                    foreach (ListViewItem item in lsvFiles.SelectedItems)
                    {
                        // Each record is inserted at index 0, so several deleted items land in
                        // reverse selection order. This happens even when the recycle bin is off.
                        bindingSourceRecycle.Insert(0, item.Tag);
                    }
                    // Tags are pushed to the recycle source first, because removal drops the items
                    // from the list.
                    lsvFiles.RemoveItems(lsvFiles.SelectedItems);
                }

            }

        }

        /// <summary>
        /// 查看文件记录文件
        /// </summary>
        private void barbtnUpdateLog_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The second condition implies the first, so the update log opens only for exactly one
            // item.
            if (lsvFiles.SelectedItems.Count > 0 && lsvFiles.SelectedItems.Count == 1)
            {
                ListViewItem item = lsvFiles.SelectedItems[0];
                ViewUpdateLog(item);
            }
        }

        /// <summary>
        /// 查看属性
        /// </summary>
        private void barbtnProperty_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Properties open editable here, and only for a single selection.
            if (lsvFiles.SelectedItems.Count > 0 && lsvFiles.SelectedItems.Count == 1)
            {
                ListViewItem item = lsvFiles.SelectedItems[0];
                ViewProperties(item, false);

            }
        }
        /// <summary>
        /// 屏幕刷新
        /// </summary>
        private void barbtnRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Reloads through RefreshData, then forces a repaint of the list.
            RefreshData(false);
            lsvFiles.Invalidate();
        }

        #endregion

        #endregion      

        #region ListView
        private void lsvFiles_DataSourceChanged(object sender, EventArgs e)
        {
            // Adds or reuses the recycle-bin entry. Its pseudo name and icon reflect whether the
            // recycle source holds items.
            if (_useRecycle)
            {
                // Example: an empty recycle source gives RecycleEmptyImageKey, and one or more
                // records give RecycleImageKey.
                string fileName = AttachmentUtil.RecycleEmptyImageKey;
                if (bindingSourceRecycle.Count > 0)
                {
                    fileName = AttachmentUtil.RecycleImageKey;
                }

                // An existing entry under the same pseudo name is reused, not added again.
                ListViewItem item = lsvFiles.FindItemByFileName(fileName);
                if (item == null)
                {
                    item = new ListViewItem("回收站");
                    item.ToolTipText = "包含您已删除的文件";
                    lsvFiles.Items.Add(item);
                }
                item.ImageIndex = lsvFiles.GetImageIndex(fileName);
                // Tag holds the pseudo name string rather than a data record.
                item.Tag = fileName;
            }
            // The count includes the recycle-bin entry.
            imagePreview1.ItemsLength = lsvFiles.Items.Count;

        }

        /// <summary>
        /// 编辑时，如果无物理文件，则取消编辑，如果以只读，则取消编辑。
        /// </summary>
        private void lsvFiles_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            // e.Item is an index into Items.
            ListViewItem item = lsvFiles.Items[e.Item];
            // Blocks renaming in read-only mode or for items the list does not treat as valid
            // files, such as the recycle-bin entry.
            if (_readOnly || !lsvFiles.IsValidFile(item))
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// 绘制
        /// </summary>
        private void lsvFiles_Paint(object sender, PaintEventArgs e)
        {
            OnPaint(e);
        }


        /// <summary>
        /// 编辑后，如果改变扩展名，取消编辑。通知相关项改变，如重命名后Owner改变
        /// </summary>
        private void lsvFiles_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Mono's label editor in icon view is multi-line, so Enter leaves a line break at the
            // end of the label.
            string label = e.Label?.TrimEnd('\r', '\n');
            if (!e.CancelEdit && !string.IsNullOrEmpty(label) && !string.IsNullOrEmpty(SourceId))
            {
                // The renamed item is looked up by index, as in BeforeLabelEdit.
                ListViewItem item = lsvFiles.Items[e.Item];
                string filePath = lsvFiles.GetFileName(item);

                // Extensions are compared case-insensitively. Example: "a.PDF" renamed to "b.pdf"
                // raises no prompt.
                if (Path.GetExtension(filePath.ToLower()) != Path.GetExtension(label.ToLower()))
                {
                    if (XtraMessageBox.Show("如果改变文件扩展名，可能会导致文件不可用？\r\n\r\n确定要更改吗", "提示",
                                   MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.OK)
                    {
                        e.CancelEdit = true;
                        return;
                    }
                }
                // The list builds the record to report from the item and the new label.
                object current = lsvFiles.GetEditItemObject(item, label);

                AttachmentFileEditEventArgs args = new AttachmentFileEditEventArgs(current, SourceId, Arguments);
                // Without an EditFile handler, the list is still updated from args.Current.
                if (EditFile != null)
                    EditFile(this, args);

                lsvFiles.EditItem(item, args.Current);
                // The item shows the new name already; the label with its line break is not put
                // back over it.
                e.CancelEdit = label != e.Label;
            }
        }

        private void lsvFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A second click on a selected item starts its label edit; Mono's ListView can end the
            // program when BeforeLabelEdit refuses it, so the edit is offered only where it is allowed.
            lsvFiles.LabelEdit = lsvFiles.SelectedItems.Count == 1 && !_readOnly && lsvFiles.IsValidFile(lsvFiles.SelectedItems[0]);
            // Only a single selection refreshes the preview. Selecting several items keeps the
            // previous image.
            if (imagePreview1.Visible && lsvFiles.SelectedItems.Count == 1)
            {
                PreviewCurrentImage();
            }
        }

        private void lsvFiles_ItemDoubleClick(object sender, FileListViewItemEventArgs e)
        {
            // Double-click opens the item, and this also covers blank items and the recycle-bin
            // entry.
            OpenFile(e.Item);
        }

        /// <summary>
        /// 根据选择状态启用移动、复制、删除按钮
        /// </summary>
        private void lsvFiles_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Computed from the whole selection, because this event fires once for each item whose
            // state changes.
            bool isSelected = lsvFiles.SelectedItems.Count > 0;

            // Rename, Open and the other menu-only items are not toggled here.
            barbtnMove.Enabled = barbtnCopy.Enabled = barbtnDelete.Enabled = isSelected;
        }


        /// <summary>
        /// Relays the list's event to the host, with this control as sender.
        /// </summary>
        private void lsvFiles_CustomPropertyDescriptor(object sender, CustomPropertyDescriptorEventArgs e)
        {
            if (CustomPropertyDescriptor != null)
            {
                CustomPropertyDescriptor(this, e); 
            }
        }

        private void lsvFiles_ThumbImageLoad(object sender, FileListViewItemEventArgs e)
        {
            // fileName is the local path that the thumbnail download writes to.
            string fileKey = lsvFiles.GetFileKey(e.Item);
            string fileName = lsvFiles.GetFileName(e.Item);
            long fileSize = lsvFiles.GetFileSize(e.Item);
            object tag = e.Item.Tag;
            // Thumbnails load one at a time through the queue. The callback sets the icon from the
            // downloaded local path.
            LoadTaskQueue.Enqueue(new LoadTaskItem(fileKey, fileName, tag, fileSize)
            {
                Callback = (result) =>
                    {
                        // result is the local path string passed in by
                        // bgwLoadThumb_RunWorkerCompleted.
                        e.Item.ImageIndex = lsvFiles.GetImageIndex((string)result);
                    }
            });

            RunLoadThumb();
        }

        private void lsvFiles_DragDropItem(object sender, FileListViewItemEventArgs e)
        {
            // Dropping a blank item is ignored.
            string fileName = lsvFiles.GetFileName(e.Item);
            // Dropping a non-blank item runs the delete path for the current selection, with a
            // null event argument.
            if(!lsvFiles.IsBlankFile(fileName))
            {
                barbtnDelete_ItemClick(sender, null);
            }

        }
        #endregion

        #region 回收站
        private void OpenFileRecycles()
        {
            // The dialog receives this control.
            FrmRecycles frm = new FrmRecycles(this);

            // Read-only mode and the field mappings follow this control's settings.
            frm.ReadOnly = _readOnly;
            frm.FileKeyField = lsvFiles.FileKeyField;
            frm.FileNameField = lsvFiles.FileNameField;
            frm.FileSizeField = lsvFiles.FileSizeField;

            //incoming events
            frm.RecoveryFile +=new EventHandler<AttachmentFileMoveEventArgs>(frmRecycles_RecoveryFile);
            // The dialog's requests come back to the handlers below.
            frm.DownloadFile+=new EventHandler<AttachmentFileMoveEventArgs>(frmRecycles_DownloadFile);
            frm.ViewUpdateLog += new EventHandler<AttachmentFileMoveEventArgs>(frmRecycles_ViewUpdateLog);
            frm.ViewProperties += new EventHandler<AttachmentFileMoveEventArgs>(frmRecycles_ViewProperties);
            frm.CustomPropertyDescriptor += new EventHandler<CustomPropertyDescriptorEventArgs>(frmRecycles_CustomPropertyDescriptor);
            frm.RefreshList += new EventHandler(frmRecycles_RefreshList);

            // The dialog gets the raw recycle data, not the binding source.
            frm.DataSource = _recyclesDataSource;

            // Modal, so the handlers below run while it is open.
            frm.ShowDialog();

        }

        private void frmRecycles_CustomPropertyDescriptor(object sender, CustomPropertyDescriptorEventArgs e)
        {
            if (CustomPropertyDescriptor != null)
            {
                CustomPropertyDescriptor(this, e);
            }
        }

        private void frmRecycles_RefreshList(object sender, EventArgs e)
        {
            RefreshData(false);
            // sender must be the FrmRecycles that raised the event.
            FrmRecycles frm = sender as FrmRecycles;
            // Rebinds to _recyclesDataSource as it stands after RefreshData, since a load result
            // replaces it in OnExecCompleted.
            frm.DataSource = _recyclesDataSource;
        }

        private void frmRecycles_ViewProperties(object sender, AttachmentFileMoveEventArgs e)
        {
            // Only the first item is shown; properties open read-only.
            ViewProperties(e.ItemCollection[0] as ListViewItem,true);
        }

        /// <summary>
        /// Only the first item of the dialog's collection is used.
        /// </summary>
        private void frmRecycles_ViewUpdateLog(object sender, AttachmentFileMoveEventArgs e)
        {
            ViewUpdateLog(e.ItemCollection[0] as ListViewItem);
        }

        /// <summary>
        /// The whole collection goes through the dialog-based download, so the user picks a file or
        /// folder as for list items.
        /// </summary>
        private void frmRecycles_DownloadFile(object sender, AttachmentFileMoveEventArgs e)
        {
            ExecDownload(e.ItemCollection);
        }

        private void frmRecycles_RecoveryFile(object sender, AttachmentFileMoveEventArgs e)
        {
            // Without a RecoveryFile handler, nothing is restored.
            if (RecoveryFile != null)
            {
                // Tags are collected before the event, so the handler cannot change which records
                // move back.
                List<object> tags = new List<object>();
                foreach (ListViewItem item in e.ItemCollection)
                {
                    tags.Add(item.Tag);
                }

                // The host may set e.Cancel to keep the records in the recycle bin.
                RecoveryFile(this, e);
                if (!e.Cancel)
                {
                    tags.ForEach((tag) =>
                        {
                            // Each record returns to the list and leaves the recycle source, in
                            // the order of the dialog's collection.
                            lsvFiles.AppendItem(tag);
                            bindingSourceRecycle.Remove(tag);
                        });

                    // Re-run so the recycle-bin entry switches between its full and empty states.
                    lsvFiles_DataSourceChanged(sender, EventArgs.Empty);
                }
            }
        }

        #endregion

        #region 后台装载
        /// <summary>
        /// Called after each enqueue and after each completed task.
        /// </summary>
        private void RunLoadThumb()
        {
            // Starts the next item only when the worker is idle. RunWorkerCompleted continues the
            // chain.
            if (LoadTaskQueue.Count > 0 && !bgwLoadThumb.IsBusy)
            {
                LoadTaskItem taskItem = LoadTaskQueue.Dequeue();
                bgwLoadThumb.RunWorkerAsync(taskItem);
            }
        }

        /// <summary>
        /// Runs on the worker thread, so DownloadFile handlers are raised off the UI thread here,
        /// unlike the modal download path.
        /// </summary>
        private void bgwLoadThumb_DoWork(object sender, DoWorkEventArgs e)
        {
            // Without a handler or SourceId no file is written, but the task is still returned.
            LoadTaskItem taskItem = e.Argument as LoadTaskItem;
            if (DownloadFile != null && !string.IsNullOrEmpty(SourceId))
            {
                AttachmentFileLoadEventArgs args = new AttachmentFileLoadEventArgs(taskItem, SourceId, Arguments);
                DownloadFile(this, args);
                // Unlike the modal download, nothing here reports progress, checks for
                // cancellation or pauses.
                if (args.Stream != null)
                {
                    // Overwrites any existing file at the task's path.
                    using (FileStream fs = File.Create(taskItem.FileName))
                    {
                        int byteCountRead = 0;
                        long byteTotalRead = 0;
                        byte[] bytes = new byte[4096];

                        while ((byteCountRead = args.Stream.Read(bytes, 0, bytes.Length)) > 0)
                        {
                            byteTotalRead += byteCountRead;
                            fs.Write(bytes, 0, byteCountRead);
                        }
                        fs.Flush();
                        args.Stream.Close();
                    }
                }

            }
            // Set even when nothing was downloaded, so the callback still runs.
            e.Result = taskItem;
        }

        private void bgwLoadThumb_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // On error, pending thumbnails are dropped and the error is rethrown on the UI
                // thread.
                LoadTaskQueue.Clear();
                throw new Util.ControlInnerException(e.Error);
            }

            // Result is the task that DoWork set.
            LoadTaskItem taskItem = e.Result as LoadTaskItem;
            if (taskItem.Callback != null)
            {
                // The callback receives the local path string, which the ThumbImageLoad callback
                // casts back.
                taskItem.Callback(taskItem.FileName);
            }

            // Chains on to the next queued thumbnail.
            RunLoadThumb();

        }
        #endregion

        #region ImagePreview操作
        private void imagePreview1_Backward(object sender, EventArgs e)
        {
            // Tag is null until an item has been previewed, and until then Backward does nothing.
            if (imagePreview1.Tag != null)
            {
                string fileName = imagePreview1.Tag.ToString();
                ListViewItem item = lsvFiles.FindItemByFileName(fileName);
                if (item != null)
                {
                    // Clearing first leaves exactly one selected item, which lets
                    // SelectedIndexChanged refresh the preview.
                    foreach (ListViewItem selectedItem in lsvFiles.SelectedItems)
                    {
                        selectedItem.Selected = false;
                    }

                    // Nearest by screen layout, not by index. At the edge the selection stays
                    // cleared.
                    ListViewItem nextItem = item.FindNearestItem(SearchDirectionHint.Left);
                    if (nextItem != null)
                    {
                        // Focused first: the preview shows the focused item when the selection
                        // change refreshes it.
                        nextItem.Focused = true;
                        nextItem.Selected = true;
                    }
                }
            }
        }

        private void imagePreview1_Forward(object sender, EventArgs e)
        {
            // Mirrors Backward, moving to the right.
            if (imagePreview1.Tag != null)
            {
                string fileName = imagePreview1.Tag.ToString();
                ListViewItem item = lsvFiles.FindItemByFileName(fileName);
                if (item != null)
                {

                    foreach (ListViewItem selectedItem in lsvFiles.SelectedItems)
                    {
                        selectedItem.Selected = false;
                    }

                    // Same as Backward, searching to the right.
                    ListViewItem nextItem = item.FindNearestItem(SearchDirectionHint.Right);
                    if (nextItem != null)
                    {
                        // Focused first: the preview shows the focused item when the selection
                        // change refreshes it.
                        nextItem.Focused = true;
                        nextItem.Selected = true;
                    }
                }
            }
        }
        #endregion
        #endregion
    }

}
