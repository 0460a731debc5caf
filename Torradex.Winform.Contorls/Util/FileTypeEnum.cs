using System.ComponentModel;

namespace Torradex.Winform.Contorls.Util
{
    /// <summary>
    /// 文件类型枚举。
    /// </summary>
    public enum FileTypeEnum
    {
        /// <summary>
        /// 文件。
        /// </summary>
        [Description("文件")]
        Unknown,
        /// <summary>
        /// 文档。
        /// </summary>
        [Description("文档")]
        Document,
        /// <summary>
        /// 图像文件。
        /// </summary>
        [Description("图像")]
        Image,
        /// <summary>
        /// 音频文件。
        /// </summary>
        [Description("音频文件")]
        Audio,
        /// <summary>
        /// 视频文件。
        /// </summary>
        [Description("视频")]
        Video,
        /// <summary>
        /// 网页文件。
        /// </summary>
        [Description("网页")]
        Webpage,
        /// <summary>
        /// 压缩文件。
        /// </summary>
        [Description("压缩文件")]
        Compression,
        /// <summary>
        /// 可执行程序。
        /// </summary>
        [Description("应用程序")]
        Executable
    }
}
