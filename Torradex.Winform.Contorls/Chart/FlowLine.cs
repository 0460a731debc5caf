using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.Serialization;
using Torradex.Winform.Contorls.Util;

namespace Torradex.Winform.Contorls.Chart
{
    /// <summary>
    /// 连接线
    /// </summary>
    [Serializable]
    [DataContract]
    public class FlowLine : FlowElement
    {
        private ReadOnlyCollection<Point> _points = null;

        /// <summary>
        /// 获取或设置起点项标识
        /// </summary>
        [DataMember]
        public string FromItemId { get; set; }

        /// <summary>
        /// 获取或设置终点项标识
        /// </summary>
        [DataMember]
        public string ToItemId { get; set; }

        /// <summary>
        /// 获取或设置起点方向
        /// </summary>
        [DataMember]
        public DirectionLocation FromDirection { get; set; }

        /// <summary>
        /// 获取或设置终点方向
        /// </summary>
        [DataMember]
        public DirectionLocation ToDirection { get; set; }

        /// <summary>
        /// 获取或设置折线模式
        /// </summary>
        [DataMember]
        public LineBrokenMode LineStyle { get; set; }

        /// <summary>
        /// 获取或设置起点沿边的偏移
        /// </summary>
        [DataMember]
        public int FromOffset { get; set; }

        /// <summary>
        /// 获取或设置终点沿边的偏移
        /// </summary>
        [DataMember]
        public int ToOffset { get; set; }

        /// <summary>
        /// 获取或设置折点离开项的距离，为空时取默认值
        /// </summary>
        [DataMember]
        public int? BrokenOffset { get; set; }

        /// <summary>
        /// 获取或设置绕行时是否顺时针
        /// </summary>
        [DataMember]
        public bool IsClockwise { get; set; }

        /// <summary>
        /// 获取或设置起点项
        /// </summary>
        public FlowItem FromItem { get; set; }

        /// <summary>
        /// 获取或设置终点项
        /// </summary>
        public FlowItem ToItem { get; set; }

        /// <summary>
        /// 获取最近一次绘制的折线点
        /// </summary>
        public ReadOnlyCollection<Point> Points
        {
            get
            {
                if (this._points == null) { this._points = new ReadOnlyCollection<Point>(new Point[0]); }
                return this._points;
            }
            internal set { this._points = value; }
        }
    }
}
