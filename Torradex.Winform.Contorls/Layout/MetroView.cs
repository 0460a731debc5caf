/*
 * Lays out and draws a grid of tiles, optionally under group headers, on one PictureBox hosted in
 * this auto-scrolling panel, and turns that box's mouse and drag events into selection, clicks,
 * hot-tracking, tooltips, popups and drag-and-drop reordering. Every paint rebuilds the layout:
 * CalculateBounds gives each item its column, row and Bounds and each sub-item its Bounds, then
 * the paint handler draws items, headers, the drag ghost and the insertion mark from those
 * rectangles. Mouse handlers hit-test against the Bounds and SubAreaBounds left by the latest
 * paint, so layout and hit-testing share state through the items themselves. Three timers delay
 * the item tooltip and the showing and hiding of the lazily created popup panel. Positions are
 * converted from picture-box to view coordinates before the view's own mouse events are raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DevExpress.Skins;

using Torradex.Winform.Contorls.Properties;
using Torradex.Winform.Contorls.Util;

namespace Torradex.Winform.Contorls.Layout
{
    /// <summary>
    /// MSN简聊风格控件(重构版)
    /// </summary>
    [DefaultEvent("ItemClick")]
    [DefaultProperty("Items")]
    public class MetroView : Panel
    {
        /// <summary>
        /// Draws every tile, header and drag mark in its Paint handler and receives all mouse and
        /// drag events; CalculateBounds sets its height, so the panel's AutoScroll scrolls it.
        /// </summary>
        private PictureBox pictureBox1;

        /// <summary>
        /// Shows an item's ToolTipText after the hover delay driven by timer1; its Tag holds the
        /// item the pending or shown tip belongs to, and HideItemToolTip clears it.
        /// </summary>
        private ToolTip itemToolTip1;
        /// <summary>
        /// Shows the hot sub-item's text with markup stripped; the text set on pictureBox1 doubles
        /// as the flag that this tip is up, which blocks the item tip.
        /// </summary>
        private ToolTip subToolTip1;

        /// <summary>
        /// Polls the hover position while an item tip is pending; its Tag holds the last cursor
        /// position seen, so the tip appears only once the cursor has stopped.
        /// </summary>
        private Timer timer1;
        /// <summary>
        /// Single-shot delays of 30 ms: the first shows the popup for a newly hot item, the second
        /// checks after the cursor leaves whether the popup and hot item should be dropped.
        /// </summary>
        private Timer timerShowPopup;
        private Timer timerHidePopup;

        private string _text = string.Empty;

        private MetroViewItemCollection _items = null;
        private MetroViewGroupCollection _groups = null;
        /// <summary>
        /// When true every item image is drawn at ItemImageSize and the sub-item width is computed
        /// from it; when false each image keeps its own size, clamped to the padded tile.
        /// </summary>
        private bool _accordantImageSize = true;
        private bool _subAreaAutoScroll = false;
        private ImageList _groupImages = null;
        private ImageList _itemImages = null;

        private bool _skinned = false;
        private bool _showGroups = false;
        private bool _showLabel = true;
        /// <summary>
        /// Default label band: 14 pixels plus the 2 + 2 vertical label margin, so shown labels add
        /// 18 pixels to every tile row.
        /// </summary>
        private int _labelHeight = 14;
        private Padding _labelMargin = new Padding(2);
        private bool _allowItemTextAcrossColumn = true;
        private bool _allowAnimate = true;
        private bool _showPopup = false;
        private int _popupPanelMaxWidth = -1;
        private bool _autoScroll = true;
        private bool _hotTrack = false;
        /// <summary>
        /// With these defaults a tile cell is 32 + 20 + 4 = 56 pixels wide and 32 + 20 + 4 + 18 =
        /// 74 pixels high, and a header is 24 + 4 + 4 = 32 pixels high; all of these are derived
        /// again at every paint.
        /// </summary>
        private Padding _padding = new Padding(2);
        private Padding _itemMargin = new Padding(2);
        private Padding _itemPadding = new Padding(10);
        private Padding _groupPadding = new Padding(10, 2, 10, 2);
        private Padding _subAreaPadding = new Padding(4);
        private int _subItemSpacing = 2;

        /// <summary>
        /// Where the left button went down on an item, in picture-box coordinates; MouseMove starts
        /// a drag only after the cursor leaves a 6x6 square around it, and MouseUp resets it to
        /// Point.Empty.
        /// </summary>
        private Point _mouseDownPoint = Point.Empty;
        /// <summary>
        /// Set just before DoDragDrop. Cleared on drop, on mouse-up, or when the drag leaves with
        /// no button held. While it is true the ghost tile is painted and popups are not opened.
        /// </summary>
        private bool _isItemDragging = false;
        /// <summary>
        /// Cursor offset inside the grabbed tile, kept so the ghost at _dragItemPoint stays under
        /// the cursor at the spot where it was grabbed.
        /// </summary>
        private Point _dragItemMouseOffset = Point.Empty;
        private Point _dragItemPoint = Point.Empty;
        private bool _dragOnlyInGroup = true;
        /// <summary>
        /// Effect chosen by the last DragOver, read back by the paint handler.
        /// </summary>
        private DragDropEffects _dragDropEffects = DragDropEffects.None;

        /// <summary>
        /// The SelectedItem setter keeps this in step with the items' Selected flags.
        /// </summary>
        private MetroViewItem _selectedItem = null;
        /// <summary>
        /// Item under the cursor when HotTrack is on, or the item the popup reports; the hide timer
        /// clears it once the cursor is away from both.
        /// </summary>
        private MetroViewItem _hotTrackItem = null;
        private MetroViewSubItem _hotTrackSubItem = null;

        /// <summary>
        /// Latest cursor position over the picture box; timer1 compares it with the position it saw
        /// on its previous tick.
        /// </summary>
        private Point _lastHoverPosition = Point.Empty;

        /// <summary>
        /// Each appearance is cloned before it is handed to draw events, so handlers can change
        /// their copy without altering these shared instances.
        /// </summary>
        private ControlAppearance _appearanceItem = new ControlAppearance();
        private ControlAppearance _appearanceSubItem = new ControlAppearance();
        private ControlAppearance _appearanceGroup = new ControlAppearance();

        /// <summary>
        /// 初始化类<see cref="MetroView"/>的新实例。
        /// </summary>
        public MetroView()
        {
            // A non-selectable control with no tab stop never takes keyboard focus; ResizeRedraw
            // and the double-buffering styles apply to the panel itself, while the tiles are drawn
            // on the picture box.
            this.TabStop = false;
            this.SetStyle(ControlStyles.Selectable, false);
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            InitAppearance();

            // From here on, every item or group added gets this view as its View and triggers a
            // repaint.
            Items.CollectionChanged += new CollectionChangeEventHandler(Items_CollectionChanged);
            Groups.CollectionChanged += new CollectionChangeEventHandler(Groups_CollectionChanged);

            InitializeComponent();
            // Panel scrolling is on by default; it is what exposes the part of the tall picture
            // box below the visible area.
            base.AutoScroll = _autoScroll;
        }

        /// <summary>
        /// 获取项外观。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("外观")]
        public ControlAppearance AppearanceItem
        {
            get { return _appearanceItem; }
        }

        /// <summary>
        /// 获取子项外观。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("外观")]
        public ControlAppearance AppearanceSubItem
        {
            get { return _appearanceSubItem; }
        }

        /// <summary>
        /// 获取组外观。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("外观")]
        public ControlAppearance AppearanceGroup
        {
            get { return _appearanceGroup; }
        }

        /// <summary>
        /// 获取最大列号。
        /// </summary>
        [Browsable(false)]
        public int MaxColumn
        {
            // Counts the whole tile cells that fit across the client width after padding. With a
            // 300-pixel client, padding 2 + 2 and a 56-pixel cell, (300 - 4) / 56 = 5 columns.
            // Integer division drops a partial cell, and a client narrower than one cell gives 0.
            get { return (this.ClientSize.Width - this.Padding.Horizontal) / (ItemImageSize.Width + ItemPadding.Horizontal + ItemMargin.Horizontal); }
        }

        /// <summary>
        /// 获取或设置选中项。
        /// </summary>
        [DefaultValue(null)]
        [Category("外观")]
        [Description("获取或设置选中项")]
        public MetroViewItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Assigning the current item again does nothing and raises no event. Otherwise the
                // previous item is unmarked before the new one is marked, so it never stays
                // marked. Then listeners and a visible popup are notified and the tiles are
                // repainted.
                if (value != _selectedItem)
                {
                    if (_selectedItem != null)
                    {
                        _selectedItem.Selected = false;
                    }
                    if (value != null)
                    {
                        value.Selected = true;
                    }
                    _selectedItem = value;
                    this.OnSelectItemChanged(new MetroViewItemEventArgs(_selectedItem));
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取项集合。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("数据")]
        [Description("获取项集合")]
        [Localizable(true)]
        public MetroViewItemCollection Items
        {
            get
            {
                // Created on first access. The constructor's subscription is that first access, so
                // the collection exists before any designer code fills it; Groups works the same
                // way.
                if (_items == null)
                {
                    _items = new MetroViewItemCollection();
                }
                return _items;
            }
        }

        /// <summary>
        /// 获取组集合。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("数据")]
        [Description("获取组集合")]
        [Localizable(true)]
        public MetroViewGroupCollection Groups
        {
            get
            {
                if (_groups == null)
                {
                    _groups = new MetroViewGroupCollection();
                }
                return _groups;
            }
        }

        /// <summary>
        /// 获取或设置是否显示item分组
        /// </summary>
        [DefaultValue(false)]
        [Category("外观")]
        public bool ShowGroup
        {
            get { return _showGroups; }
            set
            {
                // Like the other layout and appearance setters, this invalidates the picture box
                // only when the value changes; the next paint recomputes every bound from the new
                // value.
                if (_showGroups != value)
                {
                    _showGroups = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置是否显示标签
        /// </summary>
        [DefaultValue(true)]
        [Category("外观")]
        public bool ShowLabel
        {
            get { return _showLabel; }
            set
            {
                if (_showLabel != value)
                {
                    _showLabel = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置标签高度。
        /// </summary>
        [DefaultValue(14)]
        [Category("外观")]
        [Description("获取或设置标签高度")]
        public int LabelHeight
        {
            get { return _labelHeight; }
            set
            {
                if (_labelHeight != value)
                {
                    _labelHeight = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置是否允许矫正项文本跨列。
        /// </summary>
        [DefaultValue(true)]
        [Category("外观")]
        public bool AllowItemTextAcrossColumn
        {
            get { return _allowItemTextAcrossColumn; }
            set
            {
                if (_allowItemTextAcrossColumn != value)
                {
                    _allowItemTextAcrossColumn = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置组图像集合。
        /// </summary>
        [DefaultValue(null)]
        [Category("外观")]
        public ImageList GroupImages
        {
            get { return _groupImages; }
            set
            {
                // Assigning the list already held skips the repaint. Whatever list is assigned
                // here is disposed along with this view.
                if (!object.Equals(_groupImages, value))
                {
                    _groupImages = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置项图像集合。
        /// </summary>
        [DefaultValue(null)]
        [Category("外观")]
        public ImageList ItemImages
        {
            get { return _itemImages; }
            set
            {
                if (!object.Equals(_itemImages, value))
                {
                    _itemImages = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置是否统一图片尺寸
        /// </summary>
        [DefaultValue(true)]
        [Category("外观")]
        [Description("获取或设置是否统一图片尺寸")]
        public bool AccordantImageSize
        {
            get { return _accordantImageSize; }
            set
            {
                if (_accordantImageSize != value)
                {
                    _accordantImageSize = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取一个值，该值表示应用内边距的正方形区域。不建议修改此边距
        /// </summary>
        [TypeConverter(typeof(PaddingConverter))]
        [DefaultValue(2)]
        [Category("布局")]
        public Padding Padding
        {
            // Hides Control.Padding: the base value is left untouched, and only this one feeds
            // MaxColumn, CalculateBounds and SetItemBounds.
            get { return _padding; }
            set
            {
                if (_padding != value)
                {
                    _padding = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置项边距
        /// </summary>
        [TypeConverter(typeof(PaddingConverter))]
        [DefaultValue(2)]
        [Category("布局")]
        [Description("获取或设置项边距")]
        public Padding ItemMargin
        {
            get { return _itemMargin; }
            set
            {
                if (_itemMargin != value)
                {
                    _itemMargin = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置标签边距
        /// </summary>
        [TypeConverter(typeof(PaddingConverter))]
        [DefaultValue(2)]
        [Category("布局")]
        [Description("获取或设置标签边距")]
        public Padding LabelMargin
        {
            get { return _labelMargin; }
            set
            {
                if (_labelMargin != value)
                {
                    _labelMargin = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置项内边距
        /// </summary>
        [TypeConverter(typeof(PaddingConverter))]
        [DefaultValue(10)]
        [Category("布局")]
        public Padding ItemPadding
        {
            get { return _itemPadding; }
            set
            {
                if (_itemPadding != value)
                {
                    _itemPadding = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置子项区边距
        /// </summary>
        [TypeConverter(typeof(PaddingConverter))]
        [DefaultValue(4)]
        [Category("布局")]
        [Description("获取或设置子项区边距")]
        public Padding SubAreaPadding
        {
            get { return _subAreaPadding; }
            set
            {
                if (_subAreaPadding != value)
                {
                    _subAreaPadding = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置子项间距
        /// </summary>
        [DefaultValue(2)]
        [Category("布局")]
        [Description("获取或设置子项间距")]
        public int SubItemSpacing
        {
            get { return _subItemSpacing; }
            set
            {
                if (_subItemSpacing != value)
                {
                    _subItemSpacing = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置是否使用HotTrack
        /// </summary>
        [DefaultValue(false)]
        [Category("外观")]
        public bool HotTrack
        {
            get { return _hotTrack; }
            // Takes effect on the next mouse move and paint, and requests no repaint. Without it
            // MouseMove tracks no hot item, no hot sub-item, no sub-item tooltip and no popup.
            set { _hotTrack = value; }
        }

        /// <summary>
        /// 获取或设置子项区是否自动滚动
        /// </summary>
        [DefaultValue(false)]
        [Category("外观")]
        public bool SubAreaAutoScroll
        {
            get { return _subAreaAutoScroll; }
            set
            {
                if (_subAreaAutoScroll != value)
                {
                    _subAreaAutoScroll = value;
                    pictureBox1.Invalidate();
                }
            }
        }

        /// <summary>
        /// 获取或设置是否使用皮肤样式
        /// </summary>
        [DefaultValue(false)]
        [Category("Dev")]
        public bool Skinned
        {
            get { return _skinned; }
            // Chooses skin images over system colors when painting headers, selected tiles and hot
            // tiles; it is read at paint time, with no repaint requested here.
            set { _skinned = value; }
        }

        /// <summary>
        /// 获取是否正在拖动项
        /// </summary>
        [Browsable(false)]
        public bool IsItemDragging
        {
            get { return _isItemDragging; }
        }

        /// <summary>
        /// 获取或设置是否使用动画展现Popup
        /// </summary>
        [Category("行为")]
        [DefaultValue(true)]
        public bool AllowAnimate
        {
            get { return _allowAnimate; }
            set { _allowAnimate = value; }
        }

        /// <summary>
        /// 获取或设置是否允许弹出小区
        /// </summary>
        [Category("行为")]
        [DefaultValue(false)]
        public bool ShowPopup
        {
            get { return _showPopup; }
            // Besides allowing the popup, this gates creation of PopupPanel and the Popup
            // sub-panel mode proposed by SetSubItemBounds.
            set { _showPopup = value; }
        }

        /// <summary>
        /// 获取或设置是否只有组内可拖动
        /// </summary>
        [DefaultValue(true)]
        [Category("行为")]
        public bool DragOnlyInGroup
        {
            get { return _dragOnlyInGroup; }
            // Checked during DragOver and when painting the mark: while it is set, a drop is
            // refused unless the target item has the dragged item's Group.
            set { _dragOnlyInGroup = value; }
        }

        /// <summary>
        /// 获取或设置是否可将项拖动出界
        /// </summary>
        [DefaultValue(false)]
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set
            {
                // Drag events are wired on the picture box, so it must accept drops too; the same
                // flag also gates starting a drag in MouseDown and MouseMove and painting the
                // ghost.
                base.AllowDrop = value;
                pictureBox1.AllowDrop = value;
            }
        }

        /// <summary>
        /// 获取或设置弹出面板最大宽度
        /// </summary>
        [DefaultValue(-1)]
        [Category("外观")]
        public int PopupPanelMaxWidth
        {
            get { return _popupPanelMaxWidth; }
            set { _popupPanelMaxWidth = value; }
        }

        /// <summary>
        /// 获取HotTrack项。
        /// </summary>
        [Browsable(false)]
        public MetroViewItem HotTrackItem
        {
            get { return _hotTrackItem; }
        }

        /// <summary>
        /// 获取HotTrack子项。
        /// </summary>
        [Browsable(false)]
        public MetroViewSubItem HotTrackSubItem
        {
            get { return _hotTrackSubItem; }
            internal set { _hotTrackSubItem = value; }
        }

        #region PopupPanel
        private MetroViewPopupPanel metroViewPopupPanel1;
        internal MetroViewPopupPanel PopupPanel
        {
            get
            {
                // Returns null whenever ShowPopup is false, so callers test ShowPopup first. The
                // panel is built once, on the first access with ShowPopup on. It is wired to
                // forward its mouse, click and draw events to this view and added to this panel's
                // Controls.
                if (this.ShowPopup)
                {
                    if (this.metroViewPopupPanel1 == null)
                    {
                        this.metroViewPopupPanel1 = new MetroViewPopupPanel(this);
                        this.metroViewPopupPanel1.MouseMove += metroViewPopupPanel1_MouseMove;
                        this.metroViewPopupPanel1.MouseLeave += metroViewPopupPanel1_MouseLeave;
                        this.metroViewPopupPanel1.MouseWheel += metroViewPopupPanel1_MouseWheel;
                        this.metroViewPopupPanel1.SubItemClick += metroViewPopupPanel1_SubItemClick;
                        this.metroViewPopupPanel1.DrawSubItem += metroViewPopupPanel1_DrawSubItem;
                        this.Controls.Add(this.metroViewPopupPanel1);
                    }
                    return this.metroViewPopupPanel1;
                }
                return null;
            }
        }
        void metroViewPopupPanel1_DrawSubItem(object sender, MetroViewDrawSubItemEventArgs e)
        {
            // Forwards draw requests from the popup, so DrawSubItem subscribers draw sub-items
            // there as well as on the tiles; the sender becomes this view.
            if (this.DrawSubItem != null)
                this.DrawSubItem(this, e);
        }

        void metroViewPopupPanel1_MouseWheel(object sender, MouseEventArgs e)
        {
            // Raised as the view's own wheel event, with the position taken from the current
            // cursor in view coordinates.
            MouseEventArgs args = ConvertMouseEventArgs(e, this.metroViewPopupPanel1.Location);
            this.OnMouseWheel(args);
        }

        void metroViewPopupPanel1_MouseMove(object sender, MouseEventArgs e)
        {
            // The popup's current item becomes the hot item, so its tile stays highlighted while
            // the cursor is on the popup rather than on the tile.
            MouseEventArgs args = ConvertMouseEventArgs(e, this.metroViewPopupPanel1.Location);
            this.OnMouseMove(args);

            if (metroViewPopupPanel1.CurrentItem != _hotTrackItem)
            {
                _hotTrackItem = metroViewPopupPanel1.CurrentItem;
            }
            this.metroViewPopupPanel1.Invalidate();
        }

        private void metroViewPopupPanel1_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the popup back onto its own tile changes nothing; leaving toward anywhere
            // else repaints the tiles.
            Point pointInPicture = pictureBox1.PointToClient(Control.MousePosition);
            MetroViewItem item = GetHitItem(pointInPicture);
            if (item != null && item == metroViewPopupPanel1.CurrentItem)
            {
                return;
            }
            pictureBox1.Invalidate();
        }

        private void metroViewPopupPanel1_SubItemClick(object sender, MetroViewSubItemEventArgs e)
        {
            this.OnSubItemClick(e);
        }

        #endregion

        /// <summary>
        /// 重写文本，不与基类文本关联
        /// </summary>
        [Bindable(false)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// 重写自动滚动并替代为SubItemAuotScroll
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        public override bool AutoScroll
        {
            get { return _autoScroll; }
            // Keeps the stored flag and the panel's real scrolling in step.
            set { _autoScroll = value; base.AutoScroll = value; }
        }

        #region 事件
        /// <summary>
        /// 项在视图中被点击后将发生
        /// </summary>
        public event EventHandler<MetroViewItemEventArgs> ItemClick;

        /// <summary>
        /// 项中的子项被点击后将发生
        /// </summary>
        public event EventHandler<MetroViewSubItemEventArgs> SubItemClick;

        /// <summary>
        /// 当依赖于 SelectedItem 的属性的值（如SelectedRows）改变时发生
        /// </summary>
        public event EventHandler<MetroViewItemEventArgs> SelectItemChanged;

        /// <summary>
        /// 项需要重绘时发生
        /// </summary>
        public event EventHandler<MetroViewDrawItemEventArgs> DrawItem;

        /// <summary>
        /// 子项需要重绘时发生
        /// </summary>
        public event EventHandler<MetroViewDrawSubItemEventArgs> DrawSubItem;

        /// <summary>
        /// 开始拖动项时发生
        /// </summary>
        public event DragEventHandler ItemDragging;

        /// <summary>
        /// 重写TextChanged事件，且<see cref="EditorBrowsableAttribute"/>为<see cref="EditorBrowsableState.Never"/>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler TextChanged;
        #endregion

        private Size ItemImageSize
        {
            get
            {
                if (_itemImages != null)
                {
                    // Tile image size: the ItemImages size when a list is set, otherwise 32x32. It
                    // drives the cell size, MaxColumn and the uniform image size.
                    return _itemImages.ImageSize;
                }
                return new Size(32, 32);
            }
        }

        private Size GroupImageSize
        {
            get
            {
                // Header image size adds 8 pixels in each direction, so a 16x16 list gives 24x24,
                // the same as the fallback used when no list is set.
                if (_groupImages != null)
                {
                    return new Size(_groupImages.ImageSize.Width + 8, _groupImages.ImageSize.Height + 8);
                }
                return new Size(24, 24);
            }
        }

        #region 方法

        /// <summary>
        /// 根据指定位置获取Item
        /// </summary>
        public MetroViewItem GetHitItem(Point point)
        {
            // Hit-tests against the Bounds from the latest layout, in picture-box coordinates. The
            // first item in Items order that contains the point wins, and a point in a margin or a
            // gap returns null.
            return Items.ToList().Find(p => p.Bounds.Contains(point));
        }

        /// <summary>
        /// 根据指定位置获取最近的Item
        /// </summary>
        /// <param name="afterItem">是否在项后面</param>
        public MetroViewItem GetNearestItem(Point point, out bool afterItem)
        {
            // Finds the drop target for a point in picture-box coordinates. Each tile's rectangle
            // is widened by ItemMargin so the gaps between tiles still hit, and the last matching
            // item in Items order is kept.
            afterItem = false;
            if (pictureBox1.Bounds.Contains(point))
            {
                List<MetroViewItem> items = Items.ToList();
                MetroViewItem fitItem = null;
                foreach (var item in items)
                {
                    Rectangle rect = new Rectangle(item.Bounds.X - _itemMargin.Left,
                        item.Bounds.Y - _itemMargin.Top,
                        item.Bounds.Width + _itemMargin.Horizontal,
                        item.Bounds.Height + _itemMargin.Vertical);
                    if (rect.Contains(point))
                    {
                        fitItem = item;
                    }
                }

                if (fitItem != null)
                {
                    // Past the horizontal middle of the tile, the target becomes the tile that
                    // starts right after it in the same row, dropping before that tile; with none,
                    // afterItem asks for a drop after this one. Example: a tile at X 116 with
                    // width 52 has its middle at 142, so X 150 looks for a tile at ColIndex +
                    // ColSpan on the same RowIndex.
                    if (point.X > fitItem.Bounds.X + fitItem.Bounds.Width / 2)
                    {
                        //定位到同行的下一项
                        MetroViewItem nextItem = items.Find(p => (p.ColIndex == fitItem.ColIndex + fitItem.ColSpan) && p.RowIndex == fitItem.RowIndex);
                        if (nextItem != null)
                        {
                            return nextItem;
                        }
                        else
                        {
                            afterItem = true;
                        }
                    }

                    return fitItem;
                }
                else
                {
                    //定位到最近组项
                    List<MetroViewGroup> groups = Groups.ToList<MetroViewGroup>();
                    // A point between tiles falls back to the header under it. In the lower half
                    // of a header that has items, the target is the group's first item.
                    MetroViewGroup fitGroup = groups.Find(p => p.Bounds.Contains(point));
                    if (fitGroup != null)
                    {
                        if (point.Y > fitGroup.Bounds.Y + fitGroup.Bounds.Height / 2 && fitGroup.Items.Count > 0)
                        {
                            return fitGroup.Items[0];
                        }
                        else
                        {
                            //定位到向上最近的含有子项的组
                            List<MetroViewGroup> groupsAbove = groups.TakeWhile(p => p != fitGroup).ToList();
                            // In the upper half, or on an empty group, the target is the last item
                            // of the group listed just before. When the header belongs to the
                            // first group it is the last ungrouped item instead. An empty previous
                            // group yields null.
                            if (groupsAbove.Count > 0)
                            {
                                MetroViewGroup groupAbove = groupsAbove.Last();
                                if (groupAbove.Items.Count > 0)
                                {
                                    return groupAbove.Items[groupAbove.Items.Count - 1];
                                }
                            }
                            else
                            {
                                var ungroupedItems = items.FindAll(p => p.Group == null);
                                if (ungroupedItems.Count > 0)
                                {
                                    return ungroupedItems[ungroupedItems.Count - 1];
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取指定项的上一项
        /// </summary>
        public MetroViewItem GetPreviousItem(MetroViewItem item)
        {
            // First looks in the same row for a tile whose column span ends at this tile's column;
            // a span-2 tile at column 1 precedes a tile at column 3. Failing that, it takes the
            // last item of the same group whose row span ends at this item's row, the end of the
            // row above.
            List<MetroViewItem> items = Items.ToList();
            MetroViewItem prevItem = items.Find(p => (p.ColIndex + p.ColSpan) == item.ColIndex && p.RowIndex == item.RowIndex);
            if (prevItem == null)
            {
                prevItem = items.FindLast(p => p.Group == item.Group && (p.RowIndex + p.RowSpan) == item.RowIndex);
            }

            return prevItem;
        }

        /// <summary>
        /// 获取指定项的下一项
        /// </summary>
        public MetroViewItem GetNextItem(MetroViewItem item)
        {
            // Same row first: the tile that starts at ColIndex + ColSpan. Otherwise it takes the
            // column-0 tile of the row just below this item's row span, within the same group, and
            // null at the end. DragDrop and the insertion mark use it to spot a drop that would
            // leave the order unchanged.
            List<MetroViewItem> items = Items.ToList();
            MetroViewItem nextItem = items.Find(p => p.ColIndex == item.ColIndex + item.ColSpan && p.RowIndex == item.RowIndex);
            if (nextItem == null)
            {
                nextItem = items.Find(p => p.Group == item.Group && p.RowIndex == item.RowIndex + item.RowSpan && p.ColIndex == 0);
            }
            return nextItem;
        }

        /// <summary>
        /// 初始化视图外观
        /// </summary>
        protected virtual void InitAppearance()
        {
            // Items get a bold form of the control font and headers a copy of it, while sub-items
            // use regular weight on one line. The border colors become 1-pixel frames in the
            // painting code.
            _appearanceItem.BorderColor = SystemColors.InactiveBorder;
            _appearanceItem.EdgeColor = SystemColors.ControlLightLight;
            _appearanceItem.BackColor = SystemColors.Window;
            _appearanceItem.Font = new Font(this.Font, FontStyle.Bold);
            _appearanceItem.ForeColor = this.ForeColor;
            _appearanceItem.VerticalAlign = StringAlignment.Center;

            _appearanceSubItem.BorderColor = SystemColors.InactiveBorder;
            _appearanceSubItem.EdgeColor = SystemColors.ControlLightLight;
            _appearanceSubItem.BackColor = SystemColors.Window;
            _appearanceSubItem.Font = new Font(this.Font, FontStyle.Regular);
            _appearanceSubItem.ForeColor = this.ForeColor;
            _appearanceSubItem.MultiLine = false;

            _appearanceGroup.BorderColor = SystemColors.ActiveBorder;
            _appearanceGroup.EdgeColor = SystemColors.ControlLight;
            _appearanceGroup.BackColor = SystemColors.Window;
            _appearanceGroup.Font = new Font(this.Font, this.Font.Style);
            _appearanceGroup.ForeColor = this.ForeColor;
            _appearanceGroup.VerticalAlign = StringAlignment.Center;
        }

        /// <summary>
        /// 引发<see cref="ItemClick"/>事件。
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnItemClick(MetroViewItemEventArgs e)
        {
            if (this.ItemClick != null)
            {
                this.ItemClick(this, e);
            }
        }

        /// <summary>
        /// 引发<see cref="SelectItemChanged"/>事件。
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnSelectItemChanged(MetroViewItemEventArgs e)
        {
            // The popup also shows the selection, so it is repainted here when visible; the
            // SelectedItem setter repaints the picture box itself.
            if (metroViewPopupPanel1 != null && metroViewPopupPanel1.Visible)
            {
                metroViewPopupPanel1.Invalidate();
            }

            if (this.SelectItemChanged != null)
            {
                this.SelectItemChanged(this, e);
            }
        }

        /// <summary>
        /// 引发<see cref="ItemDragging"/>事件。
        /// </summary>
        /// <param name="e">包含事件数据。</param>
        protected virtual void OnItemDragging(DragEventArgs e)
        {
            if (this.ItemDragging != null)
            {
                this.ItemDragging(this, e);
            }
        }

        /// <summary>
        /// 引发<see cref="SubItemClick"/>事件。
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnSubItemClick(MetroViewSubItemEventArgs e)
        {
            if (this.SubItemClick != null)
            {
                this.SubItemClick(this, e);
            }
        }

        /// <summary>
        /// 绘制组方法
        /// </summary>
        /// <param name="g">绘图句柄</param>
        /// <param name="group">项组</param>
        protected virtual void OnPaintGroup(Graphics g, MetroViewGroup group)
        {
            // The header is drawn inside Bounds less ItemMargin on every side, the same inset the
            // tiles get.
            Rectangle itemRect = new Rectangle(
                group.Bounds.X + ItemMargin.Left,
                group.Bounds.Y + _itemMargin.Top,
                group.Bounds.Width - ItemMargin.Horizontal,
                group.Bounds.Height - _itemMargin.Vertical);

            if (_skinned) //根据皮肤绘制组
            {
                // With skinning, the header draws the group-panel caption skin image, and nothing
                // is drawn behind the header when UserSkin has no such element.
                SkinElement skinElement = UserSkin.Elements.Find(p => p.ElementName == CommonSkins.SkinGroupPanelCaptionTop);
                if (skinElement != null)
                {
                    ImageDrawRect.DrawRect(g, skinElement.Image, itemRect, 0);
                }
            }
            else
            {
                // The border brush is filled first and the back brush 1 pixel inside it, which
                // leaves a 1-pixel frame.
                g.FillRectangle(_appearanceGroup.GetBorderBrush(), itemRect);
                Rectangle innerRect = new Rectangle(itemRect.X + 1, itemRect.Y + 1, itemRect.Width - 2, itemRect.Height - 2);
                g.FillRectangle(_appearanceGroup.GetBackBrush(itemRect), innerRect);
            }

            Image img = group.Image;
            // An explicit Image wins. Otherwise an in-range ImagesIndex into GroupImages supplies
            // one, and an out-of-range index draws no image.
            if (img == null && GroupImages != null && group.ImagesIndex >= 0 && GroupImages.Images.Count > group.ImagesIndex)
            {
                img = GroupImages.Images[group.ImagesIndex];
            }

            Point pt = new Point(itemRect.X + _groupPadding.Left, itemRect.Y + _groupPadding.Top);
            if (img != null)
            {
                // The image is scaled to GroupImageSize, and the text starts 5 pixels after it.
                g.DrawImage(img, pt.X, pt.Y, this.GroupImageSize.Width, this.GroupImageSize.Height);
                pt.X += this.GroupImageSize.Width + 5;
            }

            StringFormat format = this._appearanceGroup.GetStringFormat();

            // The text box runs from the text start to the header's right edge less the right
            // group padding, with its top at the inset rectangle; the vertical alignment comes
            // from the group appearance's StringFormat.
            g.DrawString(group.Text, this._appearanceGroup.Font, this._appearanceGroup.GetForeBrush(), new Rectangle(pt.X, itemRect.Y, group.Bounds.Right - pt.X - _groupPadding.Right, group.Bounds.Height - _groupPadding.Vertical), format);
        }

        /// <summary>
        /// 绘制项
        /// </summary>
        /// <param name="g">绘图句柄</param>
        /// <param name="item">项</param>
        protected virtual void OnPaintItem(Graphics g, MetroViewItem item)
        {
            // Paints at the item's laid-out location; the private overload takes the point
            // separately, so the drag ghost can reuse it at Point.Empty.
            this.OnPaintItem(g, item.Bounds.Location, item);
        }

        /// <summary>
        /// 重绘
        /// </summary>
        /// <param name="e"><see cref="InvalidateEventArgs"/></param>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            // The tiles live on the picture box, so invalidating the view passes the same
            // rectangle on to it.
            this.pictureBox1.Invalidate(e.InvalidRect);
        }

        /// <summary>
        /// 滚轮事件
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// 鼠标移开
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the whole view is handled like leaving the picture box: the item tip is
            // hidden and the hide-popup check is scheduled.
            this.pictureBox1_MouseLeave(null, null);
        }

        /// <summary>
        /// 释放
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing also disposes the ImageLists assigned to GroupImages and ItemImages, so a
            // list shared with other controls must not be assigned here if it has to outlive this
            // view.
            if (disposing)
            {
                this.pictureBox1.Dispose();
                itemToolTip1.Dispose();
                this.timer1.Dispose();

                this._appearanceItem.Dispose();
                this._appearanceGroup.Dispose();

                if (this.metroViewPopupPanel1 != null)
                {
                    this.metroViewPopupPanel1.Dispose();
                }

                if (_groupImages != null)
                {
                    _groupImages.Dispose();
                }

                if (_itemImages != null)
                {
                    _itemImages.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void pictureBox1_Resize(object sender, EventArgs e)
        {
            // Repaints so the layout is recomputed for the new size.
            this.pictureBox1.Invalidate();
        }

        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking a tile selects it, and clicking empty space clears the selection. For a
            // draggable tile the grab offset is stored: a press at (130, 90) on a tile at (116,
            // 78) gives offset (14, 12) and puts the ghost back at (116, 78).
            MetroViewItem item = GetHitItem(e.Location);
            if (item != null)
            {
                SelectedItem = item;
                if (this.AllowDrop && item.CanDrag)
                {
                    _dragItemMouseOffset = new Point(e.X - item.Bounds.X, e.Y - item.Bounds.Y);
                    _dragItemPoint = new Point(e.X - _dragItemMouseOffset.X, e.Y - _dragItemMouseOffset.Y);
                }
                // Recorded only on a hit; with nothing selected, MouseMove does not start a drag
                // anyway.
                _mouseDownPoint = e.Location;
            }
            else
            {
                SelectedItem = null;
            }

            // The view's MouseDown is raised with coordinates shifted by AutoScrollPosition into
            // view client space.
            this.OnMouseDown(ConvertMouseEventArgs(e));
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            // Stored for timer1, which waits until this position stops changing before it shows
            // the item tip.
            _lastHoverPosition = e.Location;

            MetroViewItem item = GetHitItem(e.Location);
            if (this.HotTrack)
            {
                // The popup delay restarts only when the hot item changes. Moving onto empty
                // space, or doing so during a drag, hides the popup instead.
                if (_hotTrackItem != item)
                {
                    _hotTrackItem = item;

                    if (!_isItemDragging && !this.DesignMode && this.ShowPopup && _hotTrackItem != null)
                    {
                        this.timerShowPopup.Stop();
                        this.timerShowPopup.Start();
                    }
                    else
                    {
                        this.HidePopupPanel();
                    }
                }

                // The hot sub-item is worked out again on every move. Sub-item Bounds are relative
                // to the item's sub-area, so each is offset by the location of SubAreaBounds
                // before the test. Only sub-items with AllowHotTrack qualify, and the first hit
                // wins.
                _hotTrackSubItem = null;
                if (_hotTrackItem != null && _hotTrackItem.SubAreaBounds.Contains(e.Location))
                {
                    foreach (MetroViewSubItem subItem in _hotTrackItem.SubItems)
                    {
                        Rectangle subRect = new Rectangle(_hotTrackItem.SubAreaBounds.X + subItem.Bounds.X,
                            _hotTrackItem.SubAreaBounds.Y + subItem.Bounds.Y,
                            subItem.Bounds.Width, subItem.Bounds.Height);
                        if (subRect.Contains(e.Location) && subItem.AllowHotTrack)
                        {
                            // A sub-item tip is shown only when none is set yet, so it is not
                            // shown again on each move. Any item tip is hidden first so the two
                            // never overlap, and the new tip appears 25 pixels below the cursor.
                            if (string.IsNullOrEmpty(subToolTip1.GetToolTip(pictureBox1)))
                            {
                                if (!string.IsNullOrEmpty(itemToolTip1.GetToolTip(pictureBox1)))
                                {
                                    this.HideItemToolTip();
                                }

                                string text = this.GetSubItemDisplayText(subItem);
                                subToolTip1.SetToolTip(this.pictureBox1, text);
                                subToolTip1.Show(text, this.pictureBox1, e.X, e.Y + 25);
                            }
                            _hotTrackSubItem = subItem;
                            pictureBox1.Cursor = Cursors.Hand;
                            break;
                        }
                    }
                }

                // Off every hot-trackable sub-item, the tip text is cleared, which lets the item
                // tip show again, and the cursor goes back to the default.
                if (_hotTrackSubItem == null)
                {
                    this.subToolTip1.SetToolTip(this.pictureBox1, string.Empty);
                    this.subToolTip1.Hide(this.pictureBox1);
                    pictureBox1.Cursor = Cursors.Default;
                }
            }

            string itemToolTipText = item != null ? item.ToolTipText : string.Empty;
            // Raised before the tooltip and drag handling, with coordinates converted to view
            // space.
            this.OnMouseMove(ConvertMouseEventArgs(e));

            //当鼠标移动到新项时，定位计时器，不立即显示ToolTip，避免出现ToolTip闪烁
            if (item != null && !string.IsNullOrEmpty(item.ToolTipText))
            {
                // The hover timer restarts only when the cursor reaches an item other than the one
                // in the tip's Tag, so moving inside one tile doesn't keep restarting it; items
                // without ToolTipText hide any item tip.
                if (itemToolTip1.Tag != item || itemToolTipText != item.ToolTipText)
                {
                    itemToolTip1.Tag = item;
                    timer1.Tag = new Point(e.X, e.Y);
                    timer1.Start();
                }
            }
            else
            {
                this.HideItemToolTip();
            }

            // Repaints on every move so the hot highlight and the underline follow the cursor.
            pictureBox1.Invalidate();

            // A drag starts when the left button is held and the cursor leaves the square
            // X-3..X+2, Y-3..Y+2 around the press point. From a press at (100, 100), a move to
            // (103, 100) starts it but a move to (102, 100) does not.
            Rectangle clickRect = new Rectangle(_mouseDownPoint.X - 3, _mouseDownPoint.Y - 3, 6, 6);
            if (e.Button == MouseButtons.Left
                && !clickRect.Contains(e.Location)
                && this.SelectedItem != null
                && this.AllowDrop)
            {
                // Holding Ctrl alone proposes Copy, while any other modifier combination proposes
                // Move. ItemDragging subscribers see the proposal and may change Effect; setting
                // None cancels the drag before DoDragDrop.
                if (!this._isItemDragging && this.SelectedItem.CanDrag)
                {
                    DragDropEffects effect = DragDropEffects.Move;
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        effect = DragDropEffects.Copy;
                    }

                    DragEventArgs dragArgs = new DragEventArgs(new DataObject(this.SelectedItem),
                        (int)Control.ModifierKeys, Control.MousePosition.X, Control.MousePosition.Y,
                            (DragDropEffects.Copy | DragDropEffects.Move), effect);
                    this.OnItemDragging(dragArgs);

                    if (dragArgs.Effect != DragDropEffects.None)
                    {
                        // The flag is set before DoDragDrop, which does not return until the drop
                        // ends, so DragOver, paint and DragDrop all see it during the drag.
                        this._isItemDragging = true;
                        pictureBox1.DoDragDrop(this.SelectedItem, dragArgs.Effect);
                        _dragItemPoint = new Point(e.X + _dragItemMouseOffset.X, e.Y + _dragItemMouseOffset.Y);
                    }
                }
            }
        }

        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any drag state and clears the press point, so a new drag needs a new press on
            // an item.
            this._isItemDragging = false;
            pictureBox1.Invalidate();
            _mouseDownPoint = Point.Empty;

            this.OnMouseUp(ConvertMouseEventArgs(e));
        }

        private void pictureBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnMouseDoubleClick(ConvertMouseEventArgs(e));
        }

        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // A click inside a tile's sub-area reports the hot sub-item, which MouseMove sets only
            // with HotTrack on, so the event can carry null; a click anywhere else in the tile
            // reports the tile.
            MetroViewItem item = GetHitItem(e.Location);
            if (item != null)
            {
                if (item.SubAreaBounds.Contains(e.Location))
                {
                    OnSubItemClick(new MetroViewSubItemEventArgs(_hotTrackSubItem));
                }
                else
                {
                    this.OnItemClick(new MetroViewItemEventArgs(item));
                }
            }

            this.OnMouseClick(ConvertMouseEventArgs(e));

            // Clicking the hot tile closes its popup. When both are null (empty space and no hot
            // item), the popup is hidden as well.
            if (item == _hotTrackItem)
            {
                this.HidePopupPanel();
            }
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            // The popup is not hidden at once, so the cursor can travel onto it; the hide timer
            // decides 30 ms later.
            this.HideItemToolTip();

            this.timerHidePopup.Stop();
            this.timerHidePopup.Start();
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            // The && chain reads PopupPanel only when ShowPopup is on, where it is never null.
            // Coming back onto a tile other than the popup's item closes the popup.
            if (this.ShowPopup && this.PopupPanel.Visible && this.PopupPanel.CurrentItem != null)
            {
                Point pointInPicture = pictureBox1.PointToClient(Control.MousePosition);
                MetroViewItem item = GetHitItem(pointInPicture);

                if (item != this.PopupPanel.CurrentItem)
                {
                    this.PopupPanel.HidePopup();
                }
            }

            this.OnMouseEnter(e);
        }

        private void pictureBox1_DragOver(object sender, DragEventArgs e)
        {
            // A visible popup would cover drop targets, so it is closed when a drag passes over
            // the tiles.
            if (metroViewPopupPanel1 != null && metroViewPopupPanel1.Visible)
            {
                HidePopupPanel();
            }

            // Null when the dragged data holds no MetroViewItem.
            MetroViewItem item = (MetroViewItem)e.Data.GetData(typeof(MetroViewItem));
            Point pointInPic = pictureBox1.PointToClient(new Point(e.X, e.Y));
            // The effect starts as whatever the source allows, and the ghost follows the cursor.
            // OnDragOver is raised before the refusal test below, so that test still forces None
            // whatever a subscriber chose.
            e.Effect = e.AllowedEffect;
            _dragItemPoint = new Point(pointInPic.X - _dragItemMouseOffset.X, pointInPic.Y - _dragItemMouseOffset.Y);
            this.OnDragOver(e);

            bool afterItem;
            MetroViewItem nearestItem = GetNearestItem(pointInPic, out afterItem);
            // With no target, with data that is not a tile (such as files from another
            // application), or with a target in another group while DragOnlyInGroup is set, the
            // drop is refused. The effect is stored so painting shows the insertion mark only for
            // an accepted drop.
            if (nearestItem == null || item == null || (_dragOnlyInGroup && item.Group != nearestItem.Group))
            {
                e.Effect = DragDropEffects.None;
            }
            _dragDropEffects = e.Effect;

            pictureBox1.Invalidate();
        }

        private void pictureBox1_DragLeave(object sender, EventArgs e)
        {
            // Leaving the tiles with a button still held keeps the drag going outside the view;
            // only a leave with no button down ends it.
            if (Control.MouseButtons == MouseButtons.None)
            {
                _isItemDragging = false;
            }
            pictureBox1.Invalidate();

            this.OnDragLeave(e);
        }

        private void pictureBox1_DragDrop(object sender, DragEventArgs e)
        {
            // Items is copied first because the reorder clears Items and rebuilds it from this
            // list.
            List<MetroViewItem> items = Items.ToList();
            _isItemDragging = false;
            MetroViewItem dragItem = (MetroViewItem)e.Data.GetData(typeof(MetroViewItem));
            Point pointInPic = pictureBox1.PointToClient(new Point(e.X, e.Y));

            bool afterItem;
            MetroViewItem nearestItem = GetNearestItem(pointInPic, out afterItem);

            if (nearestItem != null)
            {
                // Dropping onto the dragged tile itself, or onto the tile right after it without
                // afterItem, would not change the order, so nothing happens and no DragDrop event
                // is raised.
                if (nearestItem == dragItem)
                {
                    return;
                }

                if (this.GetNextItem(dragItem) == nearestItem && afterItem == false)
                {
                    return;
                }

                // Effect is read after OnDragDrop, so a DragDrop subscriber can change it. Any
                // value other than Move or Copy leaves Items as it was.
                this.OnDragDrop(e);

                switch (e.Effect)
                {
                    case DragDropEffects.Move:
                        {
                            // Example with A B C D, dragging A onto C: removing A gives B C D,
                            // prevItems is [B] and nextItems is [C, D]. Without afterItem the
                            // rebuild is B A C D; with afterItem it is B C A D.
                            items.Remove(dragItem);
                            List<MetroViewItem> prevItems = items.TakeWhile(p => p != nearestItem).ToList();
                            List<MetroViewItem> nextItems = items.SkipWhile(p => p != nearestItem).ToList();
                            List<MetroViewItem> itemsAfterNearest = nextItems.FindAll(p => p != nearestItem).ToList();

                            Items.Clear();
                            Items.AddRange(prevItems);
                            if (afterItem == false)
                            {
                                Items.Add(dragItem);
                                Items.AddRange(nextItems);
                            }
                            else
                            {
                                Items.Add(nearestItem);
                                Items.Add(dragItem);
                                Items.AddRange(itemsAfterNearest);
                            }
                            break;
                        }
                    case DragDropEffects.Copy:
                        {
                            // Copy inserts a clone at the same place and keeps the original where
                            // it was; the split and rebuild work as in Move.
                            MetroViewItem cloneItem = dragItem.Clone() as MetroViewItem;
                            List<MetroViewItem> prevItems = items.TakeWhile(p => p != nearestItem).ToList();
                            List<MetroViewItem> nextItems = items.SkipWhile(p => p != nearestItem).ToList();
                            List<MetroViewItem> itemsAfterNearest = nextItems.FindAll(p => p != nearestItem).ToList();

                            Items.Clear();
                            Items.AddRange(prevItems);
                            if (afterItem == false)
                            {
                                Items.Add(cloneItem);
                                Items.AddRange(nextItems);
                            }
                            else
                            {
                                Items.Add(nearestItem);
                                Items.Add(cloneItem);
                                Items.AddRange(itemsAfterNearest);
                            }
                            break;
                        }
                }
            }
            pictureBox1.Invalidate();
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // With no items nothing is drawn, not even through the view's Paint event. The Max
            // over item bottoms in CalculateBounds needs at least one item.
            if (this.Items.Count > 0)
            {
                // The layout is rebuilt at every paint from the current sizes, paddings and
                // collections, so every Bounds used for hit-testing comes from the latest paint.
                this.CalculateBounds(e.Graphics);

                // Ungrouped tiles are painted first, then each header followed by its own items;
                // grouped items are taken from group.Items, not from Items.
                if (this.ShowGroup)
                {
                    //图层1：绘制项
                    foreach (MetroViewItem item in this.Items)
                    {
                        if (item.Group == null)
                        {
                            this.OnPaintItem(e.Graphics, item);
                        }
                    }

                    //图层2：绘制组
                    foreach (MetroViewGroup group in this.Groups)
                    {
                        this.OnPaintGroup(e.Graphics, group);
                        //绘制组的项
                        foreach (MetroViewItem item in group.Items)
                        {
                            this.OnPaintItem(e.Graphics, item);
                        }
                    }
                }
                else
                {
                    foreach (MetroViewItem item in this.Items)
                    {
                        this.OnPaintItem(e.Graphics, item);
                    }
                }

                // During a drag, the selected tile is rendered into a bitmap of its size at
                // Point.Empty and drawn at _dragItemPoint through GraphicsHelper.DrawImage with a
                // factor of 0.5.
                if (this.AllowDrop && this._isItemDragging
                    && this.SelectedItem != null && this.SelectedItem.CanDrag)
                {
                    Point pointInPic = pictureBox1.PointToClient(Control.MousePosition);
                    MetroViewItem dragItem = this.SelectedItem;
                    using (Bitmap bmp = new Bitmap(dragItem.Bounds.Width, dragItem.Bounds.Height))
                    {
                        using (Graphics dragGraphics = Graphics.FromImage(bmp))
                        {
                            this.OnPaintItem(dragGraphics, Point.Empty, dragItem);
                        }
                        GraphicsHelper.DrawImage(e.Graphics, bmp, new Rectangle(_dragItemPoint, bmp.Size), 0.5f);
                    }

                    bool afterItem;
                    MetroViewItem nearestItem = GetNearestItem(pointInPic, out afterItem);
                    // The mark follows the same rules as DragOver and DragDrop: a target other
                    // than the dragged tile, an accepted effect, the group rule, and not the
                    // position the tile already holds.
                    if (nearestItem != null && SelectedItem != nearestItem && _dragDropEffects != DragDropEffects.None && (!_dragOnlyInGroup || SelectedItem.Group == nearestItem.Group))
                    {
                        if (this.GetNextItem(this.SelectedItem) != nearestItem || afterItem == true)
                        {
                            Bitmap markImg = Resources.imgInsertMark;
                            // The mark is centered in the margin gap before the target. For a tile
                            // at X 116 with margin 2 its left edge is 114 minus half the mark
                            // width. After the target it is centered just past the right edge plus
                            // the left margin. It spans the tile height plus the vertical margins.
                            Rectangle markRect = new Rectangle(
                                nearestItem.Bounds.X - markImg.Width / 2 - ItemMargin.Left,
                                nearestItem.Bounds.Y - ItemMargin.Top,
                                markImg.Width,
                                nearestItem.Bounds.Height + ItemMargin.Vertical);

                            if (afterItem == true)
                            {
                                markRect.X = nearestItem.Bounds.Right - markImg.Width / 2 + ItemMargin.Left;
                            }

                            ImageDrawRect.DrawRect(e.Graphics, markImg, markRect, new Rectangle(0, 2, 0, 2));
                        }
                    }
                }

                // The view's Paint subscribers draw last, on the picture box's Graphics and so in
                // picture-box coordinates.
                this.OnPaint(e);
            }
        }

        private void pictureBox1_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel input over the tiles is raised again as the view's wheel event, in view
            // coordinates.
            this.OnMouseWheel(ConvertMouseEventArgs(e));
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The item tooltip appears only when the cursor has stayed at the same position for
            // one 200 ms tick and no sub-item tooltip is showing. Otherwise the current position
            // is recorded and the timer keeps running. It uses the item MouseMove kept in the
            // tooltip's Tag, with or without HotTrack.
            MetroViewItem tipItem = itemToolTip1.Tag as MetroViewItem;
            if (tipItem != null
                && (timer1.Tag == null || (Point)timer1.Tag == _lastHoverPosition)
                && string.IsNullOrEmpty(subToolTip1.GetToolTip(pictureBox1)))
            {
                // A null Tag (no tick seen yet) shows the tip at the last hover position,
                // otherwise at the stopped position, 25 pixels below the cursor; the timer stops
                // once the tip is up.
                Point showPoint = timer1.Tag == null ? _lastHoverPosition : (Point)timer1.Tag;
                itemToolTip1.ToolTipTitle = tipItem.ToolTipTitle;
                itemToolTip1.SetToolTip(this.pictureBox1, tipItem.ToolTipText);
                itemToolTip1.Show(tipItem.ToolTipText, this.pictureBox1, showPoint.X, showPoint.Y + 25);
                this.timer1.Stop();
            }
            else
            {
                timer1.Tag = _lastHoverPosition;
            }
        }

        private void timerShowPopup_Tick(object sender, EventArgs e)
        {
            // Runs once per start. The popup opens only for a hot item laid out in Popup mode that
            // has CanPopup, at least one sub-item and no drag in progress; otherwise an open popup
            // is hidden.
            if (_hotTrackItem != null
                && _hotTrackItem.SubPanelMode == MetroViewSubPanelMode.Popup
                && _hotTrackItem.CanPopup
                && _hotTrackItem.SubItems.Count > 0
                && !_isItemDragging)
            {
                this.PopupPanel.ShowPopup(_hotTrackItem);
            }
            else
            {
                this.PopupPanel.HidePopup();
            }
            this.timerShowPopup.Stop();
        }

        private void timerHidePopup_Tick(object sender, EventArgs e)
        {
            // Works in picture-box coordinates. The popup is a child of the panel, so its position
            // is shifted by AutoScrollPosition: scrolled down 100 pixels, AutoScrollPosition.Y is
            // -100, and a popup at Top 50 covers picture Y 150 onward.
            Point pointInPicture = pictureBox1.PointToClient(Control.MousePosition);
            if (this.ShowPopup)
            {
                Rectangle popupRect = new Rectangle(this.PopupPanel.Left - this.AutoScrollPosition.X,
                    this.PopupPanel.Top - this.AutoScrollPosition.Y,
                    this.PopupPanel.Width, this.PopupPanel.Height);
                // With the cursor on the popup, both the popup and the hot item are kept.
                if (popupRect.Contains(pointInPicture))
                {
                    this.timerHidePopup.Stop();
                    return;
                }
            }

            // A cursor still on the hot tile and inside the visible view also keeps them.
            // Otherwise the hot item is dropped, the popup hidden and the tiles repainted.
            if (_hotTrackItem != null && _hotTrackItem.Bounds.Contains(pointInPicture))
            {
                Point pointInView = this.PointToClient(Control.MousePosition);
                Rectangle viewRect = new Rectangle(Point.Empty, this.Size);
                if (viewRect.Contains(pointInView))
                {
                    this.timerHidePopup.Stop();
                    return;
                }
            }

            _hotTrackItem = null;
            this.HidePopupPanel();
            this.timerHidePopup.Stop();
            pictureBox1.Invalidate();
        }

        private MouseEventArgs ConvertMouseEventArgs(MouseEventArgs e)
        {
            // Converts picture-box coordinates to view client coordinates. AutoScrollPosition is
            // zero or negative, so with the view scrolled down 100 pixels, picture Y 250 becomes
            // 150.
            return new MouseEventArgs(e.Button, e.Clicks, e.X + this.AutoScrollPosition.X, e.Y + this.AutoScrollPosition.Y, e.Delta);
        }

        private MouseEventArgs ConvertMouseEventArgs(MouseEventArgs e,Point panelLocation)
        {
            // Takes the location from the current cursor in view client coordinates, which suits
            // events whose sender is the popup panel.
            Point pt = this.PointToClient(Control.MousePosition);
            return new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            itemToolTip1 = new ToolTip();
            itemToolTip1.InitialDelay = 0;
            itemToolTip1.AutoPopDelay = int.MaxValue;
            itemToolTip1.UseAnimation = false;
            itemToolTip1.UseFading = false;

            subToolTip1 = new ToolTip();

            timer1 = new Timer();
            timer1.Interval = 200;
            timer1.Tick += this.timer1_Tick;

            timerShowPopup = new Timer();
            timerShowPopup.Interval = 30;
            timerShowPopup.Tick += this.timerShowPopup_Tick;

            timerHidePopup = new Timer();
            timerHidePopup.Interval = 30;
            timerHidePopup.Tick += this.timerHidePopup_Tick;

            this.pictureBox1 = new PictureBox();
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Size = this.ClientSize;
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            this.pictureBox1.Paint += this.pictureBox1_Paint;
            this.pictureBox1.MouseEnter += this.pictureBox1_MouseEnter;
            this.pictureBox1.MouseClick += this.pictureBox1_MouseClick;
            this.pictureBox1.MouseDoubleClick += this.pictureBox1_MouseDoubleClick;
            this.pictureBox1.MouseLeave += this.pictureBox1_MouseLeave;
            this.pictureBox1.MouseDown += this.pictureBox1_MouseDown;
            this.pictureBox1.Resize += this.pictureBox1_Resize;
            this.pictureBox1.MouseMove += this.pictureBox1_MouseMove;
            this.pictureBox1.MouseUp += this.pictureBox1_MouseUp;
            this.pictureBox1.DragOver += this.pictureBox1_DragOver;
            this.pictureBox1.DragDrop += this.pictureBox1_DragDrop;
            this.pictureBox1.DragLeave += this.pictureBox1_DragLeave;
            this.pictureBox1.MouseWheel += pictureBox1_MouseWheel;

            this.Controls.Add(this.pictureBox1);

            this.ResumeLayout(false);
        }

        //隐藏ToolTip
        private void HideItemToolTip()
        {
            // The cleared text tells MouseMove that no item tip is up. The cleared Tag lets the
            // next move over any tile, even the same one, restart the hover delay.
            itemToolTip1.SetToolTip(this.pictureBox1, string.Empty);
            itemToolTip1.Hide(this.pictureBox1);
            itemToolTip1.Tag = null;
            this.timer1.Stop();
        }

        private void HidePopupPanel()
        {
            // PopupPanel is read only with ShowPopup on, so no panel is created just to hide it.
            if (this.ShowPopup)
            {
                PopupPanel.HidePopup();
            }
        }

        /// <summary>
        /// 计算Item边界
        /// </summary>
        private void CalculateBounds(Graphics g)
        {
            // col and row are the running grid position shared by every SetItemBounds call. row
            // keeps counting across groups, and header heights are added separately through the
            // header count.
            int col = 0, row = 0;
            int itemWidth = ItemImageSize.Width + this.ItemPadding.Horizontal + ItemMargin.Horizontal;
            int itemHeight = ItemImageSize.Height + this.ItemPadding.Vertical + ItemMargin.Vertical;
            if (_showLabel)
            {
                itemHeight += _labelHeight + _labelMargin.Vertical;
            }
            int groupHeight = this.GroupImageSize.Height + this._groupPadding.Vertical + ItemMargin.Vertical;
            int maxColumn = MaxColumn;

            if (this.ShowGroup)
            {
                // In group mode the ungrouped items are laid out first, then each group.
                // placedItems records the laid-out tiles so the row step before a header can be
                // measured.
                List<MetroViewItem> placedItems = new List<MetroViewItem>();
                foreach (MetroViewItem item in Items)
                {
                    if (item.Group == null)
                    {
                        this.SetItemBounds(item, ref col, ref row);
                        placedItems.Add(item);
                    }
                    this.SetSubItemBounds(g, item);
                }

                int groupNum = 0;
                foreach (MetroViewGroup group in Groups)
                {
                    // A partly filled row is closed before a group header starts. The step down is
                    // the largest RowSpan among the items already placed in the current row.
                    if (col > 0)
                    {
                        col = 0;
                        //组上归位
                        int maxPrevRow = placedItems.FindAll(p => p.RowIndex == row).Max(p => p.RowSpan);
                        row += maxPrevRow;
                    }

                    // Header top is the headers above, plus the rows above, plus top padding. With
                    // defaults, one header and two rows above it, that is 1*32 + 2*74 + 2 = 182.
                    // The width covers all columns.
                    group.Bounds = new Rectangle(
                        this.Padding.Left,
                        groupNum * groupHeight + row * itemHeight + this.Padding.Top,
                        maxColumn * itemWidth,
                        groupHeight);
                    // Counted before this group's items are placed, so they sit below their own
                    // header.
                    groupNum++;

                    foreach (MetroViewItem item in group.Items)
                    {
                        this.SetItemBounds(item, ref col, ref row, ref groupNum);
                        this.SetSubItemBounds(g, item);
                        placedItems.Add(item);
                    }
                }
            }
            else
            {
                foreach (MetroViewItem item in Items)
                {
                    this.SetItemBounds(item, ref col, ref row);
                    this.SetSubItemBounds(g, item);
                }
            }

            // Picture-box height is the lowest tile bottom plus bottom padding, or
            // ClientSize.Height - 2 when the content is shorter. A bottom of 500 in a view 300
            // high gives 502 and scrolling; a bottom of 200 gives 298.
            int maxBottom = Items.ToList().Max(p => p.Bounds.Bottom) + this.Padding.Bottom;
            if (maxBottom < this.ClientSize.Height)
            {
                maxBottom = this.ClientSize.Height - 2;
            }
            pictureBox1.Size = new Size(this.ClientSize.Width, maxBottom);
        }

        /// <summary>
        /// 设置项边界
        /// </summary>
        private void SetItemBounds(MetroViewItem item, ref int col, ref int row)
        {
            // Ungrouped overload: no header offset is added.
            int groupNum = 0;
            this.SetItemBounds(item, ref col, ref row, ref groupNum);
        }

        /// <summary>
        /// 设置项边界
        /// </summary>
        private void SetItemBounds(MetroViewItem item, ref int col, ref int row, ref int groupNum)
        {
            int itemWidth = ItemImageSize.Width + this.ItemPadding.Horizontal + ItemMargin.Horizontal;
            int itemHeight = ItemImageSize.Height + this.ItemPadding.Vertical + ItemMargin.Vertical;
            if (_showLabel)
            {
                itemHeight += _labelHeight + _labelMargin.Vertical;
            }
            // The same header height as in CalculateBounds, so tiles start below their header. With
            // the default 24-pixel group image size, group padding and item margin of 2 top and
            // bottom, each header above adds 32 pixels here.
            int groupHeight = this.GroupImageSize.Height + this._groupPadding.Vertical + ItemMargin.Vertical;
            int maxColumn = this.MaxColumn;
            // A span wider than the grid is cut to the column count, so with 5 columns a ColSpan
            // of 7 takes 5. RowSpan is not clamped.
            int colSpan = item.ColSpan;

            if (colSpan > maxColumn)
            {
                colSpan = maxColumn;
            }

            //剩余列数
            int surplusCol = maxColumn - col;
            // Wraps when the tile doesn't fit in the columns left in the current row. It first
            // finds the last tile in the last placed row that is taller than this one; the tile
            // after it gives the slot just below itself. Example with 3 columns: row 0 holds A
            // (RowSpan 2), B and C. D (RowSpan 1) wraps, A is taller and B follows it, so D goes
            // to column 1, row 1, beside A.
            if (surplusCol < colSpan)
            {
                //定位到下一行
                List<MetroViewItem> prevItems = Items.ToList().TakeWhile(p => p != item).ToList();

                if (prevItems.Count > 0)
                {
                    var lastRowItems = prevItems.FindAll(p => p.RowIndex == prevItems[prevItems.Count - 1].RowIndex);
                    int tallerIndex = -1;
                    for (int i = lastRowItems.Count - 1; i >= 0; i--)
                    {
                        if (lastRowItems[i].RowSpan > item.RowSpan)
                        {
                            tallerIndex = i;
                            break;
                        }
                    }

                    if (tallerIndex != -1 && lastRowItems.Count > tallerIndex + 1)
                    {
                        var prevItem = lastRowItems[tallerIndex + 1];
                        col = prevItem.ColIndex;
                        row = prevItem.RowSpan + prevItem.RowIndex;
                    }
                    else
                    {
                        // Otherwise the new row starts below the preceding item's row span.
                        col = 0;

                        row = row + prevItems[prevItems.Count - 1].RowSpan;
                    }
                }
                else
                {
                    col = 0;
                    row = row + item.RowSpan;
                    return;
                }
            }

            // Bounds are the cell origin plus padding and margin, with width and height over the
            // spans less the margins. With defaults, col 2, row 1, no header and spans of 1: X =
            // 2*56 + 2 + 2 = 116, Y = 74 + 4 = 78, size 52 x 70. Each header above adds 32 to Y.
            item.ColIndex = col;
            item.RowIndex = row;
            item.Bounds = new Rectangle(
                col * itemWidth + this.Padding.Left + ItemMargin.Left,
                groupNum * groupHeight + row * itemHeight + this.Padding.Top + ItemMargin.Top,
                itemWidth * colSpan - ItemMargin.Horizontal,
                itemHeight * item.RowSpan - ItemMargin.Vertical);
            col = col + colSpan;
        }

        /// <summary>
        /// 设置子项边界
        /// </summary>
        private void SetSubItemBounds(Graphics g, MetroViewItem item)
        {
            if (item != null)
            {
                // Popup mode is proposed when both the item and the view allow popups, but it
                // survives only when the text width below is negative; any item with room for text
                // is switched to Inner. With defaults, a span-1 tile gives 52 - 32 - 20 - 8 = -8
                // and keeps Popup, while span 2 gives 108 - 60 = 48 and becomes Inner.
                item.SubPanelMode = item.CanPopup && ShowPopup ? MetroViewSubPanelMode.Popup : MetroViewSubPanelMode.Inner;

                //开始位置
                int top = 0;
                int width = item.Bounds.Width - ItemImageSize.Width - _itemPadding.Horizontal - _subAreaPadding.Horizontal;
                if (!_accordantImageSize)
                {
                    // When images are not made uniform, the item's own image width is taken off
                    // instead. An item without an image keeps the whole padded width.
                    width = item.Bounds.Width - GetItemImageSize(item).Width - _itemPadding.Horizontal - _subAreaPadding.Horizontal;
                }

                //子区域宽度不足，表示弹出
                if (width < 0)
                {
                    return;
                }
                item.SubPanelMode = MetroViewSubPanelMode.Inner;

                foreach (MetroViewSubItem subItem in item.SubItems)
                {
                    // Each sub-item measures with its own clone of the shared StringFormat, so its
                    // AllowWrap override does not change the format the others use.
                    StringFormat format = AppearanceSubItem.GetStringFormat().Clone() as StringFormat;
                    if (subItem.AllowWrap != null)
                    {
                        format.FormatFlags = subItem.AllowWrap.Value ? 0 : (format.FormatFlags | StringFormatFlags.NoWrap);
                    }

                    // Measured on the markup-stripped text at the sub-area width. Heights are
                    // clipped to the room left in the tile and stacked with SubItemSpacing, and
                    // Bounds are relative to the sub-area, starting at SubAreaPadding.
                    Size size = g.MeasureString(GetSubItemDisplayText(subItem), AppearanceSubItem.Font, width, format).ToSize();
                    //超出底限，则按底限适应大小
                    if (size.Height > item.Bounds.Height - _subAreaPadding.Vertical - top)
                    {
                        size.Height = item.Bounds.Height - _subAreaPadding.Vertical - top;
                    }
                    format.Dispose();
                    subItem.Bounds = new Rectangle(_subAreaPadding.Left, _subAreaPadding.Top + top, size.Width, size.Height);
                    top += size.Height + this._subItemSpacing;
                }
            }

        }

        private void OnPaintItem(Graphics g, Point point, MetroViewItem item)
        {
            // The tile is drawn at point rather than at Bounds.Location, so the drag ghost can
            // render into its own bitmap at the origin.
            Rectangle itemRect = new Rectangle(point, item.Bounds.Size);

            // Background order: selection beats hot-tracking, which beats the plain framed tile.
            // With skinning, both highlights use the highlighted-item skin image.
            if (this.SelectedItem == item)
            {
                if (_skinned)//根据皮肤绘制选中项
                {
                    SkinElement skinElement = UserSkin.Elements.Find(p => p.ElementName == CommonSkins.SkinHighlightedItem);
                    if (skinElement != null)
                    {
                        ImageDrawRect.DrawRect(g, skinElement.Image, itemRect, 1);
                    }
                }
                else
                {
                    g.FillRectangle(System.Drawing.SystemBrushes.Highlight, itemRect);
                }
            }
            else
            {
                if (this.HotTrack && _hotTrackItem == item)
                {
                    if (_skinned)//根据皮肤绘制热点
                    {
                        SkinElement skinElement = UserSkin.Elements.Find(p => p.ElementName == CommonSkins.SkinHighlightedItem);
                        if (skinElement != null)
                        {
                            ImageDrawRect.DrawRect(g, skinElement.Image, itemRect, 0);
                        }
                    }
                    else
                    {
                        g.FillRectangle(System.Drawing.SystemBrushes.HotTrack, itemRect);
                    }
                }
                else
                {
                    g.FillRectangle(_appearanceItem.GetBorderBrush(), itemRect);
                    Rectangle innerRect = new Rectangle(itemRect.X + 1, itemRect.Y + 1, itemRect.Width - 2, itemRect.Height - 2);
                    g.FillRectangle(_appearanceItem.GetBackBrush(itemRect), innerRect);
                }
            }

            // The item appearance is cloned for DrawItem, so handlers can change it for this tile
            // alone; the label is drawn with the same clone.
            ControlAppearance itemAppearance = this._appearanceItem.Clone() as ControlAppearance;

            MetroViewDrawItemEventArgs drawArgs = null;
            Bitmap itemBmp = null;
            Graphics itemGraphics = null;
            // DrawItem subscribers draw into a bitmap the size of the tile. With Preferential the
            // bitmap is drawn now, under the default content; otherwise it goes over it at the
            // end. Handled skips the default image, label and sub-items.
            if (DrawItem != null)
            {
                //预备绘制样项图
                itemBmp = new Bitmap(itemRect.Width, itemRect.Height, g);
                itemGraphics = Graphics.FromImage(itemBmp);
                drawArgs = new MetroViewDrawItemEventArgs(item, itemGraphics, new Rectangle(Point.Empty, itemRect.Size), itemAppearance);
                DrawItem(this, drawArgs);

                if (drawArgs.Preferential)
                {
                    g.DrawImage(itemBmp, itemRect.Location);
                }
            }

            if (drawArgs == null || !drawArgs.Handled)
            {
                //图像区
                Rectangle imgRect = new Rectangle(itemRect.X + _itemPadding.Left, itemRect.Y + _itemPadding.Top, 0, 0);
                object itemImage = item.Image;
                if (itemImage == null && ItemImages != null && item.ImagesIndex >= 0 && ItemImages.Images.Count > item.ImagesIndex)
                {
                    itemImage = ItemImages.Images[item.ImagesIndex];
                }
                if (itemImage != null)
                {
                    // Non-uniform images keep their own size, clamped to the tile less its
                    // padding.
                    if (!_accordantImageSize)
                    {
                        Size size = GetItemImageSize(itemImage);
                        if (size.Width > itemRect.Width - _itemPadding.Horizontal)
                        {
                            size.Width = itemRect.Width - _itemPadding.Horizontal;
                        }

                        if (size.Height > itemRect.Height - _itemPadding.Vertical)
                        {
                            size.Height = itemRect.Height - _itemPadding.Vertical;
                        }
                        imgRect.Size = size;
                    }
                    else
                    {
                        imgRect.Size = ItemImageSize;
                    }
                    DrawItemImage(g, itemImage, imgRect);
                    // The right padding is added to the width, so the sub-area begins after it: a
                    // tile at X 116 gives image X 126, width 32 + 10, right edge 168.
                    imgRect.Width += _itemPadding.Right;
                }

                //是否绘制标签
                if (_showLabel)
                {
                    //标签
                    int labelWidth = itemRect.Width - _labelMargin.Horizontal;

                    //不允许跨列
                    if (!_allowItemTextAcrossColumn)
                    {
                        // With across-column text off, the label is narrowed to the image column:
                        // (32 + 10) + 20 - 4 = 58 with an image, or ItemImageSize.Width + 20 - 4 =
                        // 48 without one.
                        if (imgRect.Width > 0)
                        {
                            labelWidth = imgRect.Width + _itemPadding.Horizontal - _labelMargin.Horizontal;
                        }
                        else
                        {
                            labelWidth = ItemImageSize.Width + _itemPadding.Horizontal - _labelMargin.Horizontal;
                        }
                    }

                    StringFormat sf = itemAppearance.GetStringFormat();
                    // Sits labelMargin.Top below the image; with no image, imgRect has no height,
                    // so the label starts at the top padding.
                    Rectangle rectLabel = new Rectangle(itemRect.X + _labelMargin.Left, imgRect.Bottom + _labelMargin.Top, labelWidth, _labelHeight);
                    g.DrawString(item.Label, itemAppearance.Font, itemAppearance.GetForeBrush(), rectLabel, sf);
                }

                // The sub-area lies right of the image, inside SubAreaPadding. A span-2 tile at X
                // 116 (right edge 224) with the image ending at 168 gives X 172 and width 224 - 8
                // - 168 = 48. A span-1 tile gives a negative width and no sub-area is drawn.
                Rectangle subAreaRect = new Rectangle(imgRect.Right + _subAreaPadding.Left, itemRect.Y + _subAreaPadding.Top, itemRect.Right - _subAreaPadding.Horizontal - imgRect.Right, itemRect.Height - _subAreaPadding.Vertical);
                if (subAreaRect.Width > 0 && subAreaRect.Height > 0)
                {
                    // SubAreaBounds is stored only when painting at the real position, so the
                    // ghost painted at Point.Empty does not overwrite the rectangle that MouseMove
                    // and MouseClick test.
                    if (item.Bounds.Location == point)
                    {
                        item.SubAreaBounds = new Rectangle(imgRect.Right, itemRect.Y, subAreaRect.Width + _subAreaPadding.Horizontal, itemRect.Height);
                    }

                    int top = 0;
                    foreach (MetroViewSubItem subItem in item.SubItems)
                    {
                        var subAppearance = this._appearanceSubItem.Clone() as ControlAppearance;
                        StringFormat format = subAppearance.GetStringFormat();
                        if (subItem.AllowWrap != null)
                        {
                            format.FormatFlags = subItem.AllowWrap.Value ? format.FormatFlags & ~StringFormatFlags.NoWrap : format.FormatFlags | StringFormatFlags.NoWrap;
                        }
                        // Heights come from SetSubItemBounds, while widths use the full sub-area.
                        // The first sub-item with no height left ends the loop.
                        Size size = subItem.Bounds.Size;

                        //超出底限，则按底限适应大小
                        if (size.Height > subAreaRect.Height - top)
                        {
                            size.Height = subAreaRect.Height - top;
                        }

                        //超出高度，退出绘制循环
                        if (size.Height <= 0)
                        {
                            break;
                        }

                        Rectangle subRect = new Rectangle(subAreaRect.X, subAreaRect.Y + top, subAreaRect.Width, size.Height);
                        // The event rectangle includes the padding, so custom drawing spans the
                        // whole sub-area width.
                        Rectangle subItemRect = new Rectangle(subRect.X - _subAreaPadding.Left, subRect.Y, subRect.Width + _subAreaPadding.Horizontal, subRect.Height);

                        MetroViewDrawSubItemEventArgs subDrawArgs = null;
                        Bitmap subBmp = null;
                        Graphics subGraphics = null;
                        // Same contract as DrawItem: Preferential draws the bitmap under the
                        // default text, otherwise over it, and Handled skips the default text.
                        if (DrawSubItem != null)
                        {
                            if (subBmp == null)
                            {
                                //预备绘制子项图
                                subBmp = new Bitmap(subItemRect.Width, subItemRect.Height);
                                subGraphics = Graphics.FromImage(subBmp);
                            }
                            subDrawArgs = new MetroViewDrawSubItemEventArgs(subItem, subGraphics, new Rectangle(Point.Empty, subItemRect.Size), subAppearance);
                            DrawSubItem(this, subDrawArgs);

                            if (subDrawArgs.Preferential)
                            {
                                g.DrawImage(subBmp, subItemRect.Location);
                            }
                        }
                        
                        if (subDrawArgs == null || !subDrawArgs.Handled)
                        {
                            // The hot sub-item is underlined: HTML text gets a <u> wrapper, plain
                            // text an underlined font.
                            if (subItem.AllowHtmlText)
                            {
                                string htmlText = subItem.Text;
                                if (_hotTrackSubItem != null && _hotTrackSubItem == subItem)
                                {
                                    htmlText = string.Format("<u>{0}</u>", htmlText);
                                }
                                GraphicsHelper.DrawHtmlString(g, htmlText, subAppearance.Font, subAppearance.GetForeBrush(), subRect, format);
                            }
                            else
                            {
                                Font tempFont = new Font(subAppearance.Font, FontStyle.Regular);
                                if (_hotTrackSubItem != null && _hotTrackSubItem == subItem)
                                {
                                    tempFont = new Font(tempFont, FontStyle.Underline);
                                }
                                g.DrawString(subItem.Text, tempFont, subAppearance.GetForeBrush(), subRect, format);
                                tempFont.Dispose();
                            }
                        }
                        if (subDrawArgs != null && !subDrawArgs.Preferential)
                        {
                            g.DrawImage(subBmp, subItemRect.Location);
                        }

                        if (subGraphics != null)
                        {
                            subGraphics.Dispose();
                        }

                        if (subBmp != null)
                        {
                            subBmp.Dispose();
                        }

                        subAppearance.Dispose();

                        top += size.Height + _subItemSpacing;
                    }
                }

                itemAppearance.Dispose();
            }
            // Non-preferential custom drawing goes on top of the default content.
            if (drawArgs != null && !drawArgs.Preferential)
            {
                g.DrawImage(itemBmp, itemRect.Location);
            }

            if (itemGraphics != null)
            {
                itemGraphics.Dispose();
            }

            if (itemBmp != null)
            {
                itemBmp.Dispose();
            }
        }

        private void Items_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Added or changed items get this view as their View if they have none; removals leave
            // View as it is. Every change repaints.
            MetroViewItem item = e.Element as MetroViewItem;
            if (item != null)
            {
                if (e.Action != CollectionChangeAction.Remove)
                {
                    if (item.View == null)
                    {
                        item.View = this;
                    }
                }
            }

            pictureBox1.Invalidate();
        }

        private void Groups_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            MetroViewGroup group = e.Element as MetroViewGroup;
            if (group != null)
            {
                if (e.Action != CollectionChangeAction.Remove)
                {
                    if (group.View == null)
                    {
                        group.View = this;
                    }
                }
            }

            pictureBox1.Invalidate();
        }

        //绘制图片
        private void DrawItemImage(Graphics g, object image, Rectangle rect)
        {
            // Anything other than an Image or an Icon draws nothing.
            if (image is Image)
            {
                g.DrawImage(image as Image, rect);
            }
            else if (image is Icon)
            {
                g.DrawIcon(image as Icon, rect);
            }
        }

        private Size GetItemImageSize(object image)
        {
            // Accepts an item, resolving its Image or an in-range ImagesIndex, or an image
            // directly. Anything else, including an item without an image, gives Size.Empty.
            if (image is MetroViewItem)
            {
                MetroViewItem item = image as MetroViewItem;
                image = item.Image;
                if (image == null && ItemImages != null && item.ImagesIndex > -1 && ItemImages.Images.Count > item.ImagesIndex)
                {
                    image = ItemImages.Images[item.ImagesIndex];
                }
            }

            if (image is Image)
            {
                return (image as Image).Size;
            }
            else if (image is Icon)
            {
                return (image as Icon).Size;
            }

            return Size.Empty;
        }

        internal string GetSubItemDisplayText(MetroViewSubItem subItem)
        {
            string text = subItem.Text;
            if (subItem.AllowHtmlText)
            {
                // Strips anything shaped like a tag, so "<b>Hi</b> there" becomes "Hi there". The
                // result is used for measuring and for the sub-item tooltip, which shows no
                // markup.
                text = Regex.Replace(text, "<[^>]+>", "");
            }
            return text;
        }

        #endregion
    }
}
