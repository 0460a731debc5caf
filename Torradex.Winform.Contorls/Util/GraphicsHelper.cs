using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Text.RegularExpressions;

namespace Torradex.Winform.Contorls.Util
{
    /// <summary>
    /// 绘图帮助类：圆角框、折线箭头、灰度和半透明图片、简单的 HTML 文本
    /// </summary>
    public static class GraphicsHelper
    {
        private static int _defaultBrokenOffset = 10;
        private static Size _defaultItemSize = new Size(60, 60);
        private static int _defaultWidth = 2;
        private static Color _defaultPenColor = Color.FromArgb(0, 153, 255);

        /// <summary>
        /// 获取或设置折点离开项的默认距离
        /// </summary>
        public static int DefaultBrokenOffset { get { return _defaultBrokenOffset; } set { _defaultBrokenOffset = value; } }

        /// <summary>
        /// 获取或设置连线绕行时避开的项大小
        /// </summary>
        public static Size DefaultItemSize { get { return _defaultItemSize; } set { _defaultItemSize = value; } }

        /// <summary>
        /// 获取或设置默认线宽
        /// </summary>
        public static int DefaultWidth { get { return _defaultWidth; } set { _defaultWidth = value; } }

        /// <summary>
        /// 获取或设置默认线色
        /// </summary>
        public static Color DefaultPenColor { get { return _defaultPenColor; } set { _defaultPenColor = value; } }

        #region 颜色和字体
        /// <summary>
        /// 获取颜色的灰度色
        /// </summary>
        public static Color GetGrayColor(Color color)
        {
            int gray = (int)(color.R * 0.299 + color.G * 0.587 + color.B * 0.114);
            return Color.FromArgb(color.A, gray, gray, gray);
        }

        /// <summary>
        /// 获取已安装的字体，没有时取无衬线字体
        /// </summary>
        public static FontFamily GetFontFamily(string familyName)
        {
            return GetFontFamily(familyName, false);
        }

        /// <summary>
        /// 获取已安装的字体，没有时取衬线（serif 为真）或无衬线字体
        /// </summary>
        public static FontFamily GetFontFamily(string familyName, bool serif)
        {
            using (InstalledFontCollection fonts = new InstalledFontCollection())
            {
                FontFamily family = fonts.Families.FirstOrDefault(f => string.Equals(f.Name, familyName, StringComparison.OrdinalIgnoreCase));
                if (family != null)
                {
                    return family;
                }
            }
            return serif ? FontFamily.GenericSerif : FontFamily.GenericSansSerif;
        }
        #endregion

        #region 圆角矩形
        /// <summary>
        /// 绘制圆角矩形
        /// </summary>
        public static void DrawRoundedRectangle(Graphics g, Brush brush, Pen pen, Rectangle rect, int radius)
        {
            DrawRoundedRectangle(g, brush, pen, rect, radius, DirectionLocation.None);
        }

        /// <summary>
        /// 绘制圆角矩形，side 不为 None 时只圆该边的两个角
        /// </summary>
        public static void DrawRoundedRectangle(Graphics g, Brush brush, Pen pen, Rectangle rect, int radius, DirectionLocation side)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            bool all = side == DirectionLocation.None;
            int d = Math.Min(radius * 2, Math.Min(rect.Width, rect.Height));
            // 左上、右上、右下、左下四个角是否为圆角
            bool tl = all || side == DirectionLocation.Top || side == DirectionLocation.Left;
            bool tr = all || side == DirectionLocation.Top || side == DirectionLocation.Right;
            bool br = all || side == DirectionLocation.Bottom || side == DirectionLocation.Right;
            bool bl = all || side == DirectionLocation.Bottom || side == DirectionLocation.Left;
            using (GraphicsPath path = new GraphicsPath())
            {
                if (d <= 0)
                {
                    path.AddRectangle(rect);
                }
                else
                {
                    AddCorner(path, tl, rect.X, rect.Y, d, 180);
                    AddCorner(path, tr, rect.Right - d, rect.Y, d, 270);
                    AddCorner(path, br, rect.Right - d, rect.Bottom - d, d, 0);
                    AddCorner(path, bl, rect.X, rect.Bottom - d, d, 90);
                    path.CloseFigure();
                }
                if (brush != null) { g.FillPath(brush, path); }
                if (pen != null) { g.DrawPath(pen, path); }
            }
        }

