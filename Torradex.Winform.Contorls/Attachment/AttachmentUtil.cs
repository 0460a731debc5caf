/*
 * Decides whether an attachment name is an image by deferring to FileHelper's file-type detection,
 * but first excludes the internal recycle placeholder keys so they never count as images.
 */
using Torradex.Winform.Contorls.Util;

namespace Torradex.Winform.Contorls.Attachment
{
    internal static class AttachmentUtil
    {
        public static bool IsImageFile(string fileName)
        {
            if (fileName == RecycleEmptyImageKey || fileName == RecycleImageKey) { return false; }
            return FileHelper.GetFileType(fileName) == FileTypeEnum.Image;
        }

        internal const string BlankImageKey = "<blank>";
        internal const string RecycleImageKey = "<recycle>";
        internal const string RecycleEmptyImageKey = "<recycleEmpty>";
    }
}
