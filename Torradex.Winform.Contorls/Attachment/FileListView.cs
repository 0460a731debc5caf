/*
 * Shows the rows of a bound data source as file items in a ListView. One property gives the file
 * path, which becomes the item's name and icon, and the other browsable properties become detail
 * columns. Setting DataSource binds the rows through a BindingSource, reads their property
 * descriptors into a shared collection, builds columns and appends one item per row. Later lookups
 * of path, size or key all go through that collection, so a non-null DataSource must be set before
 * items are appended, found or edited. Items whose Tag is a string are special entries: they are
 * never valid files, but they are the only drop targets for drags. Renaming and removing items
 * also move or delete the files on disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Util;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Torradex.Winform.Contorls.Attachment
{
    /// <summary> 
    /// ListView用于显示文件列表
    /// </summary> 
    public class FileListView : ListView
    {
        #region 变量定义
        /// <summary>
        /// Wraps the data source. Its CurrencyManager supplies the property descriptors, its
        /// enumerator supplies the rows, and RemoveItem takes rows out through it.
        /// </summary>
        private BindingSource bindingSourceFiles;
        private IContainer components;
        private object _dataSource;
        /// <summary>
        /// Image list used as LargeImageList only in thumbnail view. GetThumbImageIndex keys its
        /// images by file name without directory, or by the shared recycle and blank keys, and
        /// fills it on demand.
        /// </summary>
        private ImageList imageListThumbnail;
        /// <summary>
        /// Property descriptors of the bound rows, read in BindListView. It is null until
        /// DataSource is first set to a non-null value, and every member that reads a field through
        /// it needs binding done first.
        /// </summary>
        private PropertyDescriptorCollection _propertyCollection;
        /// <summary>
        /// String-tagged item last highlighted under the cursor during a drag. DragDrop raises
        /// DragDropItem for it and then forgets it.
        /// </summary>
        private ListViewItem _dragOverItem;
        private string _fileKeyField = "Id";
        private string _fileNameField = "FileName";
        /// <summary>
        /// An empty size field name turns off size formatting, drops the size column in tile view
        /// and leaves the size line out of tooltips.
        /// </summary>
        private string _fileSizeField = string.Empty;
        private string _fileSortField = string.Empty;
        /// <summary>
        /// Mode as callers see it. Thumbnail maps to the base LargeIcon view, so this field, not
        /// base.View, tells thumbnail mode from icon mode.
        /// </summary>
        private FileListViewMode _view = FileListViewMode.Icon;
        /// <summary>
        /// When false, AppendItem reuses an item with the same path instead of adding a new one.
        /// When true, FindItemByFileName and thumbnail view throw NotSupportedException.
        /// </summary>
        private bool _allowSameNameItem = false;
        #endregion

        /// <summary>
        /// 获取或设置数据源
        /// </summary>
        [DefaultValue(null), Description("获取或设置数据源")]
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                // Setting null only stores the value; the items and columns already shown stay
                // until another non-null source is bound.
                if (value != null)
                {
                    BindListView();
                }
            }
        }

        /// <summary>
        /// 获取或设置文件项标识字段
        /// </summary>
        [Description("获取或设置文件项标识字段"), DefaultValue("Id")]
        public string FileKeyField
        {
            get { return _fileKeyField; }
            set { _fileKeyField = value; }
        }

        /// <summary>
        /// 获取或设置文件名字段
        /// </summary>
        [Description("获取或设置文件名字段"), DefaultValue("FileName")]
        public string FileNameField
        {
            get { return _fileNameField; }
            set { _fileNameField = value; }
        }

        /// <summary>
        /// 获取或设置文件大小字段
        /// </summary>
        [Description("获取或设置文件大小字段"), DefaultValue("")]
        public string FileSizeField
        {
            get { return _fileSizeField; }
            set { _fileSizeField = value; }
        }

        /// <summary>
        /// 获取或设置文件排序字段
        /// </summary>
        [Description("获取或设置文件排序字段"), DefaultValue("")]
        public string FileSortField
        {
            get { return _fileSortField; }
            set { _fileSortField = value; }
        }

        /// <summary>
        /// 组件视图模式
        /// </summary>
        [DefaultValue(FileListViewMode.Icon)]
        public new FileListViewMode View
        {
            get { return _view; }
            set
            {
                // Tile view shows only the name and size columns, so columns are rebuilt whenever
                // Tile is entered or left. Switching among the other modes keeps them.
                bool tileChanged = false;
                if (_view == FileListViewMode.Tile || value == FileListViewMode.Tile)
                {
                    tileChanged = true;
                }
                _view = value;
                // Thumbnail uses LargeIcon with the thumbnail image list swapped in by
                // OnViewChanged. Any value outside the named modes falls back to Details.
                switch (value)
                {
                    case FileListViewMode.Icon:
                        base.View = System.Windows.Forms.View.LargeIcon;
                        break;
                    case FileListViewMode.List:
                        base.View = System.Windows.Forms.View.List;
                        break;
                    case FileListViewMode.Tile:
                        base.View = System.Windows.Forms.View.Tile;
                        break;
                    case FileListViewMode.Thumbnail:
                        base.View = System.Windows.Forms.View.LargeIcon;
                        break;
                    default:
                        base.View = System.Windows.Forms.View.Details;
                        break;
                }
                // Reassigns every item's image index for the new mode and its image list.
                OnViewChanged(value);

                // Before DataSource is bound there are no properties to make columns from.
                if (tileChanged && _propertyCollection != null)
                {
                    CreateColumns();
                }
            }
        }

        /// <summary>
        /// 获取是否包含有效文件
        /// </summary>
        [Description("获取是否包含有效文件"), DefaultValue(false)]
        public bool HasValidFile
        {
            get
            {
                // Valid means a bound row whose path has a directory part; string-tagged entries
                // and blank rows do not count.
                if (this.Items.Count == 0)
                    return false;

                foreach (ListViewItem item in Items)
                {
                    if (IsValidFile(item))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 获取或设置是否允许重名项
        /// </summary>
        [Description("获取或设置是否允许重名项"), DefaultValue(false)]
        public bool AllowSameNameItem
        {
            get { return _allowSameNameItem; }
            set { _allowSameNameItem = value; }
        }

        public FileListView()
        {
            // Activates double buffering 
            SetStyle(ControlStyles.AllPaintingInWmPaint |
               ControlStyles.OptimizedDoubleBuffer | ControlStyles.DoubleBuffer, true);
            UpdateStyles();

            // InitializeComponent creates the thumbnail list and the binding source, so it must
            // run before any member that touches them.
            InitializeComponent();

            //设置拖放功能
            if (OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.Themes))
            {
                // Drag handlers are attached only when the OS reports visual themes. Without
                // themes the control neither accepts drops nor starts item drags.
                AllowDrop = true;
                ItemDrag += FileListView_ItemDrag;
                DragEnter += FileListView_DragEnter;
                DragDrop += FileListView_DragDrop;
                DragOver += FileListView_DragOver;
            }

            // Both image lists start on the shared system icon lists; OnViewChanged swaps
            // LargeImageList to the thumbnail list and back.
            SmallImageList = SystemIcons.SmallImageList;
            LargeImageList = SystemIcons.LargeImageList;
        }

        /// <summary>
        /// 重写WndProc方法，拦截WM_PAINT(15)消息以触发Paint事件
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // 0x000F is WM_PAINT. The control paints itself natively and never raises the base
            // Paint event, so this method raises the shadowing Paint event with a Graphics taken
            // from the window handle. The event runs after base.WndProc, so the handler draws over
            // the native paint.
            base.WndProc(ref m);
            if (m.Msg == 0x000F)
            {
                // A fresh Graphics is taken for each paint message and disposed in finally, even
                // if a handler throws.
                Graphics g = Graphics.FromHwnd(this.Handle);
                try
                {
                    // The args cover the whole display area, not just the invalidated region.
                    Rectangle rect = this.DisplayRectangle;
                    PaintEventArgs e = new PaintEventArgs(g, rect);
                    if (Paint != null)
                    {
                        Paint(this, e);
                    }
                }
                finally
                {
                    g.Dispose();
                }
            }
        }

        #region 拖放功能
        void FileListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Starts a move drag carrying the dragged ListViewItem; only a drop on a string-tagged
            // item leads to DragDropItem.
            DoDragDrop(e.Item, DragDropEffects.Move);
        }

        private void FileListView_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts whatever effect the source allows on entry; DragOver then narrows it for
            // each cursor position.
            e.Effect = e.AllowedEffect;
        }

        private void FileListView_DragOver(object sender, DragEventArgs e)
        {
            // 获取鼠标指定位置的坐标，并计算该坐标的位置
            Point point = PointToClient(new Point(e.X, e.Y));
            // NearestIndex gives the item closest to the point, or -1 when there is none. The
            // bounds test below then requires the cursor to be inside that item.
            int index = InsertionMark.NearestIndex(point);
            if (index > -1)
            {
                Rectangle itemBounds = GetItemRect(index);
                // The 3-pixel inset means the cursor must be at least 4 pixels inside the item's
                // edges. For bounds Left=10 and Right=60, X must lie between 14 and 56.
                if (point.X > itemBounds.Left + 3 && point.X < itemBounds.Right - 3 && point.Y > itemBounds.Top + 3 &&
                    point.Y < itemBounds.Bottom - 3)
                {
                    // Only string-tagged entries accept a drop; bound file items never become
                    // targets.
                    if (Items[index].Tag is string)
                    {
                        e.Effect = e.AllowedEffect;
                        // Remembered for DragDrop. The highlight stays until the cursor moves off
                        // every target or a drop happens.
                        _dragOverItem = Items[index];
                        _dragOverItem.BackColor = SystemColors.Highlight;
                        _dragOverItem.ForeColor = Color.White;
                        return;
                    }
                }
            }

            // Off any target, the drop is refused and every item is reset to a white background
            // with the default text color, which also clears an earlier highlight.
            e.Effect = DragDropEffects.None;
            foreach (ListViewItem tempItem in Items)
            {
                tempItem.BackColor = Color.White;
                tempItem.ForeColor = SystemColors.ControlText;
            }
        }

        private void FileListView_DragDrop(object sender, DragEventArgs e)
        {
            // A drop goes on only if DragOver has recorded a target. The item is unhighlighted and
            // forgotten after the handler runs.
            if (_dragOverItem == null)
                return;

            if (DragDropItem != null)
            {
                DragDropItem(this, new FileListViewItemEventArgs(_dragOverItem));
            }
            _dragOverItem.BackColor = Color.White;
            _dragOverItem.ForeColor = SystemColors.ControlText;
            _dragOverItem = null;
        }
        #endregion

        #region 对外接口
        /// <summary>
        /// 追加一个文件项
        /// </summary>
        /// <param name="dataItem">文件项对象</param>
        /// <returns>对应文件项的ListViewItem对象</returns>
        public ListViewItem AppendItem(object dataItem)
        {
            // Fails before reading any row if the path property is missing; _propertyCollection
            // must already be set by binding.
            if (string.IsNullOrEmpty(_fileNameField) || _propertyCollection[_fileNameField] == null)
            {
                throw new InvalidDataException("数据源不包含“" + _fileNameField + "”字段");
            }
            bool isNewItem = false;
            // The path value is cast to string, so the bound property must be string-typed or
            // null.
            string fileName = (string)_propertyCollection[_fileNameField].GetValue(dataItem);
            // With unique names, a row whose path matches an existing item updates that item in
            // place. Appending the same path twice yields one item carrying the second row's
            // values.
            ListViewItem item = _allowSameNameItem ? null : FindItemByFileName(fileName);
            if (item == null)
            {
                isNewItem = true;
                item = new ListViewItem();
            }

            object value;
            // Every property is visited, but only those with a column of the same name get a cell.
            // Cells are named "subItem_" plus the property name so UpdateItem and EditItem can
            // find them.
            foreach (PropertyDescriptor tempProperty in _propertyCollection)
            {
                value = tempProperty.GetValue(dataItem);
                if (tempProperty.Name == _fileNameField)
                {
                    // Tag holds the bound row, and all later field reads go through it.
                    item.Tag = dataItem;
                    // The item shows only the file-name part; the directory stays in the row.
                    item.Text = Path.GetFileName(fileName);
                    item.ImageIndex = GetImageIndex(fileName);

                    // In thumbnail view, a file whose thumbnail could not be drawn (index below
                    // zero) lets ThumbImageLoad supply an image.
                    if (View == FileListViewMode.Thumbnail)
                    {
                        if (ThumbImageLoad != null && item.ImageIndex < 0)
                        {
                            FileListViewItemEventArgs args = new FileListViewItemEventArgs(item);
                            ThumbImageLoad(this, args);
                        }
                    }

                    // Runs after Tag is set because it reads the path and size from the row.
                    SetToolTipText(item);
                }
                else
                {
                    if (Columns.ContainsKey(tempProperty.Name))
                    {
                        string tempName = "subItem_" + tempProperty.Name;
                        ListViewItem.ListViewSubItem subItem;
                        // New items get their cells appended in property order, the same order
                        // CreateColumns adds columns, so each cell lands under its column.
                        if (isNewItem)
                        {
                            subItem = new ListViewItem.ListViewSubItem();
                            subItem.Name = tempName;
                        }
                        else
                        {
                            subItem = item.SubItems[tempName];
                            // An item made in another view, e.g. tile view, may lack this cell.
                            if (subItem == null)
                            {
                                subItem = item.SubItems.Add(string.Empty);
                                subItem.Name = tempName;
                            }
                        }

                        //文件大小
                        if (!string.IsNullOrEmpty(_fileSizeField) && tempProperty.Name == _fileSizeField)
                        {
                            if (!IsBlankFile(fileName) && value != null)
                            {
                                long size = 0;
                                long.TryParse(value.ToString(), out size);
                                subItem.Text = Util.FileHelper.FormatFileSize(size);
                            }
                        }
                        else
                        {
                            // A null value leaves the cell's text unchanged.
                            if (value != null)
                                subItem.Text = value.ToString();
                        }

                        if (isNewItem)
                            item.SubItems.Add(subItem);
                    }
                }
            }

            // New items go right after the last valid file. With items file, file, recycle entry,
            // the new item is inserted at index 2, ahead of the recycle entry; with no valid file
            // it goes to the end.
            if (isNewItem)
            {
                int index = -1;
                if (Items.Count > 0)
                {
                    for (int i = Items.Count - 1; i >= 0; i--)
                    {
                        if (IsValidFile(Items[i]))
                        {
                            index = i + 1;
                            break;
                        }
                    }
                }
                if (index < 0)
                {
                    Items.Add(item);
                }
                else
                {
                    Items.Insert(index, item);
                }
            }
            // Returns the reused item when one matched, even though it was not added again.
            return item;
        }

        /// <summary>
        /// 更新文件项数据
        /// </summary>
        /// <param name="dataItem">更改后的数据对象</param>
        /// <param name="item">需要更新的文件项</param>
        public void UpdateItem(object dataItem, ListViewItem item)
        {
            if (item == null)
                return;

            // Only in thumbnail view does the index point into the thumbnail list; elsewhere it is an
            // icon of the shared system list. Placeholder and recycle images are shared by other
            // items and stay. Removing an image shifts the indexes of every image after it, so the
            // items that show them are moved down with it.
            if (_view == FileListViewMode.Thumbnail && IsValidFile(item) && item.ImageIndex >= 0 && imageListThumbnail.Images.Count > item.ImageIndex)
            {
                //删除对应的缩略图
                int removedIndex = item.ImageIndex;
                imageListThumbnail.Images.RemoveAt(removedIndex);
                foreach (ListViewItem otherItem in Items)
                {
                    if (otherItem.ImageIndex > removedIndex)
                        otherItem.ImageIndex--;
                }
            }

            object value;
            foreach (PropertyDescriptor tempProperty in _propertyCollection)
            {
                value = tempProperty.GetValue(dataItem);
                // Copies each value into the item's current bound object before Tag is replaced by
                // dataItem, so the old object and the new one end up with the same values.
                tempProperty.SetValue(item.Tag, value);
                if (tempProperty.Name == _fileNameField)
                {
                    string fileName = (string)value;
                    item.Text = Path.GetFileName(fileName);
                    // In thumbnail view this looks up or draws the thumbnail for the new name, and
                    // a newly drawn one is appended at the end of the list.
                    item.ImageIndex = GetImageIndex(fileName);
                    item.Tag = dataItem;

                    SetToolTipText(item);
                }
                else
                {
                    if (Columns.ContainsKey(tempProperty.Name))
                    {
                        string key = "subItem_" + tempProperty.Name;
                        // Only cells that already exist are updated; unlike AppendItem, a missing
                        // cell is not added. A null value clears the text.
                        if (item.SubItems.ContainsKey(key))
                        {
                            if (value != null)
                            {
                                // Size is formatted here even for blank rows, and a value that
                                // does not parse shows as 0.
                                if (!string.IsNullOrEmpty(_fileSizeField) && tempProperty.Name == _fileSizeField)
                                {
                                    long size = 0;
                                    long.TryParse(value.ToString(), out size);
                                    item.SubItems[key].Text = Torradex.Winform.Contorls.Util.FileHelper.FormatFileSize(size);
                                }
                                else
                                {
                                    item.SubItems[key].Text = value.ToString();
                                }
                            }
                            else
                            {
                                item.SubItems[key].Text = string.Empty;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 修改文件项
        /// </summary>
        /// <param name="item"></param>
        /// <param name="dataItem"></param>
        public void EditItem(ListViewItem item, object dataItem)
        {
            // The bound object may already hold the new name (a rename writes it through
            // GetEditItemObject, the properties dialog into the same object), so the old path is
            // the one the item still shows.
            string oldFileName = Path.Combine(Path.GetDirectoryName(GetFileName(item)), item.Text);
            object value;
            foreach (PropertyDescriptor tempProperty in _propertyCollection)
            {
                value = tempProperty.GetValue(dataItem);
                tempProperty.SetValue(item.Tag, value);
                // Example: the row holds C:\docs\new.txt while the item still shows old.txt, so
                // C:\docs\old.txt is moved to C:\docs\new.txt.
                if (tempProperty.Name == _fileNameField)
                {
                    string newFileName = (string)value;
                    item.Text = Path.GetFileName(newFileName);
                    item.ImageIndex = GetImageIndex(newFileName);
                    item.Tag = dataItem;

                    SetToolTipText(item);

                    //更改文件名
                    if (File.Exists(oldFileName))
                    {
                        // The file on disk follows the rename only if it exists at the old path;
                        // File.Move throws if the new path already exists.
                        File.Move(oldFileName, newFileName);
                    }

                }
                else
                {
                    string key = "subItem_" + tempProperty.Name;
                    // Columns are keyed by the plain property name, as in CreateColumns; cells by
                    // the "subItem_" key.
                    if (this.Columns.ContainsKey(tempProperty.Name) && item.SubItems.ContainsKey(key))
                    {
                        // Size is converted with Convert.ToInt64, so a non-numeric size throws
                        // here. Other values go through Convert.ToString, which gives empty text
                        // for null.
                        item.SubItems[key].Text = tempProperty.Name == _fileSizeField && value != null
                            ? Util.FileHelper.FormatFileSize(Convert.ToInt64(value)) : Convert.ToString(value);
                    }
                }
            }
        }

        /// <summary>
        /// 删除指定的子项
        /// </summary>
        /// <param name="items"></param>
        public void RemoveItems(ListView.SelectedListViewItemCollection items)
        {
            foreach (ListViewItem item in items)
            {
                RemoveItem(item);
            }

            // DataSourceChanged is raised once after all removals, not once per item.
            if (DataSourceChanged != null)
                DataSourceChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 删除指定的文件项及其对应文件
        /// </summary>
        /// <param name="item"></param>
        private void RemoveItem(ListViewItem item)
        {
            // For a string-tagged item, the Tag string serves as the path and as the thumbnail
            // key.
            string fileName = GetFileName(item);

            //移除对应的缩略图
            imageListThumbnail.Images.RemoveByKey(fileName);

            //移除对象
            bindingSourceFiles.Remove(item.Tag);
            Items.Remove(item);

            //删除文件
            if (File.Exists(fileName))
            {
                // The file is deleted from disk, not just unlisted, so a removal cannot be undone
                // through this control.
                File.Delete(fileName);
            }
        }

        /// <summary>
        /// 移除指定项
        /// </summary>
        /// <param name="items"></param>
        public void RemoveItems(ListView.ListViewItemCollection items)
        {
            foreach (ListViewItem item in items)
            {
                RemoveItem(item);
            }

            if (DataSourceChanged != null)
                DataSourceChanged(this, EventArgs.Empty);
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 创建ListView显示列
        /// </summary>
        private void CreateColumns()
        {
            // Columns are rebuilt from scratch; existing items keep their cells.
            Columns.Clear();
            string caption;
            foreach (PropertyDescriptor tempProperty in _propertyCollection)
            {
                // Non-browsable properties get no column and so no cell in AppendItem.
                if (tempProperty.IsBrowsable)
                {
                    if (tempProperty.Name != _fileNameField)
                    {
                        caption = string.IsNullOrEmpty(tempProperty.DisplayName) ? tempProperty.Name : tempProperty.DisplayName;
                        bool visible = true;
                        // A handler can hide a column by setting Visible to false on the args;
                        // without a handler every browsable property is shown.
                        if (CustomPropertyDescriptor != null)
                        {
                            CustomPropertyDescriptorEventArgs args = new CustomPropertyDescriptorEventArgs(tempProperty);
                            CustomPropertyDescriptor(this, args);
                            visible = args.Visible;
                        }
                        if (visible)
                        {
                            //在平铺视图中，仅显示名称和大小
                            if (_view == FileListViewMode.Tile)
                            {
                                // In tile view only the size column is added besides the name, and
                                // the loop stops as soon as it is added.
                                if (tempProperty.Name == _fileSizeField && !string.IsNullOrEmpty(_fileSizeField))
                                {
                                    Columns.Add(tempProperty.Name, caption);
                                    break;
                                }
                            }
                            else
                            {
                                Columns.Add(tempProperty.Name, caption);
                            }
                        }
                    }
                    else
                    {
                        // Inserted at index 0 with a fixed caption; its key is the property name,
                        // as for the other columns.
                        Columns.Insert(0, tempProperty.Name, "文件名");
                    }
                }
            }
        }

        /// <summary>
        /// 绑定数据源
        /// </summary>
        private void BindListView()
        {
            // BeginUpdate and EndUpdate hold redraw while items are rebuilt, and Clear removes
            // both the old items and the old columns.
            BeginUpdate();
            Clear();

            // The form is looked up at bind time; if the control is not on a form yet, no close
            // cleanup is attached.
            Form parentForm = FindForm();
            if (parentForm != null)
            {
                parentForm.FormClosed += parentForm_FormClosed;
            }

            // Assigning the source makes the CurrencyManager expose the row properties read on the
            // next line.
            bindingSourceFiles.DataSource = this._dataSource;

            _propertyCollection = this.bindingSourceFiles.CurrencyManager.GetItemProperties();
            CreateColumns();

            // Rows are enumerated through the binding source, so a DataTable yields its
            // DataRowViews and a list yields its elements.
            System.Collections.IEnumerator enumerator = this.bindingSourceFiles.GetEnumerator();
            while (enumerator.MoveNext())
            {
                AppendItem(enumerator.Current);
            }

            if (DataSourceChanged != null)
                DataSourceChanged(this, EventArgs.Empty);

            EndUpdate();
        }

        void parentForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes and removes thumbnails from the end, so the remaining indexes stay valid
            // while the loop runs.
            for (int i = imageListThumbnail.Images.Count - 1; i >= 0; i--)
            {
                imageListThumbnail.Images[i].Dispose();
                imageListThumbnail.Images.RemoveAt(i);
            }
            Items.Clear();
            // Unbinds without clearing: a DataTable, view or array source can't be cleared, and a
            // list belongs to the host.
            bindingSourceFiles.DataSource = null;
            // Returns to icon mode's image list and sets the field directly, so neither
            // OnViewChanged nor the base.View change runs.
            LargeImageList = SystemIcons.LargeImageList;
            _view = FileListViewMode.Icon;

            (sender as Form).FormClosed -= parentForm_FormClosed;
        }

        /// <summary>
        /// 根据文件类型设置ToolTipText
        /// </summary>
        /// <param name="item"></param>
        private void SetToolTipText(ListViewItem item)
        {
            // Non-file entries show just their text.
            if (!IsValidFile(item))
            {
                item.ToolTipText = item.Text;
                return;
            }
            string fileName = GetFileName(item);
            // The type line is added only when the path has an extension. Its text comes from the
            // DescriptionAttribute on the FileTypeEnum member returned for the file.
            string extension = Path.GetExtension(fileName).Trim();
            StringBuilder builder = new StringBuilder(item.Text);
            if (!string.IsNullOrEmpty(extension))
            {
                Util.FileTypeEnum type = Util.FileHelper.GetFileType(fileName);
                System.Reflection.FieldInfo fieldInfo = type.GetType().GetField(type.ToString());
                // Indexing [0] requires every member the helper can return to carry a
                // DescriptionAttribute.
                DescriptionAttribute desc = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false)[0] as DescriptionAttribute;
                builder.AppendLine();
                // For report.pdf the line shows PDF followed by the type's description.
                builder.AppendFormat("类型：{0} {1}", extension.TrimStart('.').ToUpper(), desc.Description);
            }

            long fileSize = GetFileSize(item);
            // long.MinValue is GetFileSize's marker for no size, so the size line is left out.
            if (fileSize != long.MinValue)
            {
                builder.AppendLine();
                builder.AppendFormat("大小：{0}", Util.FileHelper.FormatFileSize(fileSize));
            }
            item.ToolTipText = builder.ToString();
        }

        /// <summary>
        /// 获取制定文件名的文件项
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public ListViewItem FindItemByFileName(string fileName)
        {
            if (AllowSameNameItem)
                throw new NotSupportedException("AllowSameNameItem等于true时，不支持此方法");

            string tempFileName;
            foreach (ListViewItem item in Items)
            {
                // Items without a Tag are skipped.
                if (item.Tag == null)
                    continue;

                // A string-tagged entry matches when the search name is either recycle key,
                // whatever its own Tag is, so the first string-tagged entry is returned for either
                // key.
                if (item.Tag is string)
                {
                    switch (fileName)
                    {
                        case AttachmentUtil.RecycleEmptyImageKey:
                        case AttachmentUtil.RecycleImageKey:
                            return item;
                    }
                }
                else if (_propertyCollection[_fileNameField] != null)
                {
                    // Bound items match on the full path, compared case-sensitively.
                    tempFileName = (string)_propertyCollection[_fileNameField].GetValue(item.Tag);
                    if (tempFileName == fileName)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取文件名
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetFileName(ListViewItem item)
        {
            // String-tagged entries return their Tag; bound rows return the path property value,
            // which needs binding done.
            if (item.Tag is string)
            {
                return (string)item.Tag;
            }

            return (string)_propertyCollection[_fileNameField].GetValue(item.Tag);
        }

        /// <summary>
        /// 获取指定文件是否有效文件
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool IsValidFile(ListViewItem item)
        {
            if (item.Tag is string)
                return false;
            // A row is valid when its path is not blank: C:\docs\a.txt is valid, while a.txt is
            // blank because it has no directory part.
            string fileName = (string)_propertyCollection[_fileNameField].GetValue(item.Tag);
            return !IsBlankFile(fileName);
        }

        /// <summary>
        /// 获取编辑时对应的数据项
        /// </summary>
        /// <param name="item"></param>
        /// <param name="text"></param>
        public object GetEditItemObject(ListViewItem item, string text)
        {
            // Non-row items yield null and are left unchanged.
            if (item.Tag == null || item.Tag is string)
                return null;

            string fileName = GetFileName(item);
            // Writes the new path into the bound row right away, keeping the old directory:
            // C:\docs\a.txt edited to b.txt becomes C:\docs\b.txt. The item text is not changed
            // here.
            _propertyCollection[_fileNameField].SetValue(item.Tag, Path.Combine(Path.GetDirectoryName(fileName), text));
            return item.Tag;
        }

        /// <summary>
        /// 获取指定文件是否为空文件（移除或清空项 “<recycle>”， “<recycleEmpty>” 不属于空文件）
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool IsBlankFile(string fileName)
        {
            // The two recycle keys are never blank, whatever their text.
            switch (fileName)
            {
                case AttachmentUtil.RecycleImageKey:
                case AttachmentUtil.RecycleEmptyImageKey:
                    return false;
            }
            // A root such as C:\ has a null directory, so it also counts as blank.
            return string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(Path.GetDirectoryName(fileName));
        }

        /// <summary>
        /// 获取唯一的文件标识
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetFileKey(ListViewItem item)
        {
            if (item.Tag is string)
            {
                return (string)item.Tag;
            }
            else if (!string.IsNullOrEmpty(_fileKeyField) && _propertyCollection[_fileKeyField] != null)
            {
                return _propertyCollection[_fileKeyField].GetValue(item.Tag).ToString();
            }
            // Without a usable key field the key is empty, so all such items share the same key.
            return string.Empty;
        }

        /// <summary>
        /// 获取文件大小，如果大小为空，返回long.MinValue
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public long GetFileSize(ListViewItem item)
        {
            // long.MinValue marks "no size" for string-tagged entries and missing size fields. A
            // value that fails to parse returns 0 instead, because TryParse resets its output.
            long size = long.MinValue;

            if (!(item.Tag is string))
            {
                if (!string.IsNullOrEmpty(_fileSizeField) && _propertyCollection[_fileSizeField] != null)
                {
                    long.TryParse(_propertyCollection[_fileSizeField].GetValue(item.Tag).ToString(), out size);
                }
            }
            return size;
        }


        /// <summary>
        /// 获取指定文件对应的图标
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        internal int GetImageIndex(string fileName)
        {
            // Thumbnail view indexes into the private thumbnail list; every other view indexes
            // into the shared system lists.
            switch (_view)
            {
                case FileListViewMode.Thumbnail:
                    return GetThumbImageIndex(fileName);
            }
            return GetSysImageIndex(fileName);
        }

        /// <summary>
        /// 获取系统默认图标
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private int GetSysImageIndex(string fileName)
        {
            // Recycle and blank images are added once to both system lists under the same key, so
            // the small and large lists keep matching indexes. Right after an add, the returned
            // index is the last one in the small list.
            string imgKey = string.Empty;
            switch (fileName)
            {
                case AttachmentUtil.RecycleImageKey:
                    {
                        imgKey = AttachmentUtil.RecycleImageKey;
                        if (!SystemIcons.SmallImageList.Images.ContainsKey(imgKey))
                        {
                            SystemIcons.SmallImageList.Images.Add(imgKey, Properties.Resources.imgRecycle);
                            SystemIcons.LargeImageList.Images.Add(imgKey, Properties.Resources.imgRecycle_32);
                            return SystemIcons.SmallImageList.Images.Count - 1;
                        }
                        break;
                    }
                case AttachmentUtil.RecycleEmptyImageKey:
                    {
                        imgKey = AttachmentUtil.RecycleEmptyImageKey;
                        if (SystemIcons.SmallImageList.Images.ContainsKey(imgKey))
                        {
                            break;
                        }
                        SystemIcons.SmallImageList.Images.Add(imgKey, Properties.Resources.imgRecycleEmpty);
                        SystemIcons.LargeImageList.Images.Add(imgKey, Properties.Resources.imgRecycleEmpty_32);
                        return SystemIcons.SmallImageList.Images.Count - 1;
                    }
                default:
                    if (IsBlankFile(fileName))
                    {
                        imgKey = AttachmentUtil.BlankImageKey;
                        if (!SystemIcons.SmallImageList.Images.ContainsKey(imgKey))
                        {
                            SystemIcons.SmallImageList.Images.Add(imgKey, Properties.Resources.imgNew);
                            SystemIcons.LargeImageList.Images.Add(imgKey, Properties.Resources.imgNew_32);
                            return SystemIcons.SmallImageList.Images.Count - 1;
                        }
                    }
                    else
                    {
                        // Real files get the icon index the helper picks for their path.
                        return SystemIcons.GetImageIndex(fileName);
                    }
                    break;
            }
            // For an image added earlier, the key lookup finds its index.
            return SystemIcons.SmallImageList.Images.IndexOfKey(imgKey);
        }

        /// <summary>
        /// 获取缩略图Index
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private int GetThumbImageIndex(string fileName)
        {
            // Images are cached by key, so files with the same name in different folders share one
            // thumbnail.
            string imgKey = string.Empty;
            Image img;
            switch (fileName)
            {
                case AttachmentUtil.RecycleImageKey:
                    {
                        imgKey = AttachmentUtil.RecycleImageKey;
                        if (!imageListThumbnail.Images.ContainsKey(imgKey))
                        {
                            imageListThumbnail.Images.Add(imgKey, Properties.Resources.imgRecycle_96);
                            return imageListThumbnail.Images.Count - 1;
                        }
                        return imageListThumbnail.Images.IndexOfKey(imgKey);
                    }
                case AttachmentUtil.RecycleEmptyImageKey:
                    {
                        imgKey = AttachmentUtil.RecycleEmptyImageKey;
                        if (imageListThumbnail.Images.ContainsKey(imgKey))
                        {
                            return imageListThumbnail.Images.IndexOfKey(imgKey);
                        }
                        imageListThumbnail.Images.Add(imgKey, Properties.Resources.imgRecycleEmpty_96);
                        return imageListThumbnail.Images.Count - 1;
                    }
                default:
                    if (IsBlankFile(fileName))
                    {
                        imgKey = AttachmentUtil.BlankImageKey;
                        if (imageListThumbnail.Images.ContainsKey(imgKey))
                        {
                            return imageListThumbnail.Images.IndexOfKey(imgKey);
                        }
                        img = Properties.Resources.imgNew_96;
                    }
                    else
                    {
                        imgKey = Path.GetFileName(fileName);
                        if (imageListThumbnail.Images.ContainsKey(imgKey))
                        {
                            return imageListThumbnail.Images.IndexOfKey(imgKey);
                        }
                        // A null drawing result gives -1, which AppendItem and OnViewChanged treat
                        // as the cue to raise ThumbImageLoad.
                        img = this.DrawThumbnail(fileName);
                    }
                    break;
            }
            if (img != null)
            {
                imageListThumbnail.Images.Add(imgKey, img);
                return imageListThumbnail.Images.Count - 1;
            }
            return -1;
        }

        /// <summary>
        /// Draw缩略图
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private Bitmap DrawThumbnail(string fileName)
        {
            Image img;
            float imgW = 0;
            float imgH = 0;
            bool isThumbnails = false;

            // Image files are scaled into the 96 by 96 frame. Other files show their large system
            // icon at half the frame width, centred.
            if (AttachmentUtil.IsImageFile(fileName))
            {
                // A null copy yields no thumbnail.
                Image sourceImg = Torradex.Winform.Contorls.Util.FileHelper.CopyImage(fileName);
                if (sourceImg == null)
                    return null;

                float srcW = sourceImg.PhysicalDimension.Width;
                float srcH = sourceImg.PhysicalDimension.Height;

                // Images smaller than the frame in both dimensions keep their size plus 2 pixels
                // on the long side: 60 by 40 gives 62 by about 41.3 and is drawn at 60 by 39.
                if (srcW < imageListThumbnail.ImageSize.Width && srcH < imageListThumbnail.ImageSize.Height)
                {
                    img = sourceImg;

                    if (srcW > srcH)
                    {
                        imgW = srcW + 2; //图像宽度
                        imgH = ((srcH / srcW) * imgW); //图像高度
                    }
                    else
                    {
                        imgH = srcH + 2;
                        imgW = ((srcW / srcH) * imgH);
                    }
                }
                else
                {
                    // Larger images are fitted to 92 pixels on the long side. 400 by 300 gives 92
                    // by 69, is shrunk to an 88 by 65 thumbnail and is drawn at 90 by 67.
                    if (srcW > srcH)
                    {
                        imgW = imageListThumbnail.ImageSize.Width - 4;
                        imgH = ((srcH / srcW) * imgW);
                    }
                    else
                    {
                        imgH = imageListThumbnail.ImageSize.Height - 4;
                        imgW = ((srcW / srcH) * imgH);
                    }
                    img = sourceImg.GetThumbnailImage((int)imgW - 4, (int)imgH - 4, null, IntPtr.Zero);
                    sourceImg.Dispose();
                }
                isThumbnails = true;
            }
            else
            {
                img = SystemIcons.LargeImageList.Images[SystemIcons.GetImageIndex(fileName)];
                float srcW = img.PhysicalDimension.Width;
                float srcH = img.PhysicalDimension.Height;
                if (srcW > srcH)
                {
                    // Icons are scaled to half the frame width on the long side, 48 pixels for a
                    // 96-pixel frame, and the shorter side keeps the ratio.
                    imgW = imageListThumbnail.ImageSize.Width / 2;
                    imgH = ((srcH / srcW) * imgW);
                }
                else
                {
                    imgH = imageListThumbnail.ImageSize.Width / 2;
                    imgW = ((srcW / srcH) * imgH);
                }
            }

            // Each thumbnail fills the whole frame, with a 2-pixel border drawn 2 pixels in from
            // the edge.
            Bitmap imgPhoto = new Bitmap(imageListThumbnail.ImageSize.Width, imageListThumbnail.ImageSize.Height);
            using (Graphics gphoto = Graphics.FromImage(imgPhoto))
            {
                Brush br = new SolidBrush(Color.FromArgb(236, 233, 216));
                Pen p = new Pen(br, 2);
                gphoto.DrawRectangle(p, 2, 2, imageListThumbnail.ImageSize.Width - 4,
                    imageListThumbnail.ImageSize.Height - 4); //绘制边框
                // The top-left corner is half the free space, truncated: for 92 by 69 it is (2,
                // 13). The image is drawn 2 pixels smaller than the computed size.
                gphoto.DrawImage(img, (int)(imageListThumbnail.ImageSize.Width - imgW) / 2, //左上角坐标
                    (int)(imageListThumbnail.ImageSize.Height - imgH) / 2,
                    (int)imgW - 2, (int)imgH - 2
                    );
                gphoto.Save();
            }

            // Only the loaded or scaled image is disposed; the icon taken from the system list is
            // not.
            if (isThumbnails)
            {
                img.Dispose();
            }
            return imgPhoto;
        }
        #endregion

        /// <summary>
        /// 视图显示方式发生变更时，执行
        /// </summary>
        /// <param name="viewMode"></param>
        protected virtual void OnViewChanged(FileListViewMode viewMode)
        {
            // Thumbnail view swaps in the private list, and is refused while same-name items are
            // allowed, before any image list changes.
            if (viewMode == FileListViewMode.Thumbnail)
            {
                if (this.AllowSameNameItem)
                {
                    throw new NotSupportedException("AllowSameNameItem等于true时，不支持缩略图视图");
                }
                LargeImageList = imageListThumbnail;
            }
            else
            {
                LargeImageList = SystemIcons.LargeImageList;
            }
            // Every item is re-indexed for the new list. In thumbnail view, a thumbnail that
            // cannot be drawn raises ThumbImageLoad, as in AppendItem.
            foreach (ListViewItem item in Items)
            {
                string fileName = GetFileName(item);
                if (viewMode == FileListViewMode.Thumbnail)
                {
                    item.ImageIndex = GetImageIndex(fileName);

                    if (ThumbImageLoad != null && item.ImageIndex < 0)
                    {
                        FileListViewItemEventArgs args = new FileListViewItemEventArgs(item);
                        ThumbImageLoad(this, args);
                    }
                }
                else
                {
                    item.ImageIndex = GetSysImageIndex(fileName);
                }
            }
        }

        #region 重写组件方法
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Only the first selected item is reported; with nothing selected, no event is raised.
            if (SelectedItems.Count > 0)
            {
                if (ItemDoubleClick != null)
                    ItemDoubleClick(this, new FileListViewItemEventArgs(SelectedItems[0]));
            }
        }

        #endregion

        #region 设计器所用代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageListThumbnail = new System.Windows.Forms.ImageList(this.components);
            this.bindingSourceFiles = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceFiles)).BeginInit();
            this.SuspendLayout();

            // 
            // imageListThumbnail
            // 
            this.imageListThumbnail.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListThumbnail.ImageSize = new System.Drawing.Size(96, 96);
            this.imageListThumbnail.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // FileListView
            // 
            this.LabelEdit = true;
            this.ShowItemToolTips = true;
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceFiles)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region 自定义事件
        /// <summary>
        /// 数据源发生变更后触发
        /// </summary>
        public event EventHandler DataSourceChanged;

        /// <summary>
        /// 文件项双击后触发
        /// </summary>
        public event EventHandler<FileListViewItemEventArgs> ItemDoubleClick;

        /// <summary>
        /// 自定义数据源属性显示。
        /// </summary>
        public event EventHandler<CustomPropertyDescriptorEventArgs> CustomPropertyDescriptor;

        /// <summary>
        /// 当环境为缩略图模式，并且文件项没有可用缩略图时触发
        /// </summary>
        public event EventHandler<FileListViewItemEventArgs> ThumbImageLoad;

        /// <summary>
        /// 当拖动文件项并落在移除或清空项时触发
        /// </summary>
        public event EventHandler<FileListViewItemEventArgs> DragDropItem;

        /// <summary>
        /// 控件绘制时触发
        /// </summary>
        public new event PaintEventHandler Paint;
        #endregion
    }
}
