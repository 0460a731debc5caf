using System;

namespace Torradex.Winform.Contorls.Chart
{
    /// <summary>
    /// 流程项事件参数
    /// </summary>
    public class FlowItemEventArgs : EventArgs
    {
        /// <summary>
        /// 获取或设置流程项
        /// </summary>
        public FlowItem Item { get; set; }
    }
}
