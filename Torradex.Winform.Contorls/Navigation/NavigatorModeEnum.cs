namespace Torradex.Winform.Contorls.Navigation
{
    /// <summary>
    /// 导航器模式。
    /// </summary>
    public enum NavigatorModeEnum
    {
        /// <summary>
        /// 标准模式。
        /// </summary>
        Normal,
        /// <summary>
        /// 排除模式。
        /// </summary>
        Excluded,
    }
}
