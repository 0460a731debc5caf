namespace Torradex.Winform.Contorls.Layout
{
    /// <summary>
    /// 弹窗面。
    /// </summary>
    public enum MetroViewPopupSide
    {
        /// <summary>
        /// 不显示。
        /// </summary>
        None = 0,
        /// <summary>
        /// 右。
        /// </summary>
        Right = 1,
        /// <summary>
        /// 左。
        /// </summary>
        Left = 2,
        /// <summary>
        /// 底。
        /// </summary>
        Bottom = 4,
        /// <summary>
        /// 上。
        /// </summary>
        Top = 8
    }
}
