// Stand-in for the DevExpress layout control (DevExpress.XtraLayout): its root group's items are laid out as rows
// of "caption: control". Only the members the controls library calls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom) : this()
        {
            Left = left; Right = right; Top = top; Bottom = bottom;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}

namespace DevExpress.XtraLayout.Customization { internal static class NamespaceAnchor { } }

namespace DevExpress.XtraLayout
{
    public class BaseLayoutItem
    {
        private string _text;

        internal LayoutControlGroup Parent;

        public string Name { get; set; }
        public object Tag { get; set; }
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public bool TextVisible { get; set; } = true;

        public string Text
        {
            get { return _text; }
            set { _text = value; if (Parent != null) Parent.Relayout(); }
        }
    }

    /// <summary>One row of a layout: a caption and a control.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
    }

    public class LayoutItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup _owner;

        internal LayoutItemCollection(LayoutControlGroup owner) { _owner = owner; }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            base.InsertItem(index, item);
            item.Parent = _owner;
            _owner.OnItemAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            BaseLayoutItem item = this[index];
            base.RemoveItem(index);
            item.Parent = null;
            _owner.OnItemRemoved(item);
        }
    }

    /// <summary>A group of layout items.</summary>
    public class LayoutControlGroup : BaseLayoutItem, ISupportInitialize
    {
        internal LayoutControl Owner;

        public LayoutControlGroup() { Items = new LayoutItemCollection(this); }

        public LayoutItemCollection Items { get; private set; }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; }
        public DevExpress.XtraLayout.Utils.Padding Padding { get; set; }
        public DevExpress.XtraLayout.Utils.Padding Spacing { get; set; }

        public void AddItem(BaseLayoutItem item) { Items.Add(item); }

        internal void OnItemAdded(BaseLayoutItem item)
        {
            LayoutControlItem control = item as LayoutControlItem;
            if (Owner != null && control != null && control.Control != null)
            {
                control.Control.Dock = DockStyle.None;
                Owner.Controls.Add(control.Control);
            }
            Relayout();
        }

        internal void OnItemRemoved(BaseLayoutItem item)
        {
            LayoutControlItem control = item as LayoutControlItem;
            if (Owner != null && control != null && control.Control != null) Owner.Controls.Remove(control.Control);
            Relayout();
        }

        internal void Relayout()
        {
            if (Owner != null) Owner.PerformLayout();
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>A panel laying out its root group's items as rows of "caption: control".</summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        private const int RowHeight = 22;
        private LayoutControlGroup _root;

        public LayoutControl()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public bool AllowCustomizationMenu { get; set; }

        public LayoutControlGroup Root
        {
            get { return _root; }
            set
            {
                _root = value;
                if (value != null) value.Owner = this;
                PerformLayout();
            }
        }

        private int CaptionWidth(Graphics g)
        {
            int width = 0;
            foreach (BaseLayoutItem item in _root.Items)
                if (item.TextVisible && !string.IsNullOrEmpty(item.Text))
                    width = Math.Max(width, TextRenderer.MeasureText(g, item.Text, Font).Width);
            return width;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (_root == null || !IsHandleCreated && Width == 0) return;
            using (Graphics g = CreateGraphics())
            {
                int captionWidth = CaptionWidth(g);
                int top = _root.Padding.Top;
                // Items go one per 22-pixel row in list order. Location, Size, Spacing and the
                // items of nested groups are ignored, unlike DevExpress, which places each item by
                // its own location and size.
                foreach (BaseLayoutItem item in _root.Items)
                {
                    LayoutControlItem row = item as LayoutControlItem;
                    if (row != null && row.Control != null)
                        row.Control.Bounds = new Rectangle(_root.Padding.Left + captionWidth, top, Math.Max(0, Width - captionWidth - _root.Padding.Left - _root.Padding.Right), RowHeight);
                    top += RowHeight;
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_root == null) return;
            int top = _root.Padding.Top;
            int captionWidth = CaptionWidth(e.Graphics);
            foreach (BaseLayoutItem item in _root.Items)
            {
                if (item.TextVisible && !string.IsNullOrEmpty(item.Text))
                    TextRenderer.DrawText(e.Graphics, item.Text, Font, new Rectangle(_root.Padding.Left, top, captionWidth, RowHeight), ForeColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
                top += RowHeight;
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
