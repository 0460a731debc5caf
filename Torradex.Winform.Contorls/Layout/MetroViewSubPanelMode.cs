namespace Torradex.Winform.Contorls.Layout
{
    /// <summary>
    /// 子面板模式。
    /// </summary>
    public enum MetroViewSubPanelMode
    {
        /// <summary>
        /// 不显示。
        /// </summary>
        None,
        /// <summary>
        /// 显示在内部。
        /// </summary>
        Inner,
        /// <summary>
        /// 弹窗显示。
        /// </summary>
        Popup
    }
}
