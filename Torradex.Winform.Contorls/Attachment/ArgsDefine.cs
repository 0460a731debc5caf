/*
 * Two event-argument classes carry data for FileListView events. The first wraps a ListViewItem
 * and looks up its file name through the owning FileListView. The second wraps a
 * PropertyDescriptor with a writable Visible flag that handlers can change.
 */
using System;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// 为 FileListView 的项操作事件提供参数
    /// </summary>
    [System.ComponentModel.Description("为 FileListView 的项操作事件提供参数")]
    public class FileListViewItemEventArgs : System.EventArgs
    {
        private System.Windows.Forms.ListViewItem _item;

        /// <summary>
        /// 为 FileListView 的项操作事件提供参数
        /// </summary>
        /// <param name="item">ListViewItem 对象</param>
        public FileListViewItemEventArgs(System.Windows.Forms.ListViewItem item)
        {
            this._item = item;
        }
        /// <summary>
        /// ListView 中的项
        /// </summary>
        public System.Windows.Forms.ListViewItem Item
        {
            get
            {
                return _item;
            }
        }
        /// <summary>
        /// 与 ListViewItem 相关联的文件名
        /// </summary>
        public string FileName
        {
            get
            {
                // The file name is not stored here; it is fetched on every read by casting the
                // item's ListView to FileListView. If the item is detached or belongs to another
                // ListView type, the cast yields null and the call throws NullReferenceException.
                return (_item.ListView as FileListView).GetFileName(_item);
            }
        }
    }

    /// <summary>
    /// 为 FileListView 的 CustomPropertyDescriptor 事件提供参数
    /// </summary>
    [System.ComponentModel.Description("为 FileListView 的 CustomPropertyDescriptor 事件提供参数")]
    public class CustomPropertyDescriptorEventArgs : System.EventArgs
    {
        private System.ComponentModel.PropertyDescriptor _property;

        /// <summary>
        /// Defaults to true, so the property stays visible unless a handler sets it to false.
        /// </summary>
        private bool _visible = true;

        /// <summary>
        /// Internal, so only code in this assembly can create these arguments.
        /// </summary>
        internal CustomPropertyDescriptorEventArgs(System.ComponentModel.PropertyDescriptor property)
        {
            this._property = property;
        }

        /// <summary>
        /// PropertyDescriptor 对象
        /// </summary>
        public System.ComponentModel.PropertyDescriptor Property
        {
            get
            {
                return _property;
            }
        }

        /// <summary>
        /// 指示属性是否可见
        /// </summary>
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // Only stores the value, with no notification.
                _visible = value;
            }
        }

    }
}
