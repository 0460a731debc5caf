using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Util;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// 文件图标：按扩展名生成的小图标（16）和大图标（32），两个列表的索引始终一致。
    /// 文件常常尚未下载，所以图标按文件类型绘制，而不是从文件读取
    /// </summary>
    internal static class SystemIcons
    {
        private static readonly ImageList _smallImageList = CreateList(16);
        private static readonly ImageList _largeImageList = CreateList(32);

        internal static ImageList SmallImageList
        {
            get { return _smallImageList; }
        }

        internal static ImageList LargeImageList
        {
            get { return _largeImageList; }
        }

        /// <summary>
        /// 获取文件图标的索引，首次遇到的扩展名在两个列表中同时加入图标
        /// </summary>
        internal static int GetImageIndex(string fileName)
        {
            string extension = Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant();
            string key = "ext" + extension;
            if (!_smallImageList.Images.ContainsKey(key))
            {
                FileTypeEnum type = FileHelper.GetFileType(fileName ?? string.Empty);
                _smallImageList.Images.Add(key, DrawIcon(16, type, extension));
                _largeImageList.Images.Add(key, DrawIcon(32, type, extension));
            }
            return _smallImageList.Images.IndexOfKey(key);
        }

        private static ImageList CreateList(int size)
        {
            ImageList list = new ImageList();
            list.ColorDepth = ColorDepth.Depth32Bit;
            list.ImageSize = new Size(size, size);
            return list;
        }

        /// <summary>
        /// 一页纸形状，颜色表示文件类型，大图标上写出扩展名
        /// </summary>
        private static Bitmap DrawIcon(int size, FileTypeEnum type, string extension)
        {
            Color[] colors = { Color.Gray, Color.RoyalBlue, Color.SeaGreen, Color.DarkOrange, Color.Purple, Color.Teal, Color.SaddleBrown, Color.Firebrick };
            Bitmap bitmap = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush band = new SolidBrush(colors[(int)type % colors.Length]))
            {
                Rectangle page = new Rectangle(size / 8, 0, size * 3 / 4 - 1, size - 1);
                g.FillRectangle(Brushes.White, page);
                g.DrawRectangle(Pens.DimGray, page);
                g.FillRectangle(band, page.Left + 1, size / 2, page.Width - 1, size / 3);
                if (size >= 32 && extension.Length > 1)
                {
                    using (Font font = new Font(FontFamily.GenericSansSerif, 6f))
                    {
                        TextRenderer.DrawText(g, extension.Substring(1).ToUpperInvariant(), font,
                            new Rectangle(page.Left, size / 2, page.Width, size / 3), Color.White,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                    }
                }
            }
            return bitmap;
        }
    }
}
