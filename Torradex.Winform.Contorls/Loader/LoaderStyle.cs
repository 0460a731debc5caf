namespace Torradex.Winform.Contorls.Loader
{
    /// <summary>
    /// 加载器样式。
    /// </summary>
    public enum LoaderStyle
    {
        /// <summary>
        /// 默认
        /// </summary>
        Defualt,
        /// <summary>
        /// 进度。
        /// </summary>
        Progress
    }
}
