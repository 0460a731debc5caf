namespace Torradex.Winform.Contorls.Chart
{
    /// <summary>
    /// 流程项目类型。
    /// </summary>
    public enum FlowItemType
    {
        /// <summary>
        /// 默认值。
        /// </summary>
        Default,
        /// <summary>
        /// 可自定义的。
        /// </summary>
        Configurable,
        /// <summary>
        /// 流程信息。
        /// </summary>
        Info
    }
}
