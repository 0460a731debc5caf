/*
 * Builds one navigation group: a DevExpress GroupControl whose caption serves as the group header
 * and which holds a borderless, single-column TreeList of NavigatorItem nodes. Assigning Items
 * builds the tree by code prefix, starting from the group's CodeValue and adding the owning
 * NavigatorControl's CodeLevelLength at each level, then expands every node and clears focus. A
 * left click on the caption of an inactive group raises GroupClick, a click on a cell raises
 * ItemClick, and a change of focused node raises ActivedItemChanged. NavigatorControl must be set
 * before Items, because building the tree reads its CodeLevelLength.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.Skins;
using System.Drawing;
using DevExpress.XtraTreeList.Nodes;
using Torradex.Winform.Contorls.Util;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace Torradex.Winform.Contorls.Navigation
{
    /// <summary>
    /// 导航条分组控件
    /// </summary>
    [Serializable]
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class NavigatorGroup : XtraUserControl
    {
        /// <summary>
        /// 组的编码值
        /// </summary>
        private string _codeValue = string.Empty;

        /// <summary>
        /// 组的项
        /// </summary>
        private List<NavigatorItem> _items = new List<NavigatorItem>();

        /// <summary>
        /// 是否激活
        /// </summary>
        private bool _isActived = false;

        /// <summary>
        /// 所属NavigatorControl控件
        /// </summary>
        private NavigatorControl _navigatorControl = null;

        #region 组件初始化

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion


        #region 构造

        /// <summary>
        /// 创建控件
        /// </summary>
        public NavigatorGroup()
        {
            InitializeComponent();

            // The height is the tree's top offset (the caption band) plus twice the top padding,
            // and the width is 0. For example, a Location.Y of 23 and a Padding.Top of 2 give 23 +
            // 4 = 27. The same size becomes MinimumSize, so the group never gets shorter than its
            // caption.
            Size size = new Size(0, tvwList.Location.Y + Padding.Top * 2);
            Size = MinimumSize = size;
        }

        /// <summary>
        /// 创建控件
        /// </summary>
        /// <param name="navigatorControl"></param>
        public NavigatorGroup(NavigatorControl navigatorControl)
        {
            // Double buffering paints the custom caption and cell drawing off-screen before it is
            // shown.
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();

            // This must run before the sizing below, because tvwList is created here and its
            // Location is read afterwards.
            InitializeComponent();

            // Kept for ConstructItemTree, which reads CodeLevelLength from this owner.
            _navigatorControl = navigatorControl;

            Size size = new Size(0, tvwList.Location.Y + Padding.Top * 2);
            Size = MinimumSize = size;
        }

        #endregion

        #region 资源

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 内部成员

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            // Starts from the group's own code, so the root nodes are the items exactly one level
            // below CodeValue.
            ConstructItemTree(_codeValue, null);
            tvwList.ExpandAll();

            // Leaves no node focused or selected once binding finishes.
            ClearSelection();
        }

        /// <summary>
        /// 构造项树
        /// </summary>
        /// <param name="parentCode"></param>
        /// <param name="parentNode"></param>
        private void ConstructItemTree(String parentCode, TreeListNode parentNode)
        {
            // An item is a direct child when its code starts with the parent code and is exactly
            // one level longer. For example, with parent "01" and a level length of 2, "0101" and
            // "0102" qualify, "010101" waits for the recursion under "0101", and "0201" is never
            // shown in this group.
            List<NavigatorItem> children = _items.FindAll(delegate(NavigatorItem item)
            {
                return item.CodeValue.StartsWith(parentCode) && item.CodeValue.Length == parentCode.Length + _navigatorControl.CodeLevelLength;
            });

            foreach (NavigatorItem item in children)
            {
                // Each item placed in this tree gets a back-reference to the group. Items that
                // match no path from CodeValue keep their previous Group.
                item.Group = this;
                // The item is stored as the node's Tag, which lets the click, focus and
                // ActivedItem code map a node back to its item.
                TreeListNode node = tvwList.AppendNode(new string[] { item.Caption }, parentNode, item);
                // Recursing depth-first attaches each item's descendants before its next sibling
                // is appended.
                ConstructItemTree(item.CodeValue, node);
            }
        }

        /// <summary>
        /// 查找指定导航项关联的节点
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private TreeListNode FindNodeByItem(TreeListNodes nodes, NavigatorItem item)
        {
            // Walks the tree depth-first and compares Tag by reference. It returns the first
            // matching node, or null when the item is absent or the collection is empty.
            TreeListNode returnNode = null;

            foreach (TreeListNode node in nodes)
            {
                NavigatorItem nodeItem = node.Tag as NavigatorItem;
                if (nodeItem == item)
                {
                    return node;
                }

                // A hit deep in a subtree stops the loop so that it propagates straight up the
                // recursion.
                returnNode = FindNodeByItem(node.Nodes, item);
                if (returnNode != null)
                    break;
            }

            return returnNode;
        }

        /// <summary>
        /// 图片分组框标题点击时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gpcGroup_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left clicks in the caption band count, meaning a Y at or above the tree's top
            // edge. Clicks on a group that is already active are ignored.
            if (e.Button == MouseButtons.Left
                && e.Location.Y <= tvwList.Location.Y
                && IsActived == false)
            {
                if (GroupClick != null)
                {
                    GroupClick(this, e);
                }
            }
        }

        /// <summary>
        /// 树导航条焦点改变时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {

            // e.Node is null when focus is cleared, as in ClearSelection, so clearing raises no
            // ActivedItemChanged.
            if (e.Node != null && ActivedItemChanged != null)
            {
                NavigatorItemEventArgs args = new NavigatorItemEventArgs(e.Node.Tag as NavigatorItem);
                ActivedItemChanged(this, args);
            }

        }

        /// <summary>
        /// 树导航条被点击时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwList_MouseClick(object sender, MouseEventArgs e)
        {
            // The hit test limits ItemClick to the cell area, so clicks on expand buttons or on
            // empty space below the rows are ignored.
            TreeListHitInfo info = tvwList.CalcHitInfo(e.Location);

            if (info.HitInfoType == HitInfoType.Cell && info.Node != null)
            {
                if (ItemClick != null)
                {
                    NavigatorItemEventArgs args = new NavigatorItemEventArgs(info.Node.Tag as NavigatorItem);
                    ItemClick(this, args);
                }
            }
        }

        #endregion

        #region 外观方法

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gpcGroup_CustomDrawCaption(object sender, GroupCaptionCustomDrawEventArgs e)
        {
            // The highlighted caption is drawn only for the active group. Its image comes from the
            // Grid skin's elements, looked up by the ribbon popup gallery filter panel element
            // name, and nothing is drawn when that element is missing.
            if (IsActived)
            {
                SkinElement element = UserSkin.GetElements(SkinProductId.Grid).Find(delegate(SkinElement item)
                {
                    return item.ElementName == DevExpress.Skins.RibbonSkins.SkinPopupGalleryFilterPanel;
                });

                if (element != null)
                {
                    // The rectangle covers the whole caption band plus one pixel, down to the
                    // tree's top edge.
                    Rectangle rect = new Rectangle(0, 0, gpcGroup.Width, tvwList.Location.Y + 1);
                    // Drawing uses a copy of the skin image, which the finally block disposes even
                    // if drawing throws.
                    Bitmap target = new Bitmap(element.Image.Image);

                    try
                    {
                        ImageDrawRect.DrawRect(e.Graphics, target, rect, element.Image.SizingMargins, 1, element.Image.ImageCount);

                        // The image's top-right pixel sets the colour of the border drawn around
                        // the tree area below the caption.
                        Color penColor = target.GetPixel(target.Width - 1, 0);

                        e.Graphics.DrawRectangle(new Pen(penColor), 0, tvwList.Location.Y - 1, gpcGroup.Width - 1, gpcGroup.Height - tvwList.Location.Y);
                    }
                    finally
                    {
                        if (target != null) target.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Only the focused node gets the common skin's highlighted-item image as its cell
            // background, and nothing extra is drawn when that element is missing.
            if (e.Node.Focused)
            {
                SkinElement element = UserSkin.Elements.Find(delegate(SkinElement item)
                {
                    return item.ElementName == DevExpress.Skins.CommonSkins.SkinHighlightedItem;
                });

                if (element != null)
                {
                    ImageDrawRect.DrawRect(e.Graphics, element.Image, e.Bounds, 1);
                }

            }

        }

        #endregion

        #region 外部成员

        /// <summary>
        /// 组被点击时触发
        /// </summary>
        [Description("在导航组点击时引发")]
        public event MouseEventHandler GroupClick;

        /// <summary>
        /// 项被点击时触发
        /// </summary>
        [Description("在导航项点击时引发")]
        public event EventHandler<NavigatorItemEventArgs> ItemClick;

        /// <summary>
        /// 激活项被更改时触发
        /// </summary>
        [Description("在激活项改变时引发")]
        public event EventHandler<NavigatorItemEventArgs> ActivedItemChanged;

        /// <summary>
        /// 图片
        /// </summary>
        [Description("获取或设置组图片")]
        public Image Image
        {
            get
            {
                return gpcGroup.CaptionImage;
            }
            set
            {
                gpcGroup.CaptionImage = value;
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        [Description("获取或设置组标签名")]
        public String Caption
        {
            get
            {
                return gpcGroup.Text;
            }
            set
            {
                gpcGroup.Text = value;
            }
        }

        /// <summary>
        /// 组编码值
        /// </summary>
        [Description("获取或设置组编码值")]
        public String CodeValue
        {
            get
            {
                return _codeValue;
            }
            set
            {
                _codeValue = value;
            }
        }

        /// <summary>
        /// 组的项
        /// </summary>
        [Description("获取组所有项")]
        public List<NavigatorItem> Items
        {
            get
            {
                // This is the live list. Changing it in place does not rebuild the tree; only the
                // internal setter does.
                return _items;
            }
            internal set
            {
                // Assigning the list rebuilds the tree at once, so the owning NavigatorControl
                // must already be set.
                _items = value;
                BindData();
            }
        }

        /// <summary>
        /// 激活项
        /// </summary>
        [Description("获取或设置当前处于激活状态的项")]
        public NavigatorItem ActivedItem
        {
            get
            {
                // Returns null when no node has focus, which is the state right after binding or
                // ClearSelection.
                if (tvwList.FocusedNode != null)
                {
                    return tvwList.FocusedNode.Tag as NavigatorItem;
                }
                else
                    return null;
            }
            set
            {
                // A null item, or one that is not in this tree, finds no node, and the setter then
                // does nothing.
                TreeListNode node = FindNodeByItem(tvwList.Nodes, value);

                if (node != null)
                {
                    // Deselects every other node so that only the target node shows as selected.
                    if (tvwList.Selection.Count > 0)
                    {
                        foreach (TreeListNode item in tvwList.Selection)
                        {
                            if (item != node)
                            {
                                item.Selected = false;
                            }
                        }
                    }

                    // Focusing a new node goes through FocusedNodeChanged and so raises
                    // ActivedItemChanged. A node that already has focus is only re-selected, and
                    // no event is raised.
                    if (!node.Focused)
                    {
                        tvwList.SetFocusedNode(node);
                    }
                    else
                    {
                        if (!node.Selected)
                        {
                            node.Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取当前组是否激活状态
        /// </summary>
        [Description("获取当前组是否激活状态")]
        public bool IsActived
        {
            get
            {
                return _isActived;
            }
            internal set
            {
                // The flag is read by the caption click handler and the caption painting.
                _isActived = value;
            }
        }

        /// <summary>
        /// 允许滚动内容
        /// </summary>
        internal bool AllowContentScroll
        {
            set
            {
                // When true, the vertical scrollbar appears only as needed. When false, it never
                // appears, whatever the content height.
                tvwList.VertScrollVisibility = value ? DevExpress.XtraTreeList.ScrollVisibility.Auto : DevExpress.XtraTreeList.ScrollVisibility.Never;
            }
        }

        /// <summary>
        /// 清除选中状态
        /// </summary>
        internal void ClearSelection()
        {
            // With no focused node this does nothing.
            if (tvwList.FocusedNode != null)
            {
                // Deselects the node before focus is dropped, so it does not stay highlighted as
                // selected.
                tvwList.FocusedNode.Selected = false;
                // Focus moves to null, so the FocusedNodeChanged handler receives a null node and
                // raises no event.
                tvwList.SetFocusedNode(null);
            }
        }

        /// <summary>
        /// 获取所属NavigatorControl控件
        /// </summary>
        [Description("获取所属NavigatorControl控件")]
        public NavigatorControl NavigatorControl
        {
            get
            {
                return _navigatorControl;
            }
            set
            {
                _navigatorControl = value;
            }
        }

        #endregion

        #region 内部控件

        /// <summary>
        /// 图片分组框
        /// </summary>
        private GroupControl gpcGroup;

        /// <summary>
        /// 树列表
        /// </summary>
        private TreeList tvwList;

        /// <summary>
        /// 树列
        /// </summary>
        private TreeListColumn tvwcolName;

        #endregion

        #region 基类

        /// <summary>
        /// 背景色
        /// </summary>
        [DefaultValue("255,255,255")]
        public override Color BackColor
        {
            get
            {
                // The background belongs to the tree, which fills the group, so the colour set
                // here is the one visible below the caption.
                return tvwList.BackColor;
            }
            set
            {
                tvwList.BackColor = value;
            }
        }

        /// <summary>
        /// 背景图
        /// </summary>
        public override Image BackgroundImage
        {
            get
            {
                return tvwList.BackgroundImage;
            }
            set
            {
                tvwList.BackgroundImage = value;
            }
        }

        /// <summary>
        /// 背景图布置
        /// </summary>
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return tvwList.BackgroundImageLayout;
            }
            set
            {
                tvwList.BackgroundImageLayout = value;
            }
        }

        #endregion


        /// <summary>
        /// The tree sits at (2, 23) inside the group control. The constructors, the caption click
        /// test and the caption painting all treat that 23-pixel offset as the caption band's
        /// height. The tree has no column headers, grid lines, indicator or focus frame, and its
        /// rows are 23 pixels high.
        /// </summary>
        private void InitializeComponent()
        {
            this.gpcGroup = new DevExpress.XtraEditors.GroupControl();
            this.tvwList = new DevExpress.XtraTreeList.TreeList();
            this.tvwcolName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gpcGroup)).BeginInit();
            this.gpcGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tvwList)).BeginInit();
            this.SuspendLayout();
            // 
            // gpcGroup
            // 
            this.gpcGroup.Controls.Add(this.tvwList);
            this.gpcGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gpcGroup.Location = new System.Drawing.Point(0, 0);
            this.gpcGroup.Name = "gpcGroup";
            this.gpcGroup.Size = new System.Drawing.Size(150, 150);
            this.gpcGroup.TabIndex = 0;
            this.gpcGroup.Text = " ";
            this.gpcGroup.CustomDrawCaption += new DevExpress.XtraEditors.GroupCaptionCustomDrawEventHandler(this.gpcGroup_CustomDrawCaption);
            this.gpcGroup.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gpcGroup_MouseClick);
            // 
            // tvwList
            // 
            this.tvwList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tvwList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tvwcolName});
            this.tvwList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwList.Location = new System.Drawing.Point(2, 23);
            this.tvwList.Name = "tvwList";
            this.tvwList.OptionsBehavior.Editable = false;
            this.tvwList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tvwList.OptionsView.ShowColumns = false;
            this.tvwList.OptionsView.ShowFocusedFrame = false;
            this.tvwList.OptionsView.ShowHorzLines = false;
            this.tvwList.OptionsView.ShowIndicator = false;
            this.tvwList.OptionsView.ShowVertLines = false;
            this.tvwList.RowHeight = 23;
            this.tvwList.Size = new System.Drawing.Size(146, 125);
            this.tvwList.TabIndex = 0;
            this.tvwList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tvwList_FocusedNodeChanged);
            this.tvwList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.tvwList_CustomDrawNodeCell);
            this.tvwList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tvwList_MouseClick);
            // 
            // tvwcolName
            // 
            this.tvwcolName.Name = "tvwcolName";
            this.tvwcolName.Visible = true;
            this.tvwcolName.VisibleIndex = 0;
            // 
            // NavigatorGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gpcGroup);
            this.Name = "NavigatorGroup";
            ((System.ComponentModel.ISupportInitialize)(this.gpcGroup)).EndInit();
            this.gpcGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tvwList)).EndInit();
            this.ResumeLayout(false);

        }



    }

}
