namespace Torradex.Winform.Contorls.Loader
{
    /// <summary>
    /// 等待模式。
    /// </summary>
    public enum LoaderWaitMode
    {
        /// <summary>
        /// 不指定。
        /// </summary>
        None,
        /// <summary>
        /// 正常。
        /// </summary>
        Normal,
        /// <summary>
        /// 下载。
        /// </summary>
        Download,
        /// <summary>
        /// 上传。
        /// </summary>
        Upload
    }
}
