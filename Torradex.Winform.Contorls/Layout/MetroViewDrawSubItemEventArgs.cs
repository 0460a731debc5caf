using System;
using System.Drawing;
using Torradex.Winform.Contorls.Util;

namespace Torradex.Winform.Contorls.Layout
{
    /// <summary>
    /// MetroView 自绘子项事件参数：在子项行大小的位图上绘制，Handled 跳过默认绘制，Preferential 把位图放在默认绘制之下
    /// </summary>
    public class MetroViewDrawSubItemEventArgs : EventArgs
    {
        public MetroViewDrawSubItemEventArgs(MetroViewSubItem subItem, Graphics graphics, Rectangle bounds, ControlAppearance appearance)
        {
            SubItem = subItem;
            Graphics = graphics;
            Bounds = bounds;
            Appearance = appearance;
        }

        /// <summary>
        /// 获取子项
        /// </summary>
        public MetroViewSubItem SubItem { get; private set; }

        /// <summary>
        /// 获取绘图对象
        /// </summary>
        public Graphics Graphics { get; private set; }

        /// <summary>
        /// 获取绘制区域
        /// </summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>
        /// 获取本子项的外观，可修改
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
