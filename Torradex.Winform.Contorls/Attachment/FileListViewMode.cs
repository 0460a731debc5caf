using System.Collections.Generic;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// Display layouts for the attachment file list.
    /// </summary>
    public enum FileListViewMode
    {
        /// <summary>
        /// 以报表形式显示
        /// </summary>
        Details,
        /// <summary>
        /// 以列表显示
        /// </summary>
        List,
        /// <summary>
        /// 大图标
        /// </summary>
        Icon,
        /// <summary>
        /// 左侧图标
        /// </summary>
        Tile,
        /// <summary>
        /// 缩略图
        /// </summary>
        Thumbnail
    }
}
