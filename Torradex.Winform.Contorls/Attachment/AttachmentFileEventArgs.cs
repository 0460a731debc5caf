using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Loader;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary>
    /// 为上传、下载文件事件提供参数：上传时 Stream 为要读取的本地文件，处理程序把结果放入 Current；
    /// 下载时处理程序把服务端文件流放入 Stream，并可给出 FileSize
    /// </summary>
    public class AttachmentFileLoadEventArgs : DockPanelControlLoadDataEventArgs
    {
        private readonly LoadTaskItem _taskItem;

        internal AttachmentFileLoadEventArgs(LoadTaskItem taskItem, string sourceId, params object[] arguments)
            : base(sourceId, arguments)
        {
            _taskItem = taskItem;
            DataSource = null;
            // The task's size is the default, so a host that sets no size still gives the download a length.
            FileSize = taskItem.FileSize;
        }

        /// <summary>
        /// 文件标识
        /// </summary>
        public string FileKey
        {
            get { return _taskItem.FileKey; }
        }

        /// <summary>
        /// 本地文件名
        /// </summary>
        public string FileName
        {
            get { return _taskItem.FileName; }
        }

        /// <summary>
        /// 文件对应的数据项
        /// </summary>
        public object Tag
        {
            get { return _taskItem.Tag; }
        }

        /// <summary>
        /// 文件大小
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 文件流
        /// </summary>
        public Stream Stream { get; set; }

        /// <summary>
        /// 上传后的数据项
        /// </summary>
        public object Current { get; set; }
    }

    /// <summary>
    /// 为移动、复制、删除、恢复文件事件提供参数
    /// </summary>
    public class AttachmentFileMoveEventArgs : DockPanelControlLoadDataEventArgs
    {
        internal AttachmentFileMoveEventArgs(IList items, string sourceId, params object[] arguments)
            : base(sourceId, arguments)
        {
            ItemCollection = items;
            DataSource = null;
        }

        /// <summary>
        /// 是否取消操作
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// 操作的列表项（ListViewItem）
        /// </summary>
        public IList ItemCollection { get; private set; }

        /// <summary>
        /// 操作的文件名
        /// </summary>
        public IEnumerable<string> FileNames
        {
            get
            {
                foreach (ListViewItem item in ItemCollection)
                {
                    yield return (item.ListView as FileListView).GetFileName(item);
                }
            }
        }

        /// <summary>
        /// 复制到的目录
        /// </summary>
        public string NewDirectory { get; set; }
    }

    /// <summary>
    /// 为编辑文件事件提供参数
    /// </summary>
    public class AttachmentFileEditEventArgs : DockPanelControlLoadDataEventArgs
    {
        internal AttachmentFileEditEventArgs(object current, string sourceId, params object[] arguments)
            : base(sourceId, arguments)
        {
            Current = current;
            DataSource = null;
        }

        /// <summary>
        /// 编辑后的数据项
        /// </summary>
        public object Current { get; set; }
    }

    /// <summary>
    /// 为装载更新日志事件提供参数：处理程序把该文件的版本列表放入 DataSource
    /// </summary>
    public class AttachmentFileUpdateLogEventArgs : DockPanelControlLoadDataEventArgs
    {
        internal AttachmentFileUpdateLogEventArgs(ListViewItem item, string sourceId, params object[] arguments)
            : base(sourceId, arguments)
        {
            Item = item;
            DataSource = null;
        }

        /// <summary>
        /// 查看的列表项
        /// </summary>
        public ListViewItem Item { get; private set; }

        /// <summary>
        /// 查看的数据项
        /// </summary>
        public object Current
        {
            get { return Item.Tag; }
        }
    }
}
