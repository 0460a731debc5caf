namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// 表示附件的加载操作
    /// </summary>
    public enum FileLoadType
    {
        /// <summary>
        /// 没有任何操作
        /// </summary>
        None,
        /// <summary>
        /// 上传
        /// </summary>
        Upload,
        /// <summary>
        /// 下载
        /// </summary>
        Download
    }
}
