/*
 * Shows a list of NavigatorItem entries as stacked, collapsible groups. Assigning DataSource runs
 * BindData, which splits items by the leading CodeLevelLength characters of their code. It builds
 * one NavigatorGroup per prefix, docks them top to bottom and wires each group's events to the
 * handlers here. Those handlers clear selection in other groups, forward clicks and selection
 * changes as this control's own events, and animate the height swap when a group header is
 * clicked. _activeGroupHeight is set while binding and on resize; it is the height the active
 * group fills and the distance the animation moves.
 */
using Torradex.Winform.Contorls.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torradex.Winform.Contorls.Navigation
{
    /// <summary>
    /// 导航控件
    /// </summary>
    [Serializable]
    public class NavigatorControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region 事件
        /// <summary>
        /// 在导航项点击时引发
        /// </summary>
        [Description("在导航项点击时引发")]
        public event EventHandler<NavigatorItemEventArgs> ItemClick;
        /// <summary>
        /// 在激活项改变时引发
        /// </summary>
        [Description("在激活项改变时引发")]
        public event EventHandler<NavigatorItemEventArgs> ActivedItemChanged;
        #endregion
        #region 属性
        /// <summary>
        /// 数据源
        /// </summary>
        [Description("获取或设置数据源")]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<NavigatorItem> DataSource
        {
            get
            {
                return this._dataSource;
            }
            set
            {
                this._dataSource = value;
                // Every assignment rebuilds all groups from the new list. A null list makes the
                // GroupBy in BindData throw.
                this.BindData();
            }
        }
        List<NavigatorItem> _dataSource = null;
        /// <summary>
        /// 编码层级长度
        /// </summary>
        [Description("获取或设置编码层级长度")]
        [DefaultValue(2)]
        public int CodeLevelLength
        {
            get
            {
                return this._codeLevelLength;
            }
            set
            {
                // Changing the length does not regroup existing groups. Only assigning DataSource
                // again does.
                this._codeLevelLength = value;
            }
        }
        int _codeLevelLength = 2;
        /// <summary>
        /// 获取组列表
        /// </summary>
        [Description("获取组列表")]
        public List<NavigatorGroup> Groups
        {
            get
            {
                // Groups are read from the child controls, so their order follows the Controls
                // collection, not the data.
                return Controls.ToList<NavigatorGroup>();
            }
        }
        /// <summary>
        /// 当前激活组
        /// </summary>
        [Description("获取当前处于激活状态的组")]
        public NavigatorGroup ActivedGroup
        {
            get
            {
                // Returns the first group flagged active. BindData flags only the first group, and
                // a header click moves the flag.
                foreach (var item in this.Groups)
                {
                    if (item.IsActived == true)
                    {
                        return item;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// 当前激活项
        /// </summary>
        [Description("获取或设置当前处于激活状态的项")]
        [DefaultValue((string)null)]
        public NavigatorItem ActivedItem
        {
            get
            {
                NavigatorItem item;
                // The first group that reports a selected item wins.
                foreach (var group in this.Groups)
                {
                    item = group.ActivedItem;
                    if (item != null)
                    {
                        return item;
                    }
                }
                return null;
            }
            set
            {
                foreach (var group in this.Groups)
                {
                    // A null value clears every group. Otherwise only the group owning value keeps
                    // a selection, so value.Group must be set.
                    if ((value == null) || (!value.Group.Equals(group)))
                    {
                        group.ClearSelection();
                    }
                    else
                    {
                        group.ActivedItem = value;
                    }
                }
            }
        }

        /// <summary>
        /// 导航模式
        /// </summary>
        [Description("获取或设置导航模式")]
        [DefaultValue(NavigatorModeEnum.Excluded)]
        public NavigatorModeEnum NavigatorMode
        {
            get
            {
                return this._navigatorMode;
            }
            set
            {
                this._navigatorMode = value;
            }
        }
        /// <summary>
        /// 激活组的高度
        /// </summary>
        int _activeGroupHeight = 0;
        /// <summary>
        /// 导航模式
        /// </summary>
        NavigatorModeEnum _navigatorMode = NavigatorModeEnum.Excluded;
        #endregion
        /// <summary>
        /// 按编码查找控件
        /// </summary>
        /// <param name="codeValue">编码值</param>
        /// <returns>按编码查找到的控件，没有返回null</returns>
        public NavigatorItem FindItemByCode(string codeValue)
        {
            NavigatorItem item;
            foreach (var group in this.Groups)
            {
                // BindData keeps header items out of group Items, so a code equal to a group key
                // is not found here.
                item = group.Items.Find(candidate => candidate.CodeValue == codeValue);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public NavigatorControl()
        {
            // Painting is double-buffered so that the repeated height changes in
            // navigatorGroup_GroupClick redraw from an off-screen buffer.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();

            this.InitializeComponent();
            // Starts with an empty list so that DataSource reads non-null before the first
            // assignment.
            this._dataSource = new List<NavigatorItem>();
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            // With CodeLevelLength 2, codes "01", "0101", "0102" and "0201" give groups "01" and
            // "02". Every CodeValue must be at least CodeLevelLength characters long, or Substring
            // throws.
            var groups = this._dataSource.GroupBy(item => item.CodeValue.Substring(0, this._codeLevelLength)).ToList();
            List<NavigatorItem> items;
            NavigatorGroup navigatorGroup;
            NavigatorItem headerItem;
            this.SuspendLayout();
            // The groups of an earlier DataSource are removed first, so setting it again replaces
            // them.
            foreach (var oldGroup in this.Groups) oldGroup.Dispose();

            // Groups are added last-first with DockStyle.Top. WinForms docks later-added controls
            // first, so the first group ends up at the top.
            for (var index = groups.Count() - 1; index >= 0; index--)
            {
                // An item whose code equals the group key is the group's header, not one of its
                // entries. In the example, group "01" lists only "0101" and "0102".
                items = groups[index].Where(item => item.CodeValue != groups[index].Key).ToList();
                navigatorGroup = new NavigatorGroup(this);
                navigatorGroup.CodeValue = groups[index].Key;

                // A header exists only when some entry was filtered out. Its caption and image
                // label the group, and Tag keeps the header item. If several items match the key,
                // First takes the first one, and all of them are left out of Items. Group "02" in
                // the example has no header, so its caption is not set here.
                if (items.Count != groups[index].Count())
                {
                    headerItem = groups[index].First(item => item.CodeValue == groups[index].Key);
                    navigatorGroup.Tag = headerItem;
                    navigatorGroup.Caption = headerItem.Caption;
                    navigatorGroup.Image = headerItem.Image;
                }

                navigatorGroup.Items = items;
                navigatorGroup.Dock = DockStyle.Top;
                // Only the first group starts active.
                navigatorGroup.IsActived = (index == 0);

                navigatorGroup.GroupClick += new MouseEventHandler(navigatorGroup_GroupClick);
                navigatorGroup.ItemClick += new EventHandler<NavigatorItemEventArgs>(navigatorGroup_ItemClick);
                navigatorGroup.ActivedItemChanged += new EventHandler<NavigatorItemEventArgs>(navigatorGroup_ActivedItemChanged);
                this.Controls.Add(navigatorGroup);
            }

            // The active group takes whatever height the inactive groups leave. For example, a
            // control 400 high with two inactive groups of 30 gives an active height of 340.
            if ((this._navigatorMode == NavigatorModeEnum.Excluded) && (this.ActivedGroup != null))
            {
                this._activeGroupHeight = this.Height - this.Groups.FindAll(item => item.IsActived == false).Sum(item => item.Height);
                this.ActivedGroup.Height = this._activeGroupHeight;
            }

            // Layout is held until all groups are added, then docking is applied in one pass.
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// 导航项点击
        /// </summary>
        private void navigatorGroup_ItemClick(object sender, NavigatorItemEventArgs e)
        {
            if (this.ItemClick != null)
            {
                this.ItemClick(this, e);
            }
        }
        /// <summary>
        /// 激活条目发生改变
        /// </summary>
        private void navigatorGroup_ActivedItemChanged(object sender, NavigatorItemEventArgs e)
        {
            NavigatorGroup senderGroup = sender as NavigatorGroup;
            foreach (var group in this.Groups)
            {
                // Clearing every other group leaves the sender as the only group with a selected
                // item.
                if (!senderGroup.Equals(group))
                {
                    group.ClearSelection();
                }
            }
            if (this.ActivedItemChanged != null)
            {
                this.ActivedItemChanged(this, e);
            }
        }
        /// <summary>
        /// 组头点击
        /// </summary>
        private void navigatorGroup_GroupClick(object sender, MouseEventArgs e)
        {
            NavigatorGroup group = sender as NavigatorGroup;
            NavigatorGroup oldGroup = this.ActivedGroup;
            group.IsActived = true;
            // Content scrolling is turned off while the heights change and is restored after the
            // last step.
            group.AllowContentScroll = false;
            oldGroup.IsActived = false;
            oldGroup.AllowContentScroll = false;

            // 10个阶段
            int step = 10;
            // 目标组的最终高度
            int height = this._activeGroupHeight - group.MinimumSize.Height;
            int diff;
            for (int i = 1; i <= step; i++)
            {
                this.SuspendLayout();
                // Sine easing makes early steps large and later ones small. For example, with
                // active height 300 and minimum 30, height is 270. Step 5 gives sin 45° × 270 =
                // 190, so the new group is 220 and the old one 110. Step 10 gives 300 and 30.
                diff = (int)(height * Math.Sin((double)i / step * 90 * Math.PI / 180));
                group.Height = group.MinimumSize.Height + diff;
                oldGroup.Height = this._activeGroupHeight - diff;
                // DoEvents lets each intermediate size repaint before the next step is set.
                Application.DoEvents();     // 刷新界面
                this.ResumeLayout(true);
            }

            group.AllowContentScroll = true;
            oldGroup.AllowContentScroll = true;
        }

        private void NavigatorControl_Resize(object sender, EventArgs e)
        {
            if (this.ActivedGroup != null)
            {
                // Unlike BindData, this recomputes in every navigator mode, so the active group
                // refills the space after each resize.
                this._activeGroupHeight = this.Height - this.Groups.FindAll(item => item.IsActived == false).Sum(item => item.Height);
                this.ActivedGroup.Height = this._activeGroupHeight;
            }
        }


        #region 系统自动生成代码
        /// <summary>
        /// 设计器必须的变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 释放任何正在使用的资源。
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
        #region 自动生成代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // NavigatorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NavigatorControl";
            this.Resize += new System.EventHandler(this.NavigatorControl_Resize);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

    }

    /// <summary>
    /// 导航项点击事件参数
    /// </summary>
    public class NavigatorItemEventArgs : EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="item"></param>
        internal NavigatorItemEventArgs(NavigatorItem item)
        {
            // The constructor is internal, so only this assembly creates these arguments.
            this.Item = item;
        }
        /// <summary>
        /// 导航项
        /// </summary>
        public NavigatorItem Item
        {
            get;
            set;
        }
    }
}
