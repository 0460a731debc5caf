using System;
using System.Drawing;
using Torradex.Winform.Contorls.Util;

namespace Torradex.Winform.Contorls.Layout
{
    /// <summary>
    /// MetroView 自绘项事件参数：在项大小的位图上绘制，Handled 跳过默认绘制，Preferential 把位图放在默认绘制之下
    /// </summary>
    public class MetroViewDrawItemEventArgs : EventArgs
    {
        public MetroViewDrawItemEventArgs(MetroViewItem item, Graphics graphics, Rectangle bounds, ControlAppearance appearance)
        {
            Item = item;
            Graphics = graphics;
            Bounds = bounds;
            Appearance = appearance;
        }

        /// <summary>
        /// 获取项
        /// </summary>
        public MetroViewItem Item { get; private set; }

        /// <summary>
        /// 获取绘图对象
        /// </summary>
        public Graphics Graphics { get; private set; }

        /// <summary>
        /// 获取绘制区域
        /// </summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>
        /// 获取本项的外观，可修改
        /// </summary>
        public ControlAppearance Appearance { get; private set; }

        /// <summary>
        /// 获取或设置是否先于默认绘制
        /// </summary>
        public bool Preferential { get; set; }

        /// <summary>
        /// 获取或设置是否已处理（跳过默认绘制）
        /// </summary>
        public bool Handled { get; set; }
    }
}
