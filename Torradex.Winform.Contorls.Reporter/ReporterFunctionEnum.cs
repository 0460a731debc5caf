namespace Torradex.Winform.Contorls.Reporter
{
    /// <summary>
    /// 报表描述器功能。
    /// </summary>
    public enum ReporterFunctionEnum
    {
        /// <summary>
        /// 无。
        /// </summary>
        None = 0x00,
        /// <summary>
        /// 显示菜单栏。
        /// </summary>
        ShowMenu = 0x01,
        /// <summary>
        /// 允许创建新报表。
        /// </summary>
        AllowNew = 0x02,
        /// <summary>
        /// 允许打开报表。
        /// </summary>
        AllowOpen = 0x04,
        /// <summary>
        /// 允许保存报表。
        /// </summary>
        AllowSave = 0x08,
        /// <summary>
        /// 允许另存报表。
        /// </summary>
        AllowSaveAs = 0x10
    }
}
