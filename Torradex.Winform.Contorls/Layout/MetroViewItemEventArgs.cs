using System;

namespace Torradex.Winform.Contorls.Layout
{
    /// <summary>
    /// MetroView 项事件参数
    /// </summary>
    public class MetroViewItemEventArgs : EventArgs
    {
        MetroViewItem _item;

        public MetroViewItemEventArgs(MetroViewItem item)
        {
            _item = item;
        }

        /// <summary>
        /// 获取项
        /// </summary>
        public MetroViewItem Item
        {
            get { return _item; }
        }
    }
}
