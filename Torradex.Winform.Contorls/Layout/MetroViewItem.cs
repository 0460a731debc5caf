/*
 * Holds the data and layout state of one tile in a MetroView: label, image or image index, row and
 * column spans, tooltips, flags and a collection of sub items. Most visible setters compare
 * against the stored value and raise Changed only when it differs, so a listener can repaint or
 * re-lay out; the tooltip, drag, popup, group and tag setters raise nothing. Grid position,
 * bounds, popup state and the owning view have internal setters, so only code in this assembly
 * assigns them. The constructor hooks the sub item collection so that each added sub item points
 * back to this tile and every collection change raises Changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
namespace Torradex.Winform.Contorls.Layout
{
    /// <summary>
    /// 磁贴项
    /// </summary>
    public class MetroViewItem : ICloneable
    {
        private string _label = string.Empty;
        private string _description = string.Empty;
        private object _value;
        private string _toolTipText;

        private string _toolTipTitle;

        private bool _enabled = true;

        private object _image;
        /// <summary>
        /// Starts at -1, matching the DefaultValue on ImagesIndex.
        /// </summary>
        private int _imagesIndex = -1;

        private bool _selected;

        private bool _visible;
        private bool _canDrag = true;
        private bool _canPopup = true;
        private Rectangle _bounds = Rectangle.Empty;
        private MetroView _view;
        private int _rowIndex = 0;
        private int _colIndex = 0;
        private int _colSpan = 1;
        private int _rowSpan = 1;
        private bool _isPopup = false;
        private MetroViewSubPanelMode _subPanelMode = MetroViewSubPanelMode.Inner;
        /// <summary>
        /// Created on the first read of SubItems, which the constructor already performs, so it is
        /// never null after construction.
        /// </summary>
        private MetroViewSubItemCollection _subItems;

        private MetroViewGroup _group = null;
        private MetroViewPopupSide _popupSide = MetroViewPopupSide.None;
        private Rectangle _subAreaBounds = Rectangle.Empty;

        /// <summary>
        /// Grid cell of the tile; the setter is internal and raises no Changed, so a caller that
        /// moves a tile handles repainting itself.
        /// </summary>
        public int RowIndex
        {
            get { return _rowIndex; }
            internal set { _rowIndex = value; }
        }

        public int ColIndex
        {
            get { return _colIndex; }
            internal set { _colIndex = value; }
        }

        /// <summary>
        /// 获取或设置列宽（多少列）
        /// </summary>
        [DefaultValue(1)]
        public int ColSpan
        {
            get { return _colSpan; }
            set
            {
                // Values below 1 are stored as 1, so setting 0 or -3 leaves a span of one column.
                if (value < 1)
                {
                    _colSpan = 1;
                }
                else
                {
                    // An unchanged value returns without raising Changed, which avoids a redundant
                    // layout pass.
                    if (_colSpan != value)
                    {
                        _colSpan = value;
                        ItemChanged();
                    }
                }
            }
        }

        /// <summary>
        /// 获取或设置行高（多少行）
        /// </summary>
        [DefaultValue(1)]
        public int RowSpan
        {
            get { return _rowSpan; }
            set
            {
                // Same clamping as ColSpan: any value below 1 becomes a single row.
                if (value < 1)
                {
                    _rowSpan = 1;
                }
                else
                {
                    if (_rowSpan != value)
                    {
                        _rowSpan = value;
                        ItemChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Written by the view's layout code through the internal setter; hidden from the property
        /// grid because it is computed.
        /// </summary>
        [Browsable(false)]
        public Rectangle Bounds
        {
            get { return _bounds; }
            internal set { _bounds = value; }
        }

        /// <summary>
        /// 获取或设置项的图片
        /// </summary>
        /// 
        [DefaultValue(null)]
        [Description("获取或设置项的图片")]
        [TypeConverter(typeof(System.Drawing.ImageConverter))]
        public virtual Object Image
        {
            get { return _image; }
            set
            {
                // Only null, Image or Icon are accepted, so a designer or caller cannot store some
                // other object; the comparison is by reference, so assigning the same instance
                // again raises nothing.
                if (value == null || value is Image || value is Icon)
                {
                    if (_image != value)
                    {
                        _image = value;
                        ItemChanged();
                    }
                }
                else
                {
                    // Any other type, such as a string path, throws instead of being stored.
                    throw new FormatException("只允许设置Icon类型或Image类型");
                }
            }
        }

        /// <summary>
        /// 获取或设置项的图片索引
        /// </summary>
        [Description("获取或设置项的图片索引")]
        [DefaultValue(-1)]
        public virtual int ImagesIndex
        {
            get { return _imagesIndex; }
            set
            {
                if (_imagesIndex != value)
                {
                    _imagesIndex = value;
                    ItemChanged();
                }
            }
        }

        /// <summary>
        /// 获取或设置项标签
        /// </summary>
        [Description("获取或设置项标签")]
        [Localizable(true)]
        [DefaultValue("")]
        public virtual string Label
        {
            get { return _label; }
            set
            {
                // Null is normalised to the empty string, so Label is never null and ToString can
                // compare it with string.Empty.
                if (value == null) { value = string.Empty; }
                if (Label != value)
                {
                    _label = value;
                    ItemChanged();
                }
            }
        }

        /// <summary>
        /// 获取子项集合
        /// </summary>
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("获取子项集合")]
        public virtual MetroViewSubItemCollection SubItems
        {
            get
            {
                // Lazy creation means the getter itself allocates the collection on first access.
                if (_subItems == null) { _subItems = new MetroViewSubItemCollection(); }
                return _subItems;
            }
        }

        [Browsable(false)]
        public bool IsPopup
        {
            get { return _isPopup; }
            internal set { _isPopup = value; }
        }

        /// <summary>
        /// 获取子项的面板
        /// </summary>
        [Browsable(false)]
        public MetroViewSubPanelMode SubPanelMode
        {
            get { return _subPanelMode; }
            internal set { _subPanelMode = value; }
        }

        /// <summary>
        /// 获取弹出的方
        /// </summary>
        [Browsable(false)]
        public MetroViewPopupSide PopupSide
        {
            get { return _popupSide; }
            internal set { _popupSide = value; }
        }

        [Browsable(false)]
        public Rectangle SubAreaBounds
        {
            get { return _subAreaBounds; }
            internal set { _subAreaBounds = value; }
        }

        /// <summary>
        /// 获取或设置项提示标题
        /// </summary>
        [Description("获取或设置项提示标题")]
        [DefaultValue(null)]
        [Localizable(true)]
        public virtual string ToolTipTitle
        {
            get { return _toolTipTitle; }
            // Tooltip setters store the value without raising Changed.
            set { _toolTipTitle = value; }
        }

        /// <summary>
        /// 获取或设置项提示文字
        /// </summary>
        [Localizable(true)]
        [DefaultValue(null)]
        [Description("获取或设置项提示文字")]
        public virtual string ToolTipText
        {
            get { return _toolTipText; }
            set { _toolTipText = value; }
        }

        /// <summary>
        /// 获取或设置项的启用状态
        /// </summary>
        [DefaultValue(true)]
        [Description("获取或设置项的启用状态")]
        public virtual bool Enabled
        {
            get { return _enabled; }
            set
            {
                // Reads through the property, then raises Changed only on a real transition
                // between enabled and disabled.
                if (Enabled != value)
                {
                    _enabled = value;
                    ItemChanged();
                }
            }
        }

        [Description("获取或设置是否允许项拖动")]
        [DefaultValue(true)]
        public virtual bool CanDrag
        {
            get { return _canDrag; }
            set { _canDrag = value; }
        }

        /// <summary>
        /// 获取或设置是否允许项弹出子项
        /// </summary>
        [DefaultValue(true)]
        [Description("获取或设置是否允许项弹出子项")]
        public virtual bool CanPopup
        {
            get { return _canPopup; }
            set { _canPopup = value; }
        }

        /// <summary>
        /// 获取项的选中状态
        /// </summary>
        [DefaultValue(false)]
        [Description("获取项的选中状态")]
        public virtual bool Selected
        {
            get { return _selected; }
            // Internal, so only the view selects or deselects a tile; a real change raises Changed
            // so the selection can be redrawn.
            internal set
            {
                if (_selected != value)
                {
                    _selected = value;
                    ItemChanged();
                }
            }
        }

        /// <summary>
        /// 获取或设置退贴的标记
        /// </summary>
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        public Object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// 获取或设置组
        /// </summary>
        [Browsable(true)]
        [Description("获取或设置组")]
        [DefaultValue(null)]
        public MetroViewGroup Group
        {
            get { return _group; }
            // Assigning a group raises no Changed, so a listener is not told when a tile moves
            // between groups.
            set { _group = value; }
        }

        /// <summary>
        /// 获取项的拥有者
        /// </summary>
        [Browsable(false)]
        public MetroView View
        {
            get { return _view; }
            internal set { _view = value; }
        }
        private object _tag;

        /// <summary>
        /// 值属性变化时发生
        /// </summary>
        public event EventHandler Changed;

        public MetroViewItem()
        {
            // Subscribing here makes the handler below cover every add or remove on this tile's
            // sub items from construction on.
            SubItems.CollectionChanged += SubItems_CollectionChanged;
        }

        protected virtual void ItemChanged()
        {
            // The null check keeps a tile with no subscribers from throwing.
            if (Changed != null) { Changed(this, EventArgs.Empty); }
        }

        public override string ToString()
        {
            // A labelled tile shows its label, for example in the designer; an empty label falls
            // back to the type name.
            if (Label != string.Empty)
            {
                return Label;
            }
            return base.ToString();
        }

        void SubItems_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // The as cast yields null for elements of any other type; for those, and for removals,
            // no back reference is set, and a removed sub item keeps its old Item value.
            MetroViewSubItem subItem = e.Element as MetroViewSubItem;
            if (subItem != null && e.Action != CollectionChangeAction.Remove)
            {
                subItem.Item = this;
            }
            // Raised for every collection action, including removals and non sub item elements.
            ItemChanged();
        }


        public object Clone()
        {
            // The new instance has no Changed subscribers, so the property assignments below
            // notify nobody.
            MetroViewItem item = new MetroViewItem();
            item.Group = this.Group;
            item.ColSpan = this.ColSpan;
            item.Image = this.Image;
            item.ImagesIndex = this.ImagesIndex;
            item.RowSpan = this.RowSpan;
            // The clone shares the same owning view reference and group, but its grid position,
            // bounds, Selected, Enabled, CanDrag, CanPopup and Tag keep their defaults.
            item.View = this._view;
            item.Label = this.Label;
            item.ToolTipText = this.ToolTipText;
            item.ToolTipTitle = this.ToolTipTitle;
            // Each sub item is rebuilt as a new MetroViewSubItem carrying only its Text, so the
            // clone never shares sub item instances with this tile.
            foreach (MetroViewSubItem subItem in this.SubItems)
            {
                MetroViewSubItem subItemClone= new MetroViewSubItem();
                subItemClone.Text = subItem.Text;
                // Adding goes through the clone's own collection hook, which sets the copied sub
                // item's Item to the clone whenever the collection reports the add.
                item.SubItems.Add(subItemClone);
            }
            // Returned as object per ICloneable, so callers cast back to MetroViewItem.
            return item;
        }
    }
}
