using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Layout;
using Xunit;

namespace Torradex.Tests.Controls
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, so these controls never share the UI
    /// thread with another WinForms test.
    /// </summary>
    [Collection("WinForms")]
    public class DragListViewTests
    {
        /// <summary>Starts drags and drops as the list's window does on mouse input.</summary>
        class TestList : DragListView
        {
            /// <summary>
            /// Raises the drag without a mouse, so the ItemDragging handlers run as they would for
            /// a real drag.
            /// </summary>
            public void Drag(ListViewItem item) { OnItemDrag(new ItemDragEventArgs(MouseButtons.Left, item)); }
            /// <summary>
            /// Drops straight away without DragEnter or DragOver, so the drop uses the insertion
            /// mark the test set by hand.
            /// </summary>
            public void Drop(ListViewItem item) { OnDragDrop(new DragEventArgs(new DataObject(item), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move)); }

            /// <summary>Drags <paramref name="data"/> over the left half of <paramref name="target"/> and drops it there, as the window does.</summary>
            public void DragOnto(object data, ListViewItem target, DragDropEffects effect)
            {
                // Bounds are in client coordinates but DragEventArgs takes screen ones. Two pixels
                // in from the left edge, at mid height, the drop lands before the target.
                Point screen = PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + target.Bounds.Height / 2));
                DragEventArgs e = new DragEventArgs(new DataObject(data), 0, screen.X, screen.Y, effect, effect);
                OnDragEnter(e);
                OnDragOver(e);
                // As the window does, there is no drop once DragOver has left the effect at None.
                if (e.Effect != DragDropEffects.None) OnDragDrop(e);
            }
        }

        [Fact]
        public void DraggingRaisesItemDraggingFirstAndDroppingMovesTheItem()
        {
            TestList list = new TestList { View = View.List };
            foreach (string name in new[] { "a", "b", "c", "d" })
                list.Items.Add(name);
            using (UiHost.Show(list))
            {
                // A handler that sets Effect to None keeps the drag from starting.
                List<string> dragging = new List<string>();
                // Records which item is being dragged, then cancels the drag.
                list.ItemDragging += (s, e) => { dragging.Add(((ListViewItem)e.Data.GetData(typeof(ListViewItem))).Text); e.Effect = DragDropEffects.None; };
                list.Drag(list.Items[3]);
                Assert.Equal(new[] { "d" }, dragging);

                // With the mark before index 1, "d" lands between "a" and "b".
                list.InsertionMark.AppearsAfterItem = false;
                list.InsertionMark.Index = 1;
                list.Drop(list.Items[3]);
                Assert.Equal(new[] { "a", "d", "b", "c" }, list.Items.Cast<ListViewItem>().Select(p => p.Text));

                list.InsertionMark.AppearsAfterItem = true;
                // Index 3 is now "c", so "a" moves after it, to the end.
                list.InsertionMark.Index = 3;
                list.Drop(list.Items[0]);
                Assert.Equal(new[] { "d", "b", "c", "a" }, list.Items.Cast<ListViewItem>().Select(p => p.Text));
            }
        }

        [Fact]
        public void OutsideDataDroppedOnAnItemLeavesTheListAsItWas()
        {
            TestList list = new TestList { View = View.List };
            foreach (string name in new[] { "a", "b", "c" })
                list.Items.Add(name);
            using (UiHost.Show(list))
            {
                // Neither effect may turn plain text into a list item.
                foreach (DragDropEffects effect in new[] { DragDropEffects.Move, DragDropEffects.Copy })
                {
                    list.DragOnto("some text", list.Items[1], effect);
                    Assert.Equal(new[] { "a", "b", "c" }, list.Items.Cast<ListViewItem>().Select(p => p.Text));
                }
            }
        }

        [Fact]
        public void WithDragSortOffDraggingAnItemOntoAnotherKeepsTheOrder()
        {
            TestList list = new TestList { View = View.List };
            foreach (string name in new[] { "a", "b", "c" })
                list.Items.Add(name);
            using (UiHost.Show(list))
            {
                list.AllowDragSort = false;
                // Both effects are tried, and neither may reorder the items or leave an insertion
                // mark.
                list.DragOnto(list.Items[2], list.Items[0], DragDropEffects.Move);
                list.DragOnto(list.Items[2], list.Items[0], DragDropEffects.Copy);
                Assert.Equal(new[] { "a", "b", "c" }, list.Items.Cast<ListViewItem>().Select(p => p.Text));
                Assert.Equal(-1, list.InsertionMark.Index);

                // With it on, the same drag moves the item.
                list.AllowDragSort = true;
                // "c" dropped on the left half of "a" lands before it.
                list.DragOnto(list.Items[2], list.Items[0], DragDropEffects.Move);
                Assert.Equal(new[] { "c", "a", "b" }, list.Items.Cast<ListViewItem>().Select(p => p.Text));
            }
        }
    }
}
