using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Layout;
using Xunit;

namespace Torradex.Tests.Controls
{
    [Collection("WinForms")]
    public class DragListViewTests
    {
        /// <summary>Starts drags and drops as the list's window does on mouse input.</summary>
        class TestList : DragListView
        {
            public void Drag(ListViewItem item) { OnItemDrag(new ItemDragEventArgs(MouseButtons.Left, item)); }
            public void Drop(ListViewItem item) { OnDragDrop(new DragEventArgs(new DataObject(item), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move)); }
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
                list.ItemDragging += (s, e) => { dragging.Add(((ListViewItem)e.Data.GetData(typeof(ListViewItem))).Text); e.Effect = DragDropEffects.None; };
                list.Drag(list.Items[3]);
                Assert.Equal(new[] { "d" }, dragging);

                list.InsertionMark.AppearsAfterItem = false;
                list.InsertionMark.Index = 1;
                list.Drop(list.Items[3]);
                Assert.Equal(new[] { "a", "d", "b", "c" }, list.Items.Cast<ListViewItem>().Select(p => p.Text));

                list.InsertionMark.AppearsAfterItem = true;
                list.InsertionMark.Index = 3;
                list.Drop(list.Items[0]);
                Assert.Equal(new[] { "d", "b", "c", "a" }, list.Items.Cast<ListViewItem>().Select(p => p.Text));
            }
        }
    }
}
