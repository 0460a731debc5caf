namespace Torradex.Winform.Contorls.Guide
{
    /// <summary>
    /// 阴影模式。
    /// </summary>
    public enum MaskMode
    {
        /// <summary>
        /// 无。
        /// </summary>
        None,

        /// <summary>
        /// Screen and Form follow None in declaration order, so they are 1 and 2.
        /// </summary>
        Screen,

        Form
    }
}
