namespace Torradex.Winform.Contorls.Guide
{
    /// <summary>
    /// 箭头位置。
    /// </summary>
    public enum ArrowLocation
    {
        /// <summary>
        /// 默认。
        /// </summary>
        Default,
        /// <summary>
        /// 下左。
        /// </summary>
        BottomLeft,
        /// <summary>
        /// 下中。
        /// </summary>
        BottomCenter,
        /// <summary>
        /// 下右。
        /// </summary>
        BottomRight,
        /// <summary>
        /// 上左。
        /// </summary>
        TopLeft,
        /// <summary>
        /// 上中。
        /// </summary>
        TopCenter,
        /// <summary>
        /// 上右。
        /// </summary>
        TopRight,
        /// <summary>
        /// 左上。
        /// </summary>
        LeftTop,
        /// <summary>
        /// 左中。
        /// </summary>
        LeftCenter,
        /// <summary>
        /// 左下。
        /// </summary>
        LeftBottom,
        /// <summary>
        /// 右上。
        /// </summary>
        RightTop,
        /// <summary>
        /// 右中。
        /// </summary>
        RightCenter,
        /// <summary>
        /// 右下。
        /// </summary>
        RightBottom
    }
}
