namespace Torradex.Winform.Contorls.Loader
{
    /// <summary>
    /// 加载器位置。
    /// </summary>
    public enum LoaderLocation
    {
        /// <summary>
        /// 默认值。
        /// </summary>
        Default,
        /// <summary>
        /// 左。
        /// </summary>
        Left,
        /// <summary>
        /// 左内部。
        /// </summary>
        LeftInside,
        /// <summary>
        /// 右。
        /// </summary>
        Right,
        /// <summary>
        /// 右内部。
        /// </summary>
        RightInside,
        /// <summary>
        /// 上。
        /// </summary>
        Top,
        /// <summary>
        /// 上内部。
        /// </summary>
        TopInside,
        /// <summary>
        /// 下。
        /// </summary>
        Bottom,
        /// <summary>
        /// 下内部。
        /// </summary>
        BottomInside,
        /// <summary>
        /// 中心。
        /// </summary>
        Center
    }
}
