namespace Torradex.Winform.Contorls.Guide
{
    /// <summary>
    /// 箭头样式。
    /// </summary>
    public enum ArrowStyle
    {
        /// <summary>
        /// 无。
        /// </summary>
        None,
        /// <summary>
        /// 线型。
        /// </summary>
        Default,
        /// <summary>
        /// 扭转样式的。
        /// </summary>
        Warped
    }
}
