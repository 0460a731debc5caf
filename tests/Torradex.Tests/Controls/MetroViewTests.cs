using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Layout;
using Xunit;

namespace Torradex.Tests.Controls
{
    [Collection("WinForms")]
    public class MetroViewTests
    {
        static MetroView NewView(int groups, int itemsPerGroup)
        {
            MetroView view = new MetroView { ShowGroup = groups > 0, HotTrack = true, ShowPopup = true, AllowAnimate = false };
            for (int g = 0; g < groups; g++)
                view.Groups.Add(new MetroViewGroup { Text = "G" + g });
            for (int i = 0; i < System.Math.Max(groups, 1) * itemsPerGroup; i++)
            {
                MetroViewItem item = new MetroViewItem { Label = "T" + i, Group = groups > 0 ? view.Groups[i / itemsPerGroup] : null };
                item.SubItems.Add(new MetroViewSubItem { Text = "<b>sub</b> " + i, AllowHtmlText = true });
                view.Items.Add(item);
            }
            return view;
        }

        static Point Middle(Rectangle r)
        {
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        [Fact]
        public void GroupedTilesAreLaidOutUnderTheirHeadersAndClickSelects()
        {
            // Three groups of three tiles leave each row part full before the next header.
            MetroView view = NewView(3, 3);
            using (UiHost.Show(view, 330, 400))
            {
                Assert.True(UiHost.Pump(2000, () => view.Items.Cast<MetroViewItem>().All(p => !p.Bounds.IsEmpty)));
                for (int g = 0; g < 3; g++)
                {
                    MetroViewGroup group = view.Groups[g];
                    Assert.Equal(3, group.Items.Count);
                    Assert.True(group.Items.Cast<MetroViewItem>().All(p => p.Bounds.Top >= group.Bounds.Bottom && p.RowIndex == group.Items[0].RowIndex));
                    if (g > 0)
                        Assert.True(group.Bounds.Top >= view.Groups[g - 1].Items[0].Bounds.Bottom);
                }

                List<string> events = new List<string>();
                view.SelectItemChanged += (s, e) => events.Add("selected " + e.Item.Label);
                view.ItemClick += (s, e) => events.Add("clicked " + e.Item.Label);
                Control picture = view.Controls[0];
                MetroViewItem target = view.Items[4];
                Point point = new Point(target.Bounds.X + 4, target.Bounds.Y + 4);
                UiHost.Raise(picture, "OnMouseDown", UiHost.Click(point));
                UiHost.Raise(picture, "OnMouseClick", UiHost.Click(point));
                Assert.Same(target, view.SelectedItem);
                Assert.Equal(new[] { "selected T4", "clicked T4" }, events);
            }
        }

        [Fact]
        public void NarrowTilesShowTheirSubItemsInAPopupBesideThem()
        {
            MetroView view = NewView(0, 3);
            using (UiHost.Show(view))
            {
                Assert.True(UiHost.Pump(2000, () => !view.Items[0].Bounds.IsEmpty));
                MetroViewItem item = view.Items[0];
                Assert.Equal(MetroViewSubPanelMode.Popup, item.SubPanelMode);
                Control picture = view.Controls[0];
                UiHost.Raise(picture, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, item.Bounds.X + 5, item.Bounds.Y + 5, 0));
                Assert.True(UiHost.Pump(2000, () => item.IsPopup));
                Control popup = view.Controls.Cast<Control>().Single(c => c != picture);
                Assert.Equal(MetroViewPopupSide.Right, item.PopupSide);
                Assert.True(popup.Visible && popup.Left >= item.Bounds.Right && popup.Height > 0);

                List<MetroViewSubItem> clicked = new List<MetroViewSubItem>();
                view.SubItemClick += (s, e) => clicked.Add(e.SubItem);
                Point sub = new Point(view.SubAreaPadding.Left + 2, view.SubAreaPadding.Top + 2);
                UiHost.Raise(popup, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, sub.X, sub.Y, 0));
                UiHost.Raise(popup, "OnMouseClick", UiHost.Click(sub));
                Assert.Equal(new[] { item.SubItems[0] }, clicked);
            }
        }

        [Fact]
        public void DroppingATileOnAnotherMovesItBeforeIt()
        {
            MetroView view = NewView(0, 3);
            view.ShowPopup = false;
            view.AllowDrop = true;
            using (UiHost.Show(view))
            {
                Assert.True(UiHost.Pump(2000, () => !view.Items[2].Bounds.IsEmpty));
                MetroViewItem first = view.Items[0], last = view.Items[2];
                Control picture = view.Controls[0];
                Point screen = picture.PointToScreen(new Point(first.Bounds.X + 2, first.Bounds.Y + 2));
                UiHost.Raise(picture, "OnDragDrop", new DragEventArgs(new DataObject(last), 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));
                Assert.Equal(new[] { "T2", "T0", "T1" }, view.Items.Cast<MetroViewItem>().Select(p => p.Label));
            }
        }

        [Fact]
        public void FilesDraggedOverATileAreRefusedSoNoDropReordersTheTiles()
        {
            MetroView view = NewView(2, 2);
            view.ShowPopup = false;
            view.AllowDrop = true;
            using (UiHost.Show(view))
            {
                Assert.True(UiHost.Pump(2000, () => !view.Items[3].Bounds.IsEmpty));
                Control picture = view.Controls[0];
                MetroViewItem target = view.Items[1];
                Point screen = picture.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + 2));
                foreach (bool onlyInGroup in new[] { true, false })
                {
                    view.DragOnlyInGroup = onlyInGroup;
                    // As the window does: the drop comes only when the drag over it was accepted.
                    DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "/tmp/a.txt" }), 0, screen.X, screen.Y,
                        DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.Copy);
                    UiHost.Raise(picture, "OnDragOver", e);
                    if (e.Effect != DragDropEffects.None) UiHost.Raise(picture, "OnDragDrop", e);
                    Assert.Equal(DragDropEffects.None, e.Effect);
                    Assert.Equal(new[] { "T0", "T1", "T2", "T3" }, view.Items.Cast<MetroViewItem>().Select(p => p.Label));
                }
            }
        }

        [Fact]
        public void AWideTileOffTheFirstColumnShowsItsSubItemsAndTakesTheirClicks()
        {
            MetroView view = NewView(0, 2);
            view.ShowPopup = false;
            foreach (MetroViewItem item in view.Items)
                item.ColSpan = 2;
            using (UiHost.Show(view))
            {
                MetroViewItem first = view.Items[0], second = view.Items[1];
                Assert.True(UiHost.Pump(2000, () => !second.SubAreaBounds.IsEmpty));
                Assert.True(second.Bounds.X > first.Bounds.Right);
                Assert.Equal(new[] { first.SubAreaBounds.X - first.Bounds.X, first.SubAreaBounds.Width },
                    new[] { second.SubAreaBounds.X - second.Bounds.X, second.SubAreaBounds.Width });

                List<MetroViewSubItem> clicked = new List<MetroViewSubItem>();
                view.SubItemClick += (s, e) => clicked.Add(e.SubItem);
                Control picture = view.Controls[0];
                Point sub = new Point(second.SubAreaBounds.X + view.SubAreaPadding.Left + 2, second.SubAreaBounds.Y + view.SubAreaPadding.Top + 2);
                UiHost.Raise(picture, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, sub.X, sub.Y, 0));
                UiHost.Raise(picture, "OnMouseClick", UiHost.Click(sub));
                Assert.Equal(new[] { second.SubItems[0] }, clicked);
            }
        }
    }
}
