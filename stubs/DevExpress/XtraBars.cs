// Stand-in for the DevExpress bar manager (DevExpress.XtraBars): each bar becomes a ToolStrip in its dock control,
// each popup menu a ContextMenuStrip, and each link of an item a ToolStrip item whose click raises the item's
// ItemClick. Also the popup container panel. Only the members the controls library calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarButtonStyle { Default, Check, DropDown }

    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }

    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; private set; }

        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>One place where an item is shown (a bar, a menu or a sub menu); it can be hidden on its own.</summary>
    public class BarItemLink
    {
        private bool _visible = true;
        internal readonly List<ToolStripItem> Views = new List<ToolStripItem>();

        internal BarItemLink(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; private set; }

        public bool BeginGroup { get; private set; }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; Item.UpdateViews(); }
        }
    }

    /// <summary>A link of an item, as the designer lists it for a bar or a menu.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            Link = new BarItemLink(item, beginGroup);
            item.Links.Add(Link);
        }

        public BarItem Item { get; private set; }

        public BarItemLink Link { get; private set; }
    }

    public class LinksPersistInfo : List<LinkPersistInfo>
    {
        /// <summary>Adds the ToolStrip items for these links to a bar or menu.</summary>
        internal void Fill(ToolStripItemCollection target, bool inMenu)
        {
            foreach (LinkPersistInfo info in this)
            {
                if (info.Link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(info.Item.CreateView(info.Link, inMenu));
            }
        }
    }

    /// <summary>A command shown by its links in bars and menus.</summary>
    public abstract class BarItem : Component
    {
        private string _caption;
        private Image _glyph;
        private string _hint;
        private bool _enabled = true;
        private BarItemVisibility _visibility = BarItemVisibility.Always;
        private BarItemPaintStyle _paintStyle = BarItemPaintStyle.Standard;
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();

        public event ItemClickEventHandler ItemClick;

        public string Caption { get { return _caption; } set { _caption = value; UpdateViews(); } }
        public Image Glyph { get { return _glyph; } set { _glyph = value; UpdateViews(); } }
        public string Hint { get { return _hint; } set { _hint = value; UpdateViews(); } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; UpdateViews(); } }
        public BarItemVisibility Visibility { get { return _visibility; } set { _visibility = value; UpdateViews(); } }
        public BarItemPaintStyle PaintStyle { get { return _paintStyle; } set { _paintStyle = value; UpdateViews(); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }

        internal ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = CreateToolStripItem(link, inMenu);
            view.Tag = inMenu;
            link.Views.Add(view);
            Apply(link, view);
            return view;
        }

        /// <summary>The ToolStrip item of one link: a button on a bar, a menu item in a menu.</summary>
        protected virtual ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            view.Click += (s, e) => OnClick(link);
            return view;
        }

        internal void UpdateViews()
        {
            foreach (BarItemLink link in Links)
                foreach (ToolStripItem view in link.Views)
                    Apply(link, view);
        }

        protected virtual void Apply(BarItemLink link, ToolStripItem view)
        {
            bool inMenu = (bool)view.Tag;
            view.Text = _caption;
            view.Image = _glyph;
            view.ToolTipText = string.IsNullOrEmpty(_hint) ? _caption : _hint;
            view.Enabled = _enabled;
            // OnlyInCustomizing and OnlyInRuntime are shown here just like Always. In DevExpress
            // an OnlyInCustomizing item stays hidden outside customization mode.
            view.Available = _visibility != BarItemVisibility.Never && link.Visible;
            if (inMenu || _glyph == null)
                view.DisplayStyle = _glyph == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            else
                view.DisplayStyle = _paintStyle == BarItemPaintStyle.CaptionGlyph
                    ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
        }

        /// <summary>Runs the item as if the link were clicked.</summary>
        protected internal virtual void OnClick(BarItemLink link)
        {
            if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(this, link));
        }
    }

    /// <summary>A button; as a drop-down button its arrow opens its popup menu.</summary>
    public class BarButtonItem : BarItem
    {
        public BarButtonStyle ButtonStyle { get; set; }

        public PopupMenu DropDownControl { get; set; }

        protected override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            if (ButtonStyle != BarButtonStyle.DropDown || DropDownControl == null)
                return base.CreateToolStripItem(link, inMenu);
            if (inMenu)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.DropDown = DropDownControl.CreateDropDown();
                item.Click += (s, e) => OnClick(link);
                return item;
            }
            ToolStripSplitButton button = new ToolStripSplitButton();
            button.DropDown = DropDownControl.CreateDropDown();
            button.ButtonClick += (s, e) => OnClick(link);
            return button;
        }
    }

    /// <summary>A button that is checked and unchecked by a click.</summary>
    public class BarCheckItem : BarItem
    {
        private bool _checked;

        /// <summary>Raised when Checked changes, by a click or by code.</summary>
        public event ItemClickEventHandler CheckedChanged;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value) return;
                _checked = value;
                UpdateViews();
                if (CheckedChanged != null) CheckedChanged(this, new ItemClickEventArgs(this, Links.Count > 0 ? Links[0] : null));
            }
        }

        protected override void Apply(BarItemLink link, ToolStripItem view)
        {
            base.Apply(link, view);
            if (view is ToolStripButton) ((ToolStripButton)view).Checked = _checked;
            else if (view is ToolStripMenuItem) ((ToolStripMenuItem)view).Checked = _checked;
        }

        protected internal override void OnClick(BarItemLink link)
        {
            Checked = !_checked;
            base.OnClick(link);
        }
    }

    /// <summary>A sub menu of linked items.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem() { LinksPersistInfo = new LinksPersistInfo(); }

        public LinksPersistInfo LinksPersistInfo { get; private set; }

        protected override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripDropDownItem item = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            LinksPersistInfo.Fill(item.DropDownItems, true);
            return item;
        }
    }

    /// <summary>An editor on a bar: a combo box listing the repository item's choices.</summary>
    public class BarEditItem : BarItem
    {
        private object _editValue;
        private int _width = 100;
        private bool _updating;

        public RepositoryItem Edit { get; set; }

        public event EventHandler EditValueChanged;

        public int Width { get { return _width; } set { _width = value; UpdateViews(); } }

        public object EditValue
        {
            get { return _editValue; }
            set
            {
                if (Equals(_editValue, value)) return;
                _editValue = value;
                UpdateViews();
                if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            }
        }

        protected override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            // Every edit item becomes a combo box in this stub, whatever its repository item.
            // DevExpress shows the editor that the repository item describes.
            ToolStripComboBox box = new ToolStripComboBox();
            RepositoryItemButtonEdit edit = Edit as RepositoryItemButtonEdit;
            if (edit != null && edit.TextEditStyle != DevExpress.XtraEditors.Controls.TextEditStyles.Standard)
                box.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (object choice in Choices()) box.Items.Add(choice);
            box.SelectedIndexChanged += (s, e) =>
            {
                if (_updating || box.SelectedItem == null) return;
                object item = box.SelectedItem;
                if (item is DevExpress.XtraEditors.Controls.ComboBoxItem) item = ((DevExpress.XtraEditors.Controls.ComboBoxItem)item).Value;
                else if (Edit is RepositoryItemColorEdit) item = Color.FromName((string)item);
                EditValue = item;
            };
            return box;
        }

        private IEnumerable<object> Choices()
        {
            if (Edit is RepositoryItemFontEdit) return FontFamily.Families.Select(f => (object)f.Name);
            if (Edit is RepositoryItemColorEdit)
                return Enum.GetValues(typeof(KnownColor)).Cast<KnownColor>().Where(c => !Color.FromKnownColor(c).IsSystemColor)
                    .Select(c => (object)c.ToString());
            RepositoryItemComboBox combo = Edit as RepositoryItemComboBox;
            return combo != null ? combo.Items : Enumerable.Empty<object>();
        }

        protected override void Apply(BarItemLink link, ToolStripItem view)
        {
            base.Apply(link, view);
            ToolStripComboBox box = view as ToolStripComboBox;
            if (box == null) return;
            box.Width = _width;
            _updating = true;
            object shown = _editValue is Color ? ((Color)_editValue).Name : _editValue;
            int index = -1;
            for (int i = 0; i < box.Items.Count; i++)
            {
                object item = box.Items[i];
                if (item is DevExpress.XtraEditors.Controls.ComboBoxItem) item = ((DevExpress.XtraEditors.Controls.ComboBoxItem)item).Value;
                if (Equals(item, shown)) { index = i; break; }
            }
            if (index >= 0 || box.DropDownStyle == ComboBoxStyle.DropDownList) box.SelectedIndex = index;
            else box.Text = shown == null ? string.Empty : shown.ToString();
            _updating = false;
        }
    }

    public class BarOptions
    {
        private readonly Bar _bar;
        private bool _multiLine;

        internal BarOptions(Bar bar) { _bar = bar; }

        public bool AllowQuickCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool UseWholeRow { get; set; }

        /// <summary>Whether the bar wraps its items onto more rows instead of hiding the ones that do not fit.</summary>
        public bool MultiLine
        {
            get { return _multiLine; }
            set { _multiLine = value; _bar.Update(); }
        }
    }

    /// <summary>A toolbar: a ToolStrip in the dock control of its dock style.</summary>
    public class Bar
    {
        private bool _visible = true;
        internal ToolStrip Strip;
        internal BarDockControl DockControl;

        public Bar()
        {
            LinksPersistInfo = new LinksPersistInfo();
            OptionsBar = new BarOptions(this);
        }

        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public LinksPersistInfo LinksPersistInfo { get; private set; }
        public BarOptions OptionsBar { get; private set; }
        public string Text { get; set; }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; Update(); }
        }

        internal void Update()
        {
            if (Strip == null) return;
            Strip.Visible = _visible;
            Strip.LayoutStyle = OptionsBar.MultiLine ? ToolStripLayoutStyle.Flow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
            if (DockControl != null) DockControl.FitBars();
        }
    }

    /// <summary>The area along one side of the form that holds the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        internal readonly List<Bar> Bars = new List<Bar>();

        internal void FitBars()
        {
            int size = 0;
            foreach (Bar bar in Bars)
            {
                if (!bar.Visible) continue;
                size += bar.Strip.LayoutStyle == ToolStripLayoutStyle.Flow
                    ? bar.Strip.GetPreferredSize(new Size(Math.Max(Width, 1), 0)).Height
                    : bar.Strip.PreferredSize.Height;
            }
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom) Height = size;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (Bars.Any(b => b.OptionsBar.MultiLine)) FitBars();
        }
    }

    /// <summary>Keeps a form's bars, items and popup menus, and builds the bars when initialisation ends.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager()
        {
            Bars = new List<Bar>();
            DockControls = new List<BarDockControl>();
            Items = new List<BarItem>();
            RepositoryItems = new List<RepositoryItem>();
        }

        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        public List<Bar> Bars { get; private set; }
        public List<BarDockControl> DockControls { get; private set; }
        public Control Form { get; set; }
        public List<BarItem> Items { get; private set; }
        public int MaxItemId { get; set; }
        public List<RepositoryItem> RepositoryItems { get; private set; }

        /// <summary>Shows the popup menu when the control is right-clicked.</summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            control.ContextMenuStrip = menu == null ? null : menu.Menu;
        }

        public void BeginInit() { }

        public void EndInit()
        {
            foreach (Bar bar in Bars)
            {
                // Each bar is built only once, so links added to it after EndInit never show in
                // this stub; DevExpress shows links added at any time.
                if (bar.Strip != null) continue;
                // None and Standalone bars go to the top dock control in this stub. DevExpress
                // floats a None bar and puts a Standalone bar in a StandaloneBarDockControl.
                // DockRow and DockCol are ignored here, so bars stack in list order.
                DockStyle side = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom
                    : bar.DockStyle == BarDockStyle.Left ? DockStyle.Left
                    : bar.DockStyle == BarDockStyle.Right ? DockStyle.Right : DockStyle.Top;
                BarDockControl dock = DockControls.FirstOrDefault(d => d.Dock == side);
                bar.Strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top, Text = bar.Text };
                bar.LinksPersistInfo.Fill(bar.Strip.Items, false);
                if (dock != null)
                {
                    bar.DockControl = dock;
                    dock.Bars.Add(bar);
                    dock.Controls.Add(bar.Strip);
                }
                bar.Update();
            }
        }
    }

    /// <summary>A popup menu of linked items, shown as a context menu.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private ContextMenuStrip _menu;
        private int _filled = -1;

        public PopupMenu()
        {
            LinksPersistInfo = new LinksPersistInfo();
        }

        /// <summary>Raised before the menu opens; links may be hidden here, or the opening cancelled.</summary>
        public event CancelEventHandler BeforePopup;

        public LinksPersistInfo LinksPersistInfo { get; private set; }

        public List<BarItemLink> ItemLinks
        {
            get { return LinksPersistInfo.Select(i => i.Link).ToList(); }
        }

        public BarManager Manager { get; set; }

        public string Name { get; set; }

        internal ContextMenuStrip Menu
        {
            get
            {
                if (_menu == null)
                {
                    _menu = new ContextMenuStrip();
                    _menu.Opening += (s, e) => { Fill(); OnBeforePopup(e); };
                }
                return _menu;
            }
        }

        /// <summary>A new drop-down with this menu's links, for a drop-down button.</summary>
        internal ToolStripDropDown CreateDropDown()
        {
            ToolStripDropDownMenu dropDown = new ToolStripDropDownMenu();
            LinksPersistInfo.Fill(dropDown.Items, true);
            dropDown.Opening += (s, e) => OnBeforePopup(e);
            return dropDown;
        }

        public void ShowPopup(Point location)
        {
            Fill();
            Menu.Show(location);
        }

        private void Fill()
        {
            // The menu items are rebuilt only when the number of links changes, so replacing one
            // link with another keeps the old items. DevExpress shows the current links each time.
            if (_filled == LinksPersistInfo.Count) return;
            Menu.Items.Clear();
            foreach (LinkPersistInfo info in LinksPersistInfo) info.Link.Views.RemoveAll(v => v.Owner == _menu);
            LinksPersistInfo.Fill(Menu.Items, true);
            _filled = LinksPersistInfo.Count;
        }

        private void OnBeforePopup(CancelEventArgs e)
        {
            e.Cancel = false;
            if (BeforePopup != null) BeforePopup(this, e);
        }

        public void BeginInit() { }

        public void EndInit() { Fill(); }
    }

    /// <summary>Paint settings shared by bars and dock panels.</summary>
    public class BarAndDockingController : Component, ISupportInitialize
    {
        public string PaintStyleName { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>A bordered panel shown over other controls as a popup; hidden until shown.</summary>
    public class PopupControlContainer : Panel, ISupportInitialize
    {
        public PopupControlContainer()
        {
            BorderStyle = BorderStyle.FixedSingle;
            Visible = false;
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
