using System.Windows.Forms;

namespace Torradex.Winform.Contorls.Chart
{
    /// <summary>
    /// 流程项鼠标事件参数
    /// </summary>
    public class FlowItemMouseEventArgs : MouseEventArgs
    {
        public FlowItemMouseEventArgs(MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
        }

        /// <summary>
        /// 获取或设置流程项
        /// </summary>
        public FlowItem Item { get; set; }
    }
}
