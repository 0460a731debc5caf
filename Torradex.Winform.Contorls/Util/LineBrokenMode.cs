namespace Torradex.Winform.Contorls.Util
{
    /// <summary>
    /// 连接线折线模式。
    /// </summary>
    public enum LineBrokenMode
    {
        /// <summary>
        /// 直接。
        /// </summary>
        Direct,
        /// <summary>
        /// 避免冲突。
        /// </summary>
        Avoid
    }
}
