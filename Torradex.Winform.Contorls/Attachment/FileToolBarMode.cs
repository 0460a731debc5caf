namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// 表示附件控件的按钮栏样式
    /// </summary>
    public enum FileToolBarMode
    {
        /// <summary>
        /// 不显示按钮栏
        /// </summary>
        None,
        /// <summary>
        /// 在列表的上方显示，且不换行
        /// </summary>
        SingleLine,
        /// <summary>
        /// 在列表的上方显示，自动换行
        /// </summary>
        MultiLine
    }
}
