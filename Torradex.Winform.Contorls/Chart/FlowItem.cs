using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Torradex.Winform.Contorls.Chart
{
    /// <summary>
    /// 流程项
    /// </summary>
    [Serializable]
    [DataContract]
    public class FlowItem : FlowElement
    {
        private string _groupId = null;

        public FlowItem() { this.ImageIndex = -1; }

        /// <summary>
        /// 获取或设置网格位置（列，行）
        /// </summary>
        [DataMember]
        public Point GridLocation { get; set; }

        /// <summary>
        /// 获取或设置图片索引
        /// </summary>
        [DataMember]
        public int ImageIndex { get; set; }

        /// <summary>
        /// 获取或设置提示文本
        /// </summary>
        [DataMember]
        public string ToolTipText { get; set; }

        /// <summary>
        /// 获取或设置状态
        /// </summary>
        [DataMember]
        public FlowItemState State { get; set; }

        /// <summary>
        /// 获取或设置项类型
        /// </summary>
        [DataMember]
        public FlowItemType ItemType { get; set; }

        /// <summary>
        /// 获取或设置角标数字，0 不显示
        /// </summary>
        [DataMember]
        public int SumNumber { get; set; }

        /// <summary>
        /// 获取或设置所属阶段的标识；有阶段时取阶段的标识，保存后再加载可恢复所属阶段
        /// </summary>
        [DataMember]
        public string GroupId
        {
            get { return this.Group != null ? this.Group.Id : this._groupId; }
            set { this._groupId = value; }
        }

        /// <summary>
        /// 获取项在视图中的位置（由视图绘制时设置）
        /// </summary>
        public Rectangle Bounds { get; internal set; }

        /// <summary>
        /// 获取所属阶段
        /// </summary>
        public FlowGroup Group { get; internal set; }

        /// <summary>
        /// 获取所属模块
        /// </summary>
        public FlowModule Module { get; internal set; }

        /// <summary>
        /// 获取视图中的列表项
        /// </summary>
        public ListViewItem ViewItem { get; internal set; }
    }
}
