/*
 * Shows a flow chart of items, groups, modules and connecting lines inside one owner-drawn
 * FlowListView that fills the control. The four element lists belong to the chart. The private
 * AddItem links items, groups and modules to each other and, once the control is created, rebuilds
 * one list view item per flow item at its grid cell; module and group frames are painted into a
 * background bitmap. Load reads a DataContractSerializer file and sends its contents through the
 * same add path, while Save writes the version, modules and lines back. Mouse, scroll, paint and
 * selection events of the inner list view come out again as this chart's events, and most display
 * properties pass straight through to the list view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.IO;
using Torradex.Winform.Contorls.Util;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.Serialization.Json;

namespace Torradex.Winform.Contorls.Chart
{
    /// <summary> 流程图控件 </summary>
    public class FlowChart : System.Windows.Forms.Control
    {


        /// <summary>选中的项发生改变时发生</summary>
        public event EventHandler<FlowItemEventArgs> SelectedChanged;

        /// <summary>双击项</summary>
        public event EventHandler<FlowItemMouseEventArgs> ItemDoubleClick;

        /// <summary>
        /// Raised for a single click on a list view item only when its flow item is in the Default
        /// state. The click is then passed on as this control's MouseClick whether or not this
        /// event fired.
        /// </summary>
        public event EventHandler<FlowItemMouseEventArgs> ItemClick;


        /// <summary>
        /// Raised again, with this chart as sender, whenever the inner list view scrolls.
        /// </summary>
        public event ScrollEventHandler Scroll;




        /// <summary>获取或设置版本号</summary>
        [DefaultValue("")]
        [Browsable(false)]
        public string Version { get { return _version; } set { _version = value; } }
        /// <summary>获取所有的项集合</summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public List<FlowItem> Items { get { return _items; } }
        /// <summary>获取所有连接线集合</summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public List<FlowLine> Lines { get { return _lines; } }
        /// <summary>获取所有分组集合</summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public List<FlowGroup> Groups { get { return _groups; } }
        /// <summary>获取所有模块集合</summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public List<FlowModule> Modules { get { return _modules; } }
        /// <summary>
        /// The setter only stores the list. OnCreateControl hands it to the inner list view, so a
        /// list set after creation does not reach the items shown.
        /// </summary>
        [Description("获取或设置图片列表，用来展示项图片")]
        [DefaultValue(null)]
        public ImageList ImageList { get { return imageList1; } set { imageList1 = value; } }
        [Description("是否显示项上的信息提示")]
        [DefaultValue(false)]
        public bool ShowToolTip
        {
            get
            {
                // Reads false while the inner list view does not exist; otherwise both accessors
                // go straight to its ShowItemToolTips.
                return flowListView1 == null ? false : flowListView1.ShowItemToolTips;
            }
            set
            {
                flowListView1.ShowItemToolTips = value;
            }
        }
        /// <summary>
        /// 获取或设置边框样式
        /// </summary>
        [DefaultValue(BorderStyle.Fixed3D)]
        [Description("获取或设置边框样式")]
        public System.Windows.Forms.BorderStyle BorderStyle
        {
            get
            {
                // Border and sizing properties hold no state of their own; they live on the inner
                // list view, so they need InitializeComponent to have run.
                return flowListView1.BorderStyle;
            }
            set
            {
                flowListView1.BorderStyle = value;
            }
        }
        /// <summary>获取或设置流程项的大小</summary>
        [Description("获取或设置项大小")]
        [DefaultValue(80)]
        public int ItemSize
        {
            // Side length in pixels of each drawn item. DrawModules and DrawGroups also scale
            // their fonts and header height from it in steps of 70; for example, 80 gives a module
            // font size of 14*80/70 = 16.
            get { return flowListView1.ItemSize; }
            set { flowListView1.ItemSize = value; }
        }
        /// <summary>
        /// 获取或设置连接线的宽度
        /// </summary>
        [Description("获取或设置连接线宽度")]
        [DefaultValue(3)]
        public int LineWidth
        {
            get
            {
                return flowListView1.LineWidth;
            }
            set
            {
                flowListView1.LineWidth = value;
            }
        }
        /// <summary>
        /// 获取或设置连接线颜色
        /// </summary>
        [Description("获取或设置连接线颜色")]
        [DefaultValue(typeof(Color), "0, 153, 255")]
        public Color LineColor
        {
            get
            {
                return flowListView1.LineColor;
            }
            set
            {
                flowListView1.LineColor = value;
            }
        }
        /// <summary>返回当前选中的项，如果不存在返回null</summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public FlowItem SelectedItem
        {
            get
            {
                // Returns an item only when exactly one list view item is selected. MultiSelect is
                // turned off in InitializeComponent, so at most one can be.
                if (this.flowListView1.SelectedItems.Count == 1)
                {
                    var listItem = this.flowListView1.SelectedItems[0];
                    var item = listItem.Tag as FlowItem;
                    if (item != null)
                    {
                        // Bounds on the returned FlowItem is rewritten on every read from the list
                        // view item's current bounds plus padding, as an ItemSize-by-ItemSize
                        // square, so it follows scrolling.
                        item.Bounds = new Rectangle(listItem.Bounds.X + flowListView1.Padding.Left,
                               listItem.Bounds.Y + flowListView1.Padding.Right,
                               this.ItemSize, this.ItemSize);
                        return item;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// 获取图表控件滚动条的偏移量，默认为0,0
        /// <para>注意：网格图（FlowGrid）控件专用属性；</para>
        /// <para>加载图和滚动条滚动之后才能成功获取值；</para>
        /// </summary>
        [DefaultValue("0, 0")]
        [Browsable(false)]
        public Point ScrollOffset
        {
            get
            {
                // The offset is the gap between where the first item was placed (Position) and
                // where it currently sits (Bounds), less fixed amounts. With no list view items it
                // is Point.Empty.
                if (flowListView1 != null && flowListView1.Items.Count > 0)
                {
                    Point startPoint = flowListView1.Items[0].Position;
                    Point startBoundsPoint = flowListView1.Items[0].Bounds.Location;
                    return new Point(startPoint.X - startBoundsPoint.X - 17, startPoint.Y - startBoundsPoint.Y - 20);
                }
                return Point.Empty;

            }
            set
            {
                // The setter writes the list view's AutoScrollOffset, which the getter above never
                // reads back.
                flowListView1.AutoScrollOffset = value;
            }
        }

        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Localizable(true)]
        public override bool AutoSize
        {
            // Overridden only to change designer attributes. OnCreateControl reads AutoSize to
            // scale ItemSize to the chart width.
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }
        [Browsable(false)]
        public Size GridSize
        {
            // Size of one grid cell of the inner list view; grid coordinates are multiplied by a
            // cell size to get pixels.
            get { return flowListView1.DefaultItemSize; }
        }

        /// <summary>保存所有项数据</summary>
        private List<FlowItem> _items = null;
        /// <summary>保存所有连接线数据</summary>
        private List<FlowLine> _lines = null;
        /// <summary>保存所有组数据</summary>
        private List<FlowGroup> _groups = null;
        /// <summary>保存所有模块数据</summary>
        private List<FlowModule> _modules = null;

        /// <summary>
        /// Thickness of a module's header strip. DrawModules recomputes it as 20*ItemSize/70 on
        /// every draw, for example 22 for an ItemSize of 80 (1600/70 rounded down).
        /// </summary>
        private int _moduleHeadHeight = 20;
        /// <summary>
        /// Stays 0 until DrawBackgroundImage first runs with items and then becomes 18. It is added
        /// to the vertical pixel position of every module and group frame.
        /// </summary>
        private int _backgroundOffset = 0;

        /// <summary>版本号</summary>
        private string _version = string.Empty;

        /// <summary>
        /// The list view does all hit testing, scrolling and item drawing; the chart only keeps the
        /// data and listens to its events.
        /// </summary>
        private FlowListView flowListView1;
        private ImageList imageList1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Double buffering is set before the child is built. InitializeComponent has to run before
        /// ChartControl is set and before the handlers below are attached, because all of them
        /// touch flowListView1.
        /// </summary>
        public FlowChart()
        {
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer |
                ControlStyles.OptimizedDoubleBuffer, true);

            this.UpdateStyles();
            InitializeComponent();
            // Gives the list view a way back to this chart.
            flowListView1.ChartControl = this;

            flowListView1.SelectedIndexChanged += new EventHandler(flowListView1_SelectedIndexChanged);
            flowListView1.Scroll += new ScrollEventHandler(flowListView1_Scroll);
            flowListView1.Paint += new PaintEventHandler(flowListView1_CustomDraw);
            flowListView1.MouseClick += new MouseEventHandler(flowListView1_MouseClick);
            flowListView1.MouseDoubleClick += new MouseEventHandler(flowListView1_MouseDoubleClick);
            flowListView1.MouseDown += new MouseEventHandler(flowListView1_MouseDown);
            flowListView1.MouseUp += new MouseEventHandler(flowListView1_MouseUp);
            flowListView1.MouseMove += new MouseEventHandler(flowListView1_MouseMove);
            flowListView1.MouseWheel += new MouseEventHandler(flowListView1_MouseWheel);

            // The element lists are only created when DesignMode is false; every add, clear, load
            // and draw path works on these lists.
            if (!DesignMode)
            {
                _items = new List<FlowItem>();
                _lines = new List<FlowLine>();
                _groups = new List<FlowGroup>();
                _modules = new List<FlowModule>();
            }
        }


        /// <summary>
        /// 滚动到指定项
        /// </summary>
        /// <param name="flowItem"></param>
        public void ScrollToItem(FlowItem flowItem)
        {
            // Matches by Id, not by reference. Nothing happens when no list view item matches, for
            // example before the control is created.
            ListViewItem item = flowListView1.FindItem(i => i.Id == flowItem.Id);
            if (item != null)
            {
                flowListView1.EnsureVisible(item.Index);
            }
        }
        /// <summary>
        /// 获取图表控件的所有元素
        /// </summary>
        /// <returns></returns>
        public List<FlowElement> GetAllElements()
        {
            // A new list is built on each call, in the order items, modules, groups, lines. Adding
            // to or removing from it does not change the chart's own lists.
            List<FlowElement> elements = new List<FlowElement>();
            elements.AddRange(_items);
            elements.AddRange(_modules);
            elements.AddRange(_groups);
            elements.AddRange(_lines);
            return elements;
        }
        /// <summary>
        /// 清空所有流程图形集合
        /// </summary>
        public void ClearGraphics()
        {
            // Once the control is created, its list view items and background are cleared too.
            _modules.Clear();
            _groups.Clear();
            _items.Clear();
            _lines.Clear();
            if (Created) RebuildViewItems();
        }
        /// <summary>
        /// 向图表添加流程项
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(FlowItem item)
        {
            // All public add overloads funnel into the private three-argument AddItem, passing
            // null for the parts they do not have.
            AddItem(item, null, null);
        }
        public void AddItem(FlowItem item, FlowGroup group)
        {
            AddItem(item, group, null);
        }
        public void AddItem(FlowItem item, FlowModule module)
        {
            AddItem(item, null, module);
        }
        /// <summary>
        /// 向图表添加流程项组
        /// </summary>
        /// <param name="group"></param>
        public void AddGroup(FlowGroup group)
        {
            AddItem(null, group, null);
        }
        public void AddGroup(FlowGroup group, FlowModule module)
        {
            AddItem(null, group, module);
        }
        /// <summary>
        /// 向图表添加流程项模块
        /// </summary>
        /// <param name="module"></param>
        public void AddModule(FlowModule module)
        {
            AddItem(null, null, module);
        }
        /// <summary>
        /// 向图表添加流程项连接线
        /// </summary>
        /// <param name="line"></param>
        public void AddLine(FlowLine line)
        {
            // Only appends. There is no Id check, no FromItem or ToItem resolution (Load does that
            // itself), no rebuild and no invalidate, so the line shows at the next repaint.
            this.Lines.Add(line);
        }
        /// <summary>
        /// 重绘指定的连接线
        /// </summary>
        /// <param name="flowLine"></param>
        public void RedrawLine(FlowLine flowLine)
        {
            // Each point of the line is hit-tested against the list view items, and points over
            // empty space are skipped. The whole index range between the lowest and highest hit is
            // then redrawn; for example, points over items 3 and 7 redraw items 3 through 7.
            if (flowLine.Points.Count > 0)
            {
                int minIndex = int.MaxValue;
                int maxIndex = -1;
                foreach (var point in flowLine.Points)
                {
                    ListViewItem item = flowListView1.GetItemAt(point.X, point.Y);
                    if (item == null)
                    {
                        continue;
                    }
                    if (item.Index < minIndex)
                    {
                        minIndex = item.Index;
                    }
                    if (item.Index > maxIndex)
                    {
                        maxIndex = item.Index;
                    }
                }
                // maxIndex is still -1 when no point lay over an item, and then nothing is
                // redrawn.
                if (maxIndex >= 0)
                {
                    flowListView1.RedrawItems(minIndex, maxIndex, false);
                }
            }
        }

        /// <summary>
        /// 重绘指定的流程项
        /// </summary>
        /// <param name="flowItem"></param>
        public void RedrawItem(FlowItem flowItem)
        {
            // Single-item and array overloads all end in the two-argument RedrawItems; by default
            // the item's lines are not included.
            RedrawItems(new FlowItem[] { flowItem });
        }
        /// <summary>
        /// 重绘指定的流程项
        /// </summary>
        /// <param name="flowItem"></param>
        public void RedrawItem(FlowItem flowItem, bool redrawItemlines)
        {
            RedrawItems(new FlowItem[] { flowItem }, redrawItemlines);
        }
        /// <summary>
        /// 重绘指定的流程项
        /// </summary>
        /// <param name="flowItems"></param>
        public void RedrawItems(FlowItem[] flowItems)
        {
            RedrawItems(flowItems, false);
        }
        /// <summary>
        /// 重绘指定的流程项
        /// </summary>
        /// <param name="flowItems"></param>
        public void RedrawItems(FlowItem[] flowItems, bool redrawItemlines)
        {
            // The index range grows over every given item and, if asked, over items under their
            // lines' points, and then that whole range is redrawn in one call; nothing is redrawn
            // if no range was found.
            int minIndex = int.MaxValue;
            int maxIndex = -1;
            foreach (FlowItem flowItem in flowItems)
            {
                // An item without a list view item (the chart not created yet, or not its item)
                // is skipped.
                ListViewItem item = flowListView1.FindItem(i => i.Id == flowItem.Id);
                if (item == null) continue;
                if (item.Index < minIndex)
                {
                    minIndex = item.Index;
                }
                if (item.Index > maxIndex)
                {
                    maxIndex = item.Index;
                }

                if (redrawItemlines)
                {
                    // A line counts as touching the item when either end refers to the item's Id.
                    List<FlowLine> lines = _lines.FindAll(l => l.FromItemId == flowItem.Id || l.ToItemId == flowItem.Id);
                    foreach (FlowLine line in lines)
                    {
                        foreach (var point in line.Points)
                        {
                            ListViewItem lineItem = flowListView1.GetItemAt(point.X, point.Y);
                            if (lineItem != null)
                            {
                                if (lineItem.Index < minIndex)
                                {
                                    minIndex = lineItem.Index;
                                }
                                if (lineItem.Index > maxIndex)
                                {
                                    maxIndex = lineItem.Index;
                                }
                            }
                        }
                    }
                }
            }

            if (maxIndex >= 0)
            {
                // One call covers the whole range. For example, an item at index 2 whose line
                // crosses index 9 redraws items 2 through 9, including untouched items in between;
                // the indexes follow the row-by-row order set in RebuildViewItems.
                flowListView1.RedrawItems(minIndex, maxIndex, false);
            }
        }
        /// <summary>
        /// 重绘所有项
        /// </summary>
        public void RedrawAllItems()
        {
            // Skips the call on an empty list, where the range 0 to -1 would be empty.
            if (flowListView1.Items.Count > 0)
            {
                flowListView1.RedrawItems(0, flowListView1.Items.Count - 1, false);
            }
        }
        /// <summary>
        /// 从指定的文件加载流程图信息
        /// </summary>
        /// <param name="fileName"></param>
        public void Load(string fileName)
        {
            // The chart is not cleared first, so loaded elements are added to what is already
            // there. Items, groups and modules with an Id already present are skipped by AddItem,
            // but lines are appended without any check.
            FlowDataObject data = null;
            DataContractSerializer serializer = new DataContractSerializer(typeof(FlowDataObject));
            using (FileStream file = File.OpenRead(fileName))
            {
                data = (FlowDataObject)serializer.ReadObject(file);
                file.Close();
            }
            if (data != null)
            {
                _version = data.Version;
                // Groups are added before items because AddGroup(group, module) sets group.Module.
                // AddItem(item, group) needs that link to give the item its module.
                foreach (var module in data.Modules)
                {
                    foreach (var group in module.Groups)
                    {
                        AddGroup(group, module);
                    }
                    // Each item is already in module.Items, so the Exists checks in AddItem add
                    // nothing to the list being enumerated here.
                    foreach (var item in module.Items)
                    {
                        if (!string.IsNullOrEmpty(item.GroupId))
                        {
                            // An item whose GroupId matches no group of its module falls through
                            // and is attached to the module alone.
                            FlowGroup dataGroup = module.Groups.Find(p => p.Id == item.GroupId);
                            if (dataGroup != null)
                            {
                                AddItem(item, dataGroup);
                                continue;
                            }
                        }
                        AddItem(item, module);
                    }
                }
                // Line ends are looked up by Id among all chart items, including items that were
                // there before Load. An Id with no match leaves that end null.
                foreach (var line in data.ConnectingLines)
                {
                    line.FromItem = _items.Find(item => item.Id == line.FromItemId);
                    line.ToItem = _items.Find(item => item.Id == line.ToItemId);
                    this.Lines.Add(line);
                }
            }
        }
        /// <summary>
        /// 保存图形到指定文件
        /// </summary>
        /// <param name="fileName"></param>
        public void Save(string fileName)
        {
            // Only the version, the modules and the lines go into the data object. Items and
            // groups reach the file only through their module, so anything added without a module
            // is not among them.
            FlowDataObject data = new FlowDataObject();
            data.Version = _version;
            data.Modules.AddRange(_modules);
            data.ConnectingLines.AddRange(_lines);
            DataContractSerializer serializer = new DataContractSerializer(data.GetType());
            using (FileStream file = File.Create(fileName))
            {
                serializer.WriteObject(file, data);
                file.Close();
            }
        }


        #region Common Functions
        /// <summary>
        /// For each part given, this adds it to the chart's list unless one with the same Id is
        /// there, and links it both ways to the other parts. With an item and a group, the item
        /// also joins the group's module. With a group and a module, the group is linked to the
        /// module, which later AddItem(item, group) calls rely on.
        /// </summary>
        private void AddItem(FlowItem item, FlowGroup group, FlowModule module)
        {
            if (item != null)
            {
                if (!_items.Exists(p => p.Id == item.Id))
                {
                    _items.Add(item);
                }
            }
            if (group != null)
            {
                if (item != null)
                {
                    if (!group.Items.Exists(p => p.Id == item.Id))
                    {
                        group.Items.Add(item);
                    }
                    item.Group = group;
                    if (group.Module != null)
                    {
                        if (!group.Module.Items.Exists(p => p.Id == item.Id))
                        {
                            group.Module.Items.Add(item);
                        }
                        item.Module = group.Module;
                    }
                }
                // The group is registered even when no item is given, which is how AddGroup works.
                if (!_groups.Exists(p => p.Id == group.Id))
                {
                    _groups.Add(group);
                }
            }
            if (module != null)
            {
                if (item != null)
                {
                    if (!module.Items.Exists(p => p.Id == item.Id))
                    {
                        module.Items.Add(item);
                    }
                    item.Module = module;
                }
                if (group != null)
                {
                    if (!module.Groups.Exists(p => p.Id == group.Id))
                    {
                        module.Groups.Add(group);
                    }
                    // Setting group.Module here is what lets a later AddItem(item, group) place
                    // the item in this module as well.
                    group.Module = module;
                }
                if (!_modules.Exists(p => p.Id == module.Id))
                {
                    _modules.Add(module);
                }
            }
            // List view items are built in OnCreateControl; after that they are rebuilt here.
            if (Created) RebuildViewItems();
            // Invalidated on every call. Before creation this is the only visible effect, since
            // the list view items are first built in OnCreateControl.
            flowListView1.Invalidate();
        }
        /// <summary>
        /// Returns null when the chart has no items, which removes the background. Otherwise the
        /// bitmap is wide enough for every grid column plus twice the padding, but never smaller
        /// than the list view. For example, a highest column of 4 with 100-pixel cells and 10-pixel
        /// padding gives 5*100+20 = 520, raised to 600 on a 600-pixel-wide view.
        /// </summary>
        private Image DrawBackgroundImage()
        {
            if (Items.Count > 0)
            {
                _backgroundOffset = 18;
                // The cell size comes from the first list view item. This works because
                // RebuildViewItems builds those items before calling this method.
                Size size = flowListView1.Items[0].Bounds.Size;
                int width = (Items.Max(item => item.GridLocation.X) + 1) * size.Width + flowListView1.Padding.Top * 2;
                int height = (Items.Max(item => item.GridLocation.Y) + 1) * size.Height + flowListView1.Padding.Left * 2;
                if (width < flowListView1.Size.Width) { width = flowListView1.Size.Width; }
                if (height < flowListView1.Size.Height) { height = flowListView1.Size.Height; }
                Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(image);
                try
                {
                    g.Clear(flowListView1.BackColor);
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    DrawModules(g);
                    g.Save();
                }
                finally
                {
                    g?.Dispose();
                }
                return image;
            }
            return null;
        }
        /// <summary>
        /// Draws each module as a rounded frame with an optional header strip, then the module's
        /// groups on top of it. Disabled modules use the gray variants of every brush and pen. All
        /// brushes and pens made here are disposed at the end.
        /// </summary>
        private void DrawModules(Graphics g)
        {
            int rounded = 5;
            int margin = _moduleHeadHeight / 4;
            Color color = ColorTranslator.FromHtml("#F2F2F2");
            SolidBrush brush = new SolidBrush(color);
            SolidBrush grayBrush = new SolidBrush(GraphicsHelper.GetGrayColor(color));

            Color penColor = ColorTranslator.FromHtml("#5FBECF");
            Pen pen = new Pen(penColor);
            Pen grayPen = new Pen(GraphicsHelper.GetGrayColor(penColor));

            Size size = flowListView1.Items[0].Bounds.Size;

            Color headColor = ColorTranslator.FromHtml("#5FBECF");
            Brush headBrush = new SolidBrush(headColor);
            SolidBrush grayHeadBrush = new SolidBrush(GraphicsHelper.GetGrayColor(headColor));

            // Font size and header height are scaled from ItemSize against a base of 70, so an
            // ItemSize of 70 gives a 14-point title and a 20-pixel header.
            int fontSize = 14 * ItemSize / 70;
            Font moduleFont = new Font(GraphicsHelper.GetFontFamily("微软雅黑"), fontSize, FontStyle.Bold);
            _moduleHeadHeight = 20 * ItemSize / 70;
            StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            foreach (var module in Modules)
            {
                // A module without GridBounds gets the smallest cell rectangle covering its items.
                // The result is stored on the module and reused, so moving items later does not
                // change it. For example, items at cells (1,2), (3,2) and (2,4) give GridBounds
                // (1,2,3,3).
                if (module.GridBounds == Rectangle.Empty && module.Items.Count > 0)
                {
                    int left = module.Items.Min(item => item.GridLocation.X);
                    int top = module.Items.Min(item => item.GridLocation.Y);
                    module.GridBounds = new Rectangle(left, top, module.Items.Max(item => item.GridLocation.X) + 1 - left, module.Items.Max(item => item.GridLocation.Y) + 1 - top);
                }
                if (module.GridBounds != Rectangle.Empty)
                {
                    // Width and height are cut by the gap between a cell and an item, so the frame
                    // ends at the last item's edge rather than at its cell's edge. For example,
                    // with 100-pixel cells, an ItemSize of 80 and 10-pixel padding, columns 1 to 3
                    // give x = 110 and width = 300 - 20 = 280.
                    Rectangle bounds = new Rectangle(
                        module.GridBounds.X * size.Width + flowListView1.Padding.Left,
                        module.GridBounds.Y * size.Height + flowListView1.Padding.Top + _backgroundOffset,
                        module.GridBounds.Width * size.Width - (size.Width - ItemSize),
                        module.GridBounds.Height * size.Height - (size.Height - ItemSize));
                    Rectangle headBounds = new Rectangle();
                    // Each direction widens the frame by the margin on three sides and by the
                    // header height on the header side, then places the header strip along that
                    // side.
                    switch (module.HeadDirection)
                    {
                        case DirectionLocation.Top:
                            {
                                bounds.X -= margin;
                                bounds.Y -= _moduleHeadHeight;
                                bounds.Height += _moduleHeadHeight + margin;
                                bounds.Width += margin * 2;
                                headBounds.Location = bounds.Location;
                                headBounds.Width = bounds.Width;
                                headBounds.Height = _moduleHeadHeight;
                            }
                            break;
                        case DirectionLocation.Right:
                            {
                                bounds.Y -= margin;
                                bounds.X -= margin;
                                bounds.Width += _moduleHeadHeight + margin;
                                bounds.Height += margin * 2;

                                headBounds.Height = bounds.Height;
                                headBounds.Location = new Point(bounds.Right - _moduleHeadHeight, bounds.Y);
                                headBounds.Width = _moduleHeadHeight;
                            }
                            break;
                        case DirectionLocation.Bottom:
                            {
                                bounds.X -= margin;
                                bounds.Y -= margin;
                                bounds.Width += margin * 2;
                                bounds.Height += _moduleHeadHeight + margin;

                                headBounds.Height = _moduleHeadHeight;
                                headBounds.Location = new Point(bounds.X, bounds.Bottom - _moduleHeadHeight);
                                headBounds.Width = bounds.Width;
                            }
                            break;
                        case DirectionLocation.Left:
                            {
                                bounds.X -= _moduleHeadHeight;
                                bounds.Y -= margin;
                                bounds.Width += _moduleHeadHeight + margin;
                                bounds.Height += margin * 2;
                                headBounds.Location = bounds.Location;

                                headBounds.Width = _moduleHeadHeight;
                                headBounds.Height = bounds.Height;
                            }
                            break;
                    }
                    GraphicsHelper.DrawRoundedRectangle(g,
                        module.Enabled ? brush : grayBrush,
                        module.Enabled ? pen : grayPen,
                        bounds,
                        rounded);
                    // headBounds stays empty when HeadDirection matches none of the four cases,
                    // and then no header is drawn. An empty module Text also skips the header.
                    if (headBounds != Rectangle.Empty && !string.IsNullOrEmpty(module.Text))
                    {
                        GraphicsHelper.DrawRoundedRectangle(g,
                            module.Enabled ? headBrush : grayHeadBrush,
                            module.Enabled ? pen : grayPen,
                            headBounds,
                            rounded, module.HeadDirection);
                        g.DrawString(module.Text, moduleFont, new SolidBrush(Color.White), headBounds, format);
                    }
                    // Groups are drawn after the module frame so they appear above it.
                    DrawGroups(g, module);
                }
            }
            brush.Dispose();
            grayBrush.Dispose();
            grayHeadBrush.Dispose();
            headBrush.Dispose();
            pen.Dispose();
            grayPen.Dispose();
        }
        /// <summary>
        /// Unlike module bounds, group bounds are worked out again on every draw from the group's
        /// current items. Empty or invisible groups are skipped.
        /// </summary>
        private void DrawGroups(Graphics g, FlowModule module)
        {
            int rounded = 5;
            // A negative margin moves the frame 2 pixels inside the item area on every side, since
            // it is subtracted from the position and added twice to the size.
            int margin = -2;
            Color color = ColorTranslator.FromHtml("#EEFFFF");
            SolidBrush brush = new SolidBrush(color);
            SolidBrush grayBrush = new SolidBrush(GraphicsHelper.GetGrayColor(color));

            Color penColor = ColorTranslator.FromHtml("#BDEEEE");
            Pen pen = new Pen(penColor);
            Pen grayPen = new Pen(GraphicsHelper.GetGrayColor(penColor));

            Size size = flowListView1.Items[0].Bounds.Size;
            Brush headBrush = new SolidBrush(Color.White);
            int fontSize = 12 * ItemSize / 70;
            Font groupFont = new Font(GraphicsHelper.GetFontFamily("黑体", false), fontSize, GraphicsUnit.Pixel);

            Color headColor = ColorTranslator.FromHtml("#3399FF");
            Brush headTextBrush = new SolidBrush(headColor);
            Brush grayHeadTextBrush = new SolidBrush(GraphicsHelper.GetGrayColor(headColor));

            StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            foreach (var group in module.Groups)
            {
                if (group.Items.Count == 0 || !group.Visible)
                {
                    continue;
                }
                int left = group.Items.Min(item => item.GridLocation.X);
                int top = group.Items.Min(item => item.GridLocation.Y);
                // Grid rectangle covering the group's items; both sizes are the span plus one
                // cell.
                Rectangle groupBounds = new Rectangle(left, top, group.Items.Max(item => item.GridLocation.X) + 1 - left, group.Items.Max(item => item.GridLocation.Y) + 1 - top);
                if (groupBounds != Rectangle.Empty)
                {
                    Rectangle bounds = new Rectangle(
                        groupBounds.X * size.Width + flowListView1.Padding.Left - margin,
                        groupBounds.Y * size.Height + flowListView1.Padding.Top - margin + _backgroundOffset,
                        groupBounds.Width * size.Width - (size.Width - ItemSize) + margin * 2,
                        groupBounds.Height * size.Height - (size.Height - ItemSize) + margin * 2);
                    Rectangle headBounds = new Rectangle();
                    // The label box is the measured text plus 8 pixels of width and 2 of height.
                    // For Left and Right, width and height are swapped so the box runs along the
                    // side.
                    Size headSize = TextRenderer.MeasureText(group.Text, groupFont);
                    headSize.Width += 8;
                    headSize.Height += 2;
                    switch (group.HeadDirection)
                    {
                        case DirectionLocation.Top:
                            headBounds.Width = headSize.Width;
                            headBounds.Height = headSize.Height;
                            // The label is centred on the chosen edge and straddles it, half
                            // inside the frame. For example, a frame at x 112 and 276 wide with a
                            // 60-pixel label puts the label at x = (276-60)/2+112 = 220, half its
                            // height above the top edge.
                            headBounds.Location = new Point((bounds.Width - headBounds.Width) / 2 + bounds.X, bounds.Y - headBounds.Height / 2);
                            break;
                        case DirectionLocation.Right:
                            headBounds.Width = headSize.Height;
                            headBounds.Height = headSize.Width;
                            headBounds.Location = new Point(bounds.Width - headBounds.Width / 2 + bounds.X, (bounds.Height - headBounds.Height) / 2 + bounds.Y);
                            break;
                        case DirectionLocation.Bottom:
                            headBounds.Width = headSize.Width;
                            headBounds.Height = headSize.Height;
                            headBounds.Location = new Point((bounds.Width - headBounds.Width) / 2 + bounds.X, bounds.Height - headBounds.Height / 2 + bounds.Y);
                            break;
                        case DirectionLocation.Left:
                            headBounds.Width = headSize.Height;
                            headBounds.Height = headSize.Width;
                            headBounds.Location = new Point(bounds.X - headBounds.Width / 2, (bounds.Height - headBounds.Height) / 2 + bounds.Y);
                            break;
                    }
                    // Gray colors follow the owning module's Enabled flag; the group has no
                    // enabled state of its own here.
                    GraphicsHelper.DrawRoundedRectangle(g,
                        group.Module.Enabled ? brush : grayBrush,
                        group.Module.Enabled ? pen : grayPen,
                        bounds,
                        rounded);
                    if (headBounds != Rectangle.Empty && !string.IsNullOrEmpty(group.Text))
                    {
                        // The label box is always filled white, and only its border and text
                        // switch to gray.
                        GraphicsHelper.DrawRoundedRectangle(g, headBrush, group.Module.Enabled ? pen : grayPen, headBounds, rounded);
                        g.DrawString(group.Text, groupFont, group.Module.Enabled ? headTextBrush : grayHeadTextBrush, headBounds, format);
                    }
                }

            }
            brush.Dispose();
            grayBrush.Dispose();
            grayHeadTextBrush.Dispose();
            headTextBrush.Dispose();
            pen.Dispose();
            grayPen.Dispose();
        }
        #endregion
        #region Event
        /// <summary>
        /// When AutoSize is on, ItemSize is scaled so that the widest grid row fits the list view
        /// width. For example, width 500, padding 10 and 10, and a highest column of 3 (4 columns)
        /// give 480/4 = 120, then 120*80/100 = 96 with an ItemSize of 80 and 100-pixel cells; the
        /// image size follows.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!DesignMode)
            {
                if (AutoSize && _items.Count > 0)
                {
                    int maxwidth = Items.Max(item => item.GridLocation.X) + 1;
                    this.ItemSize = (flowListView1.Width - (flowListView1.Padding.Left + flowListView1.Padding.Right)) / maxwidth * ItemSize / flowListView1.DefaultItemSize.Width;
                    flowListView1.ImageList.ImageSize = new Size(this.ItemSize, this.ItemSize);
                }

                // The chart's ImageList is only copied to the list view here, before the items
                // that use its image indexes are built.
                if (ImageList != null)
                {
                    this.flowListView1.ImageList = ImageList;
                }

                RebuildViewItems();
            }
        }
        /// <summary>
        /// Builds one list view item per flow item at its grid position, and the background.
        /// </summary>
        private void RebuildViewItems()
        {
            flowListView1.Items.Clear();
            // Sorting by row, then column, fixes the list view indexes in reading order, which the
            // redraw ranges depend on.
            foreach (var item in _items.OrderBy(p => p.GridLocation.Y).ThenBy(p => p.GridLocation.X))
            {
                ListViewItem lvItem = new ListViewItem(item.Text);
                lvItem.Tag = item;
                lvItem.ImageIndex = item.ImageIndex;
                lvItem.ToolTipText = item.ToolTipText;
                flowListView1.Items.Add(lvItem);
                // ViewItem gives each flow item a direct link to its list view item, and Tag links
                // back the other way.
                item.ViewItem = lvItem;
                // Mono's ListView ignores AutoArrange = false and lays the items out in the order
                // they are added (row by row, as sorted above); setting Position there moves them
                // between its slots, and throws once the chart is shown, so it is left alone.
                if (Type.GetType("Mono.Runtime") != null) continue;

                Size size = lvItem.Bounds.Size;
                // Pixel position is the grid cell times this item's size plus padding. For
                // example, cell (2,1) with 100-by-100 items and 10-pixel padding lands at
                // (210,110).
                lvItem.Position = new Point(item.GridLocation.X * size.Width + flowListView1.Padding.Left, item.GridLocation.Y * size.Height + flowListView1.Padding.Top);

            }
            // The background is drawn last because it reads the cell size from the list view items
            // placed above.
            flowListView1.BackgroundImage = DrawBackgroundImage();
        }
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            // The list view fills the chart, so invalidating the chart alone would not repaint
            // anything visible; the same rectangle is passed on.
            flowListView1.Invalidate(e.InvalidRect);
        }
        private void flowListView1_CustomDraw(object sender, PaintEventArgs e)
        {
            // Each Paint of the inner list view runs this control's OnPaint with the list view's
            // Graphics, so Paint handlers of the chart draw over the list view.
            OnPaint(e);
        }
        private void flowListView1_Scroll(object sender, ScrollEventArgs e)
        {
            if (Scroll != null)
            {
                Scroll(this, e);
            }
        }
        private void flowListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // No work is done when nobody listens. When the selection is cleared, the event is
            // raised with a null Item.
            if (SelectedChanged != null)
            {
                Application.DoEvents();
                FlowItemEventArgs args = new FlowItemEventArgs();
                if (this.flowListView1.SelectedItems.Count > 0)
                {
                    ListViewItem item = this.flowListView1.SelectedItems[0];
                    args.Item = item.Tag as FlowItem;
                    // A selected item that is hidden, disabled or in a disabled module raises no
                    // event at all, not even one with a null Item.
                    if (args.Item.State == FlowItemState.Hidden || args.Item.State == FlowItemState.Disabled
                        || (args.Item.Module != null && args.Item.Module.Enabled == false))
                    {
                        return;
                    }
                }
                SelectedChanged(this, args);
            }

        }
        void flowListView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (ItemDoubleClick != null)
            {
                // The coordinates are list view client coordinates. A double click on empty space
                // raises no item event, but it still reaches OnMouseDoubleClick below.
                ListViewItem listItem = this.flowListView1.GetItemAt(e.X, e.Y);
                if (listItem != null)
                {
                    FlowItemMouseEventArgs fe = new FlowItemMouseEventArgs(e);
                    fe.Item = listItem.Tag as FlowItem;
                    // Only Default-state items raise the item event. Unlike SelectedChanged, the
                    // module's Enabled flag is not checked here.
                    if (fe.Item.State == FlowItemState.Default)
                    {
                        ItemDoubleClick(this, fe);
                    }
                }
            }
            this.OnMouseDoubleClick(e);
        }
        private void flowListView1_MouseClick(object sender, MouseEventArgs e)
        {
            if (ItemClick != null)
            {
                ListViewItem listItem = this.flowListView1.GetItemAt(e.X, e.Y);
                if (listItem != null)
                {
                    FlowItemMouseEventArgs fe = new FlowItemMouseEventArgs(e);
                    fe.Item = listItem.Tag as FlowItem;
                    if (fe.Item.State == FlowItemState.Default)
                    {
                        ItemClick(this, fe);
                    }
                }
            }
            this.OnMouseClick(e);
        }
        private void flowListView1_MouseWheel(object sender, MouseEventArgs e)
        {
            // The remaining mouse handlers re-raise the list view's own event arguments as this
            // control's events, so the coordinates stay relative to the list view.
            this.OnMouseWheel(e);
        }
        private void flowListView1_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }
        private void flowListView1_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }
        private void flowListView1_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }
        #endregion
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // flowListView1 is in Controls, so base.Dispose disposes it with the other child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowListView1 = new Torradex.Winform.Contorls.Chart.FlowListView();
            this.SuspendLayout();
            // 
            // flowListView1
            // 
            this.flowListView1.Alignment = System.Windows.Forms.ListViewAlignment.SnapToGrid;
            this.flowListView1.AutoArrange = false;
            this.flowListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowListView1.Location = new System.Drawing.Point(0, 0);
            this.flowListView1.MultiSelect = false;
            this.flowListView1.Name = "flowListView1";
            this.flowListView1.OwnerDraw = true;
            this.flowListView1.Size = new System.Drawing.Size(121, 97);
            this.flowListView1.TabIndex = 0;
            this.flowListView1.UseCompatibleStateImageBehavior = false;
            this.Controls.Add(this.flowListView1);
            this.ResumeLayout(false);

        }
    }
}
