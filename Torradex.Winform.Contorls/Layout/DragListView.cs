/*
 * A ListView whose items the user reorders, or copies, by dragging within the list. OnItemDrag
 * records the grip, lets ItemDragging handlers cancel or change the effect, then runs the drag
 * loop. OnDragOver places the insertion mark and moves a ghost point. OnDragDrop rebuilds Items
 * around the mark. The fields carry this state between handlers, and WndProc paints the dragged
 * item at the ghost point while this control's own drag runs.
 */
using Torradex.Winform.Contorls.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torradex.Winform.Contorls.Layout
{
    /// <summary>
    /// 支持拖拽排序的 ListView
    /// </summary>
    public class DragListView : System.Windows.Forms.ListView
    {
        /// <summary>
        /// Read from the drag data; null when that data is not a ListViewItem, and cleared when a
        /// drop reaches the end of OnDragDrop.
        /// </summary>
        private ListViewItem _draggingItem = null;
        /// <summary>
        /// Pointer position relative to the grabbed item's top-left, so the ghost keeps the same
        /// grip as it follows the pointer.
        /// </summary>
        private Point _dragItemMouseOffset = Point.Empty;
        /// <summary>
        /// Client coordinates of the ghost's top-left corner, where WndProc paints it.
        /// </summary>
        private Point _dragItemPoint = Point.Empty;
        private DragDropEffects _dragDropEffects = DragDropEffects.Move;

        /// <summary>
        /// True only while the DoDragDrop started in OnItemDrag is running, so the ghost is drawn
        /// only for drags begun in this control.
        /// </summary>
        private bool _isItemDragging = false;
        /// <summary>
        /// When false, OnDragOver keeps the insertion mark hidden, so drops rearrange nothing,
        /// though dragging still starts.
        /// </summary>
        private bool _allowDragSort = true;


        #region Public Propertys
        /// <summary>
        /// 获取或设置一个值，该值指示是否接受用户在拖放操作中拖入控件的项
        /// </summary>
        [DefaultValue(true)]
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; }
        }
        /// <summary>
        /// 控件支持拖动排序（包括节点的移动、复制），默认支持
        /// </summary>
        [DefaultValue(true), Category("行为")]
        public bool AllowDragSort
        {
            get { return this._allowDragSort; }
            set { this._allowDragSort = value; }
        }
        #endregion
        #region Public Events
        /// <summary>
        /// 项正在被拖动时发生
        /// </summary>
        public event DragEventHandler ItemDragging;
        #endregion
        #region Constructors
        /// <summary>
        /// 初始化 DragListView 类的新实例
        /// </summary>

        public DragListView()
        {
            // Double buffering keeps the repeated Invalidate calls made during a drag from
            // flickering.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            UpdateStyles();

            base.AllowDrop = true;
            // Ordering by current Index keeps items as they were added, so the sequence OnDragDrop
            // builds is the one shown.
            this.ListViewItemSorter = new ListViewIndexComparer();
        }
        #endregion
        #region Private Class
        private class ListViewIndexComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                return ((ListViewItem)x).Index - ((ListViewItem)y).Index;
            }
        }
        #endregion

        #region Overridden Methods
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            ListViewItem item = e.Item as ListViewItem;

            // Only a left-button drag records a new grip; other buttons still start a drag with
            // the previous offset.
            if (e.Button == MouseButtons.Left && item != null)
            {

                Point cursor = this.PointToClient(MousePosition);
                // Example: cursor (50,30) over an item starting at (40,20) gives offset (10,10)
                // and a ghost point of (40,20), the item's own corner.
                _dragItemMouseOffset = new Point(cursor.X - item.Bounds.X, cursor.Y - item.Bounds.Y);
                _dragItemPoint = new Point(cursor.X - _dragItemMouseOffset.X, cursor.Y - _dragItemMouseOffset.Y);

            }
            // Handlers see Move proposed; setting Effect to None cancels, and any other value,
            // such as Copy, becomes the allowed effect passed to DoDragDrop.
            DragEventArgs dragArgs = new DragEventArgs(new DataObject(e.Item), (int)Control.ModifierKeys,
                MousePosition.X, MousePosition.Y, DragDropEffects.Move, DragDropEffects.Move);
            this.OnItemDragging(dragArgs);
            if (dragArgs.Effect == DragDropEffects.None)
            {
                return;
            }
            _isItemDragging = true;
            // DoDragDrop blocks until the drop or cancel, so the flag brackets the whole drag
            // loop.
            this.DoDragDrop(e.Item, dragArgs.Effect);
            _isItemDragging = false;
        }


        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            // Accepts whatever the source allows, including data from outside the control;
            // OnDragDrop ignores data that is not a ListViewItem.
            drgevent.Effect = drgevent.AllowedEffect;
        }

        /// <summary>
        /// 触发 ItemDragging 事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnItemDragging(DragEventArgs e)
        {
            if (ItemDragging != null) { ItemDragging(this, e); }
        }

        /// <summary>
        /// 图形拖拽操作
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragOver(DragEventArgs drgevent)
        {

            // Null for data that is not a ListViewItem, which keeps the ghost from painting.
            _draggingItem = (drgevent.Data.GetData(typeof(ListViewItem)) as ListViewItem);

            Point clientPoint = this.PointToClient(new Point(drgevent.X, drgevent.Y));
            // The mark goes after the nearest item when the pointer is right of its middle; -1
            // hides the mark, and with AllowDragSort off there is no mark, so a drop sorts nothing.
            int nearestIndex = this.AllowDragSort ? InsertionMark.NearestIndex(clientPoint) : -1;
            if (nearestIndex > -1)
            {
                Rectangle nearestRect = GetItemRect(nearestIndex);
                // Example: an item with Left 100 and Width 80 has its middle at 140, so a pointer
                // at X 150 puts the mark after it.
                if (clientPoint.X > nearestRect.Left + nearestRect.Width / 2)
                {
                    InsertionMark.AppearsAfterItem = true;
                }
                else
                {
                    InsertionMark.AppearsAfterItem = false;
                }
            }
            // Assigned even when -1, so a mark from an earlier position is hidden.
            InsertionMark.Index = nearestIndex;
            _dragItemPoint = new Point(clientPoint.X - this._dragItemMouseOffset.X, clientPoint.Y - this._dragItemMouseOffset.Y);
            base.OnDragOver(drgevent);
            _dragDropEffects = drgevent.Effect;

            this.Invalidate();
        }
        protected override void OnDragLeave(EventArgs e)
        {
            // Without this the mark would stay drawn after the pointer leaves.
            InsertionMark.Index = -1;
            base.OnDragLeave(e);

        }
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // Cleared here, inside the drag loop, so the repaint at the end of the drop no longer
            // draws the ghost.
            _isItemDragging = false;
            _draggingItem = (drgevent.Data.GetData(typeof(ListViewItem)) as ListViewItem);
            Point clientPoint = this.PointToClient(new Point(drgevent.X, drgevent.Y));
            base.OnDragDrop(drgevent);
            if (this.InsertionMark != null && InsertionMark.Index >= 0)
            {
                ListViewItem nearestItem = Items[InsertionMark.Index];
                // Dropping onto itself, or dropping data that is not a list item (text or files
                // from another application), does nothing; the early return also leaves
                // _draggingItem set.
                if (nearestItem == null || _draggingItem == null || nearestItem == _draggingItem)
                    return;

                // A snapshot, because Items is cleared below. Example for A B C D, dragging A with
                // the mark on C: removing A leaves before B and after C D, giving B A C D, or B C
                // A D when the mark appears after C.
                List<ListViewItem> items = Items.ToList<ListViewItem>();
                switch (drgevent.Effect)
                {
                    case DragDropEffects.Move:
                        items.Remove(_draggingItem);
                        ListViewItem[] before = items.TakeWhile(p => p != nearestItem).ToArray();
                        ListViewItem[] after = items.SkipWhile(p => p != nearestItem).ToArray();
                        ListViewItem[] afterNearest = after.Where(p => p != nearestItem).ToArray();

                        // Clear detaches every item so the same objects can be added again in the
                        // new order.
                        Items.Clear();
                        this.Items.AddRange(before);
                        if (!InsertionMark.AppearsAfterItem)
                        {
                            Items.Add(_draggingItem);
                            Items.AddRange(after);
                        }
                        else
                        {
                            Items.Add(nearestItem);
                            Items.Add(_draggingItem);
                            Items.AddRange(afterNearest);
                        }
                        break;
                    case DragDropEffects.Copy:
                        // Copy leaves the original in place and inserts a clone: for A B C,
                        // copying A before C gives A B A' C.
                        ListViewItem newItem = _draggingItem.Clone() as ListViewItem;
                        ListViewItem[] copyBefore = items.TakeWhile(p => p != nearestItem).ToArray();
                        ListViewItem[] copyAfter = items.SkipWhile(p => p != nearestItem).ToArray();
                        ListViewItem[] copyAfterNearest = copyAfter.Where(p => p != nearestItem).ToArray();
                        Items.Clear();
                        this.Items.AddRange(copyBefore);

                        if (!InsertionMark.AppearsAfterItem)
                        {
                            Items.Add(newItem);
                            Items.AddRange(copyAfter);
                        }
                        else
                        {
                            Items.Add(nearestItem);
                            Items.Add(newItem);
                            Items.AddRange(copyAfterNearest);
                        }
                        break;
                }
            }
            // Resetting and repainting removes the ghost after the drop.
            _draggingItem = null;
            this.Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            // Base handling runs first so the ghost lands on top of the list.
            base.WndProc(ref m);
            switch (m.Msg)
            {
                case 0xf:
                    // Drawn only during a drag this control started and while the drag data is a
                    // known item.
                    if (this.AllowDrop && _isItemDragging && _draggingItem != null)
                    {
                        //重绘正在拖动的节点
                        using (Graphics g = Graphics.FromHwnd(this.Handle))
                        using (Bitmap bitmap = new Bitmap(_draggingItem.Bounds.Width, _draggingItem.Bounds.Height))
                        {
                            using (Graphics bitmapGraphics = Graphics.FromImage(bitmap))
                            {
                                Rectangle bitmapRect = new Rectangle(Point.Empty, _draggingItem.Bounds.Size);
                                var drawArgs = new DrawListViewItemEventArgs(bitmapGraphics, _draggingItem, bitmapRect, _draggingItem.Index, _draggingItem.Selected ? ListViewItemStates.Selected : ListViewItemStates.Default);
                                // OnDrawItem raises DrawItem, so the bitmap holds whatever
                                // DrawItem handlers paint at the item's size.
                                this.OnDrawItem(drawArgs);
                            }
                            // The bitmap is drawn through GraphicsHelper at the ghost point with a
                            // factor of 0.5f.
                            GraphicsHelper.DrawImage(g, bitmap, new Rectangle(_dragItemPoint, bitmap.Size), 0.5f);
                        }
                    }
                    break;
            }
        }
        #endregion
    }
}
