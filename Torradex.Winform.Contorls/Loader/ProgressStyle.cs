namespace Torradex.Winform.Contorls.Loader
{
    /// <summary>
    /// 进度样式。
    /// </summary>
    public enum ProgressStyle
    {
        /// <summary>
        /// 默认进度条。
        /// </summary>
        Default,
        /// <summary>
        /// 连接进度条，常用于连接远程服务的进度显示情况。
        /// </summary>
        Connection
    }
}
