namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// How an image is scaled when it does not fit its display area.
    /// </summary>
    public enum ImageFitSizeMode
    {
        /// <summary>
        /// 显示源图像
        /// </summary>
        None,

        /// <summary>
        /// 当图片尺寸不适应时，调整图片尺寸以适应
        /// </summary>
        All,

        /// <summary>
        /// 当图片过宽时，调整宽度以适应
        /// </summary>
        Width,

        /// <summary>
        /// 当图片过高时，调整高度以适应
        /// </summary>
        Height
    }
}
