namespace Torradex.Winform.Contorls.Chart
{
    public enum FlowItemState
    {
        /// <summary>
        /// 默认，流程可以流转
        /// </summary>
        Default,
        /// <summary>
        /// 处理禁用状态，流程不能流转
        /// </summary>
        Disabled,
        /// <summary>
        /// 流程处理无效
        /// </summary>
        Invalid,

        /// <summary>
        /// Step is not shown in the flow.
        /// </summary>
        Hidden
    }
}
