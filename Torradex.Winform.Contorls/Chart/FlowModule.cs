using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Torradex.Winform.Contorls.Util;

namespace Torradex.Winform.Contorls.Chart
{
    /// <summary>
    /// 模块
    /// </summary>
    [Serializable]
    [DataContract]
    public class FlowModule : FlowElement
    {
        private List<FlowItem> _items = null;
        private List<FlowGroup> _groups = null;

        public FlowModule() { this.Enabled = true; }

        /// <summary>
        /// 获取项集合
        /// </summary>
        [DataMember]
        public List<FlowItem> Items
        {
            get
            {
                if (this._items == null) { this._items = new List<FlowItem>(); }
                return this._items;
            }
            private set { this._items = value; }
        }

        /// <summary>
        /// 获取阶段集合
        /// </summary>
        [DataMember]
        public List<FlowGroup> Groups
        {
            get
            {
                if (this._groups == null) { this._groups = new List<FlowGroup>(); }
                return this._groups;
            }
            private set { this._groups = value; }
        }

        /// <summary>
        /// 获取或设置网格范围，为空时按项计算
        /// </summary>
        [DataMember]
        public Rectangle GridBounds { get; set; }

        /// <summary>
        /// 获取或设置标题位置
        /// </summary>
        [DataMember]
        public DirectionLocation HeadDirection { get; set; }

        /// <summary>
        /// 获取或设置是否启用
        /// </summary>
        [DataMember]
        public bool Enabled { get; set; }
    }
}
