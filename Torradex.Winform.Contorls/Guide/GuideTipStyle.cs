namespace Torradex.Winform.Contorls.Guide
{
    /// <summary>
    /// Drawing style of a guide tip; Default is the zero value of the enum.
    /// </summary>
    public enum GuideTipStyle
    {
        /// <summary>
        /// 默认。
        /// </summary>
        Default,
        /// <summary>
        /// 皮肤。
        /// </summary>
        Skined,
        /// <summary>
        /// 手工绘制。
        /// </summary>
        HandPainted
    }
}
