namespace Torradex.Winform.Contorls.Util
{
    /// <summary>
    /// 方向位置。
    /// </summary>
    public enum DirectionLocation
    {
        /// <summary>
        /// 无。
        /// </summary>
        None,
        /// <summary>
        /// 上。
        /// </summary>
        Top,
        /// <summary>
        /// 右。
        /// </summary>
        Right,
        /// <summary>
        /// 底。
        /// </summary>
        Bottom,
        /// <summary>
        /// 左。
        /// </summary>
        Left
    }
}