        private static void AddCorner(GraphicsPath path, bool rounded, int x, int y, int d, float startAngle)
        {
            if (rounded)
            {
                path.AddArc(x, y, d, d, startAngle, 90);
                return;
            }
            // 直角：取圆弧外接正方形上对应的角点
            int cx = startAngle == 180 || startAngle == 90 ? x : x + d;
            int cy = startAngle == 180 || startAngle == 270 ? y : y + d;
            path.AddLine(cx, cy, cx, cy);
        }
        #endregion

        #region 图片
        /// <summary>
        /// 绘制灰度图片
        /// </summary>
        public static void DrawGrayImage(Graphics g, Image image, int x, int y)
        {
            ColorMatrix matrix = new ColorMatrix(new float[][]
            {
                new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
                new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
                new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 1 }
            });
            DrawImage(g, image, new Rectangle(x, y, image.Width, image.Height), matrix);
        }

        /// <summary>
        /// 按亮度绘制图片，brightness 为 -255 到 255 的增量
        /// </summary>
        public static void DrawImage(Graphics g, Image image, int x, int y, int brightness)
        {
            float b = brightness / 255f;
            ColorMatrix matrix = new ColorMatrix(new float[][]
            {
                new float[] { 1, 0, 0, 0, 0 },
                new float[] { 0, 1, 0, 0, 0 },
                new float[] { 0, 0, 1, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { b, b, b, 0, 1 }
            });
            DrawImage(g, image, new Rectangle(x, y, image.Width, image.Height), matrix);
        }

        /// <summary>
        /// 按透明度（0 到 1）绘制图片
        /// </summary>
        public static void DrawImage(Graphics g, Image image, Rectangle rect, float opacity)
        {
            ColorMatrix matrix = new ColorMatrix();
            matrix.Matrix33 = opacity;
            DrawImage(g, image, rect, matrix);
        }

        private static void DrawImage(Graphics g, Image image, Rectangle rect, ColorMatrix matrix)
        {
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix);
                g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
        }
        #endregion

        #region HTML 文本
        /// <summary>
        /// 绘制含简单标签（b、i、u、br）的文本
        /// </summary>
        public static void DrawHtmlString(Graphics g, string html, Font font, Brush brush, Rectangle rect, StringFormat format)
        {
            if (string.IsNullOrEmpty(html))
            {
                return;
            }
            bool wrap = (format.FormatFlags & StringFormatFlags.NoWrap) == 0;
            float lineHeight = font.GetHeight(g);
            float x = rect.X, y = rect.Y;
            FontStyle style = font.Style;
            GraphicsState state = g.Save();
            g.SetClip(rect, CombineMode.Intersect);
            using (StringFormat measure = new StringFormat(StringFormat.GenericTypographic))
            {
                measure.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                foreach (Match m in Regex.Matches(html, @"<(/?)(b|i|u|br)\s*/?>|[^<\s]+\s*|\s+|<", RegexOptions.IgnoreCase))
                {
                    if (m.Groups[2].Success)
                    {
                        string tag = m.Groups[2].Value.ToLower();
                        bool close = m.Groups[1].Value == "/";
                        if (tag == "br") { x = rect.X; y += lineHeight; continue; }
                        FontStyle tagStyle = tag == "b" ? FontStyle.Bold : tag == "i" ? FontStyle.Italic : FontStyle.Underline;
                        style = close ? style & ~tagStyle : style | tagStyle;
                        continue;
                    }
                    string word = m.Value;
                    using (Font f = new Font(font, style))
                    {
                        float width = g.MeasureString(word, f, PointF.Empty, measure).Width;
                        if (wrap && x > rect.X && x + width > rect.Right)
                        {
                            x = rect.X;
                            y += lineHeight;
                        }
                        if (y >= rect.Bottom)
                        {
                            break;
                        }
                        g.DrawString(word, f, brush, new PointF(x, y), measure);
                        x += width;
                    }
                }
            }
            g.Restore(state);
        }
        #endregion

        #region 箭头
        /// <summary>
        /// 以默认颜色和折点距离绘制折线箭头，返回折线点
        /// </summary>
        public static Point[] DrawArrow(Graphics g, LineBrokenMode lineStyle, Point from, Point to, string text,
            DirectionLocation fromDirection, DirectionLocation toDirection, int fromOffset, int toOffset, bool isClockwise)
        {
            return DrawArrow(g, DefaultPenColor, lineStyle, from, to, text, fromDirection, toDirection, fromOffset, toOffset, DefaultBrokenOffset, isClockwise);
        }

        /// <summary>
        /// 以默认颜色绘制折线箭头，返回折线点
        /// </summary>
        public static Point[] DrawArrow(Graphics g, LineBrokenMode lineStyle, Point from, Point to, string text,
            DirectionLocation fromDirection, DirectionLocation toDirection, int fromOffset, int toOffset, int brokenOffset, bool isClockwise)
        {
            return DrawArrow(g, DefaultPenColor, lineStyle, from, to, text, fromDirection, toDirection, fromOffset, toOffset, brokenOffset, isClockwise);
        }

        /// <summary>
        /// 以默认折点距离绘制折线箭头，返回折线点
        /// </summary>
        public static Point[] DrawArrow(Graphics g, Color color, LineBrokenMode lineStyle, Point from, Point to, string text,
            DirectionLocation fromDirection, DirectionLocation toDirection, int fromOffset, int toOffset, bool isClockwise)
        {
            return DrawArrow(g, color, lineStyle, from, to, text, fromDirection, toDirection, fromOffset, toOffset, DefaultBrokenOffset, isClockwise);
        }

        /// <summary>
        /// 绘制从 from 所在边出发、进入 to 所在边的直角折线箭头，在线上写文本，返回折线点。
        /// 偏移沿边移动端点；brokenOffset 为端点到第一个折点的距离；
        /// Avoid 模式下需要回头的线绕过项（DefaultItemSize），isClockwise 决定从哪一侧绕。
        /// </summary>
        public static Point[] DrawArrow(Graphics g, Color color, LineBrokenMode lineStyle, Point from, Point to, string text,
            DirectionLocation fromDirection, DirectionLocation toDirection, int fromOffset, int toOffset, int brokenOffset, bool isClockwise)
        {
            Point start = Shift(from, fromDirection, fromOffset);
            Point end = Shift(to, toDirection, toOffset);
            Point p1 = Step(start, fromDirection, brokenOffset);
            Point q1 = Step(end, toDirection, brokenOffset);

            List<Point> points = new List<Point> { start, p1 };
            bool fromHorizontal = IsHorizontal(fromDirection);
            bool toHorizontal = IsHorizontal(toDirection);
            bool backward = IsBackward(p1, q1, fromDirection);
            if (lineStyle == LineBrokenMode.Avoid && backward)
            {
                // 绕行：在两项之外走中间一段
                if (fromHorizontal)
                {
                    int detour = isClockwise
                        ? Math.Max(start.Y, end.Y) + DefaultItemSize.Height / 2 + brokenOffset
                        : Math.Min(start.Y, end.Y) - DefaultItemSize.Height / 2 - brokenOffset;
                    points.Add(new Point(p1.X, detour));
                    points.Add(new Point(q1.X, detour));
                }
                else
                {
                    int detour = isClockwise
                        ? Math.Min(start.X, end.X) - DefaultItemSize.Width / 2 - brokenOffset
                        : Math.Max(start.X, end.X) + DefaultItemSize.Width / 2 + brokenOffset;
                    points.Add(new Point(detour, p1.Y));
                    points.Add(new Point(detour, q1.Y));
                }
            }
            else if (fromHorizontal == toHorizontal)
            {
                // 同向：在中间折两次
                if (fromHorizontal)
                {
                    int midX = (p1.X + q1.X) / 2;
                    points.Add(new Point(midX, p1.Y));
                    points.Add(new Point(midX, q1.Y));
                }
                else
                {
                    int midY = (p1.Y + q1.Y) / 2;
                    points.Add(new Point(p1.X, midY));
                    points.Add(new Point(q1.X, midY));
                }
            }
            else
            {
                // 一横一竖：折一次
                points.Add(fromHorizontal ? new Point(q1.X, p1.Y) : new Point(p1.X, q1.Y));
            }
            points.Add(q1);
            points.Add(end);
            Point[] result = Simplify(points);

            using (Pen pen = new Pen(color, DefaultWidth))
            {
                pen.LineJoin = LineJoin.Round;
                if (result.Length > 1)
                {
                    g.DrawLines(pen, result);
                }
            }
            DrawArrowHead(g, color, result.Length > 1 ? result[result.Length - 2] : start, end);
            if (!string.IsNullOrEmpty(text) && result.Length > 1)
            {
                DrawLineText(g, color, result, text);
            }
            return result;
        }

        private static bool IsHorizontal(DirectionLocation direction)
        {
            return direction == DirectionLocation.Left || direction == DirectionLocation.Right;
        }

        /// <summary>
        /// 方向的单位向量；None 按上处理
        /// </summary>
        private static Point Unit(DirectionLocation direction)
        {
            switch (direction)
            {
                case DirectionLocation.Right: return new Point(1, 0);
                case DirectionLocation.Bottom: return new Point(0, 1);
                case DirectionLocation.Left: return new Point(-1, 0);
                default: return new Point(0, -1);
            }
        }

        private static Point Step(Point point, DirectionLocation direction, int length)
        {
            Point u = Unit(direction);
            return new Point(point.X + u.X * length, point.Y + u.Y * length);
        }

        /// <summary>
        /// 沿边（与方向垂直）移动端点
        /// </summary>
        private static Point Shift(Point point, DirectionLocation direction, int offset)
        {
            return IsHorizontal(direction) ? new Point(point.X, point.Y + offset) : new Point(point.X + offset, point.Y);
        }

        /// <summary>
        /// 终点是否在出发方向的反方向上
        /// </summary>
        private static bool IsBackward(Point p1, Point q1, DirectionLocation fromDirection)
        {
            Point u = Unit(fromDirection);
            return (q1.X - p1.X) * u.X + (q1.Y - p1.Y) * u.Y < 0;
        }

        /// <summary>
        /// 去掉重复点和共线的中间点
        /// </summary>
        private static Point[] Simplify(List<Point> points)
        {
            List<Point> result = new List<Point>();
            foreach (Point p in points)
            {
                if (result.Count > 0 && result[result.Count - 1] == p) { continue; }
                if (result.Count > 1)
                {
                    Point a = result[result.Count - 2], b = result[result.Count - 1];
                    if ((a.X == b.X && b.X == p.X) || (a.Y == b.Y && b.Y == p.Y))
                    {
                        result[result.Count - 1] = p;
                        continue;
                    }
                }
                result.Add(p);
            }
            return result.ToArray();
        }

        private static void DrawArrowHead(Graphics g, Color color, Point from, Point to)
        {
            double angle = Math.Atan2(to.Y - from.Y, to.X - from.X);
            float length = 4 + DefaultWidth * 2;
            float half = 2 + DefaultWidth;
            PointF back = new PointF((float)(to.X - length * Math.Cos(angle)), (float)(to.Y - length * Math.Sin(angle)));
            PointF[] head =
            {
                to,
                new PointF((float)(back.X + half * Math.Sin(angle)), (float)(back.Y - half * Math.Cos(angle))),
                new PointF((float)(back.X - half * Math.Sin(angle)), (float)(back.Y + half * Math.Cos(angle)))
            };
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.FillPolygon(brush, head);
            }
        }

        /// <summary>
        /// 在最长的一段中点写文本
        /// </summary>
        private static void DrawLineText(Graphics g, Color color, Point[] points, string text)
        {
            int index = 0, longest = -1;
            for (int i = 0; i < points.Length - 1; i++)
            {
                int length = Math.Abs(points[i + 1].X - points[i].X) + Math.Abs(points[i + 1].Y - points[i].Y);
                if (length > longest) { longest = length; index = i; }
            }
            PointF middle = new PointF((points[index].X + points[index + 1].X) / 2f, (points[index].Y + points[index + 1].Y) / 2f);
            using (Font font = new Font(GetFontFamily("微软雅黑"), 12, GraphicsUnit.Pixel))
            using (SolidBrush brush = new SolidBrush(color))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far })
            {
                g.DrawString(text, font, brush, middle, format);
            }
        }
        #endregion
    }
}
