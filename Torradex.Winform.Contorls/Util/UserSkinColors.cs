namespace Torradex.Winform.Contorls.Util
{
    /// <summary>
    /// 工作皮肤色。
    /// </summary>
    /// <remarks>
    /// 用于验证皮肤中的工作区颜色配置是否完整。
    /// </remarks>
    public enum UserSkinColors
    {
        /// <summary>
        /// 控制背景色。
        /// </summary>
        Control,
        /// <summary>
        /// 控制前景色。
        /// </summary>
        ControlText,
        /// <summary>
        /// 临界色。
        /// </summary>
        Critical,
        /// <summary>
        /// 禁用控件背景色。
        /// </summary>
        DisabledControl,
        /// <summary>
        /// 禁用前景色。
        /// </summary>
        DisabledText,
        /// <summary>
        /// 失去焦点时选中文本的颜色。
        /// </summary>
        HideSelection,
        /// <summary>
        /// 高亮色。
        /// </summary>
        Highlight,
        /// <summary>
        /// 高亮搜索色。
        /// </summary>
        HighlightSearch,
        /// <summary>
        /// 高亮搜索文本色。
        /// </summary>
        HighlightSearchText,
        /// <summary>
        /// 备用高亮颜色。
        /// </summary>
        HighlightAlternate,
        /// <summary>
        /// 高亮文本色。
        /// </summary>
        HighlightText,
        /// <summary>
        /// 信息背景色。
        /// </summary>
        Info,
        /// <summary>
        /// 信息文本色。
        /// </summary>
        InfoText,
        /// <summary>
        /// 信息色。
        /// </summary>
        Infomation,
        /// <summary>
        /// 菜单项背景色。
        /// </summary>
        Menu,
        /// <summary>
        /// 菜单项前景色。
        /// </summary>
        MenuText,
        /// <summary>
        /// 询问色。
        /// </summary>
        Querstion,
        /// <summary>
        /// 控件只读。
        /// </summary>
        ReadOnly,
        /// <summary>
        /// 警告色。
        /// </summary>
        Warning,
        /// <summary>
        /// 窗口颜色。
        /// </summary>
        Window,
        /// <summary>
        /// 窗口文本色。
        /// </summary>
        WindowText
    }
}
