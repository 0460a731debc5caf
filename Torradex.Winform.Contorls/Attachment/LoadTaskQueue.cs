/*
 * Keeps one process-wide, first-in-first-out list of file-load tasks, each holding a key, absolute
 * path, size, extra data and a completion callback. Enqueue appends at the tail, while Dequeue and
 * Peek read from the head and return null on an empty list instead of throwing. Every caller
 * shares the same static list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torradex.Winform.Contorls.Attachment
{
    public class LoadTaskQueue
    {
        /// <summary>
        /// Lives for the whole process and is shared by every caller; index 0 is the head of the
        /// queue.
        /// </summary>
        static List<LoadTaskItem> _loadQueue = new List<LoadTaskItem>();

        public static int Count
        {
            get
            {
                return _loadQueue.Count;
            }
        }

        /// <summary>
        /// Hands out the live list rather than a copy, so edits made through it change the queue
        /// directly.
        /// </summary>
        public static List<LoadTaskItem> Items
        {
            get
            {
                return _loadQueue;
            }
        }

        /// <summary>
        /// 取出一个任务并移除
        /// </summary>
        public static LoadTaskItem Dequeue()
        {
            // The count check makes an empty queue return null, because First would throw on an
            // empty list.
            if (_loadQueue.Count > 0)
            {
                var result = _loadQueue.First();
                // RemoveAt(0) shifts every remaining item down one slot, so each dequeue costs
                // time proportional to the queue length.
                _loadQueue.RemoveAt(0);
                return result;
            }
            else
                return null;
        }

        /// <summary>
        /// 取出一个任务但不移除
        /// </summary>
        public static LoadTaskItem Peek()
        {
            if (_loadQueue.Count > 0)
            {
                return _loadQueue.First();
            }
            else
                return null;
        }

        /// <summary>
        /// 添加一个任务
        /// </summary>
        public static void Enqueue(LoadTaskItem item)
        {
            // There is no null or duplicate check, so the same item can be queued twice.
            _loadQueue.Add(item);
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        public static bool Contains(LoadTaskItem item)
        {
            // LoadTaskItem declares no Equals override, so this matches by reference: a different
            // instance with the same key and path is not found.
            return _loadQueue.Contains(item);
        }

        /// <summary>
        /// 检查是否存在符合指定条件的元素
        /// </summary>
        public static bool Exists(Predicate<LoadTaskItem> match)
        {
            return _loadQueue.Exists(match);
        }

        /// <summary>
        /// 移除一个任务
        /// </summary>
        public static bool Remove(LoadTaskItem item)
        {
            // Removes only the first reference-equal occurrence and returns false when the item is
            // absent.
            return _loadQueue.Remove(item);
        }

        /// <summary>
        /// 移除符合指定条件的
        /// </summary>
        public static int RemoveAll(Predicate<LoadTaskItem> match)
        {
            // Returns how many were removed; for example, if 3 of 5 items match, 2 stay queued.
            return _loadQueue.RemoveAll(match);
        }

        /// <summary>
        /// 移除全部
        /// </summary>
        public static void Clear()
        {
            _loadQueue.Clear();
        }
    }

    /// <summary>
    /// Instances can only be created inside this assembly, because every constructor is internal.
    /// </summary>
    public class LoadTaskItem
    {
        /// <summary>
        /// 文件标识
        /// </summary>
        string _fileKey;
        /// <summary>
        /// 文件名称(绝对路径)
        /// </summary>
        string _fileName;
        /// <summary>
        /// 文件大小
        /// </summary>
        long _fileSize = long.MinValue;
        /// <summary>
        /// 附加数据
        /// </summary>
        object _tag;
        /// <summary>
        /// 完成后回调方法
        /// </summary>
        Action<object> _callback;

        internal LoadTaskItem(string fileName)
        {
            FileName = fileName;
        }

        internal LoadTaskItem(string fileKey, string fileName, object tag)
            : this(fileName)
        {
            FileKey = fileKey;
            Tag = tag;
        }

        /// <summary>
        /// Without this overload, FileSize stays long.MinValue.
        /// </summary>
        internal LoadTaskItem(string fileKey, string fileName, object tag, long fileSize)
            : this(fileKey, fileName, tag)
        {
            this._fileSize = fileSize;
        }

        public string FileKey
        {
            get { return _fileKey; }
            set { _fileKey = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public long FileSize
        {
            get
            {
                return this._fileSize;
            }
            set
            {
                this._fileSize = value;
            }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// No constructor sets this, so it stays null until a caller assigns it.
        /// </summary>
        public Action<object> Callback
        {
            get { return _callback; }
            set { _callback = value; }
        }
    }
}
