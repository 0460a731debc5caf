using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DevExpress.Skins;

namespace Torradex.Winform.Contorls.Util
{
    /// <summary>
    /// 九宫格绘图：图片四角按原样绘制，四边和中间拉伸到目标区域
    /// </summary>
    public static class ImageDrawRect
    {
        /// <summary>
        /// 绘制皮肤图片的第 index 帧
        /// </summary>
        public static void DrawRect(Graphics g, SkinImage skinImage, Rectangle rect, int index)
        {
            if (skinImage == null || skinImage.Image == null)
            {
                return;
            }
            DrawRect(g, skinImage.Image, rect, skinImage.SizingMargins, index, skinImage.ImageCount);
        }

        /// <summary>
        /// 以左、上、右、下边距（margins 的 X、Y、Width、Height）绘制图片
        /// </summary>
        public static void DrawRect(Graphics g, Image image, Rectangle rect, Rectangle margins)
        {
            DrawRect(g, image, rect, new SkinPaddingEdges(margins.X, margins.Y, margins.Width, margins.Height), 0, 1);
        }

        /// <summary>
        /// 绘制纵向排列的 count 帧图片中的第 index 帧
        /// </summary>
        public static void DrawRect(Graphics g, Image image, Rectangle rect, SkinPaddingEdges margins, int index, int count)
        {
            if (image == null || rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            // A count below one is treated as a single frame, and an index outside the frames
            // falls back to frame 0.
            if (count < 1) { count = 1; }
            if (index < 0 || index >= count) { index = 0; }
            // Frames are stacked vertically and integer division drops any leftover rows: height
            // 100 with count 3 gives 33-pixel frames, and the last row is never drawn.
            int frameHeight = image.Height / count;
            Rectangle src = new Rectangle(0, frameHeight * index, image.Width, frameHeight);
            // Each far margin is clamped to what the near one leaves, so the source edges stay in
            // order: width 10, left 8 and right 6 give r = 2.
            int l = Math.Min(margins.Left, src.Width), r = Math.Min(margins.Right, src.Width - l);
            int t = Math.Min(margins.Top, src.Height), b = Math.Min(margins.Bottom, src.Height - t);
            // 目标太小时边距按比例缩小
            int dl = Math.Min(l, rect.Width / 2), dr = Math.Min(r, rect.Width - dl);
            // The near margin gets at most half the target and the far margin the rest: height 10
            // with both margins 8 gives dt = 5 and db = 5.
            int dt = Math.Min(t, rect.Height / 2), db = Math.Min(b, rect.Height - dt);

            int[] sx = { src.X, src.X + l, src.Right - r, src.Right };
            int[] sy = { src.Y, src.Y + t, src.Bottom - b, src.Bottom };
            int[] dx = { rect.X, rect.X + dl, rect.Right - dr, rect.Right };
            int[] dy = { rect.Y, rect.Y + dt, rect.Bottom - db, rect.Bottom };

            InterpolationMode mode = g.InterpolationMode;
            // Stretched cells repeat source pixels instead of blending neighbours across cell
            // borders.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            using (ImageAttributes attributes = new ImageAttributes())
            {
                // 平铺边缘像素，避免拉伸时边缘出现半透明的渐变
                attributes.SetWrapMode(WrapMode.TileFlipXY);
                for (int row = 0; row < 3; row++)
                {
                    for (int col = 0; col < 3; col++)
                    {
                        Rectangle d = Rectangle.FromLTRB(dx[col], dy[row], dx[col + 1], dy[row + 1]);
                        Rectangle s = Rectangle.FromLTRB(sx[col], sy[row], sx[col + 1], sy[row + 1]);
                        // A zero margin or a fully clamped margin leaves an empty cell, which is
                        // skipped rather than drawn.
                        if (d.Width <= 0 || d.Height <= 0 || s.Width <= 0 || s.Height <= 0)
                        {
                            continue;
                        }
                        g.DrawImage(image, d, s.X, s.Y, s.Width, s.Height, GraphicsUnit.Pixel, attributes);
                    }
                }
            }
            // The caller's interpolation mode is put back after drawing.
            g.InterpolationMode = mode;
        }
    }
}
