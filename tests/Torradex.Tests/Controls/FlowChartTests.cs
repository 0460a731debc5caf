using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Chart;
using Torradex.Winform.Contorls.Util;
using Xunit;

namespace Torradex.Tests.Controls
{
    [Collection("WinForms")]
    public class FlowChartTests
    {
        [Fact]
        public void ClickingAnItemRaisesItemClickOnlyForItemsInTheDefaultState()
        {
            FlowChart chart = new FlowChart();
            FlowItem ready = new FlowItem { Id = "a", Text = "A", GridLocation = new Point(0, 0) };
            FlowItem invalid = new FlowItem { Id = "b", Text = "B", GridLocation = new Point(1, 0), State = FlowItemState.Invalid };
            chart.AddItem(ready);
            chart.AddItem(invalid);
            using (UiHost.Show(chart))
            {
                List<FlowItem> clicked = new List<FlowItem>();
                chart.ItemClick += (s, e) => clicked.Add(e.Item);
                foreach (FlowItem item in new[] { ready, invalid })
                {
                    Rectangle r = item.ViewItem.Bounds;
                    // Clicks go to the chart's first child control at the centre of each tile.
                    UiHost.Raise(chart.Controls[0], "OnMouseClick", UiHost.Click(new Point(r.X + r.Width / 2, r.Y + r.Height / 2)));
                }
                // The Invalid item's click raises nothing.
                Assert.Equal(new[] { ready }, clicked);
            }
        }

        [Fact]
        public void SaveThenLoadRestoresTheChartAndShowsIt()
        {
            FlowChart source = new FlowChart { Version = "1.0" };
            FlowModule module = new FlowModule { Id = "m", Text = "Module", HeadDirection = DirectionLocation.Top };
            FlowGroup group = new FlowGroup { Id = "g", Text = "Group" };
            source.AddGroup(group, module);
            source.AddItem(new FlowItem { Id = "a", Text = "A", GridLocation = new Point(0, 0), SumNumber = 2 }, group);
            source.AddItem(new FlowItem { Id = "b", Text = "B", GridLocation = new Point(2, 0), ItemType = FlowItemType.Info }, module);
            source.AddLine(new FlowLine { Id = "l", FromItemId = "a", ToItemId = "b", FromDirection = DirectionLocation.Right, ToDirection = DirectionLocation.Left, BrokenOffset = 8 });
            string file = Path.GetTempFileName();
            source.Save(file);

            FlowChart chart = new FlowChart();
            using (UiHost.Show(chart))
            {
                ListView list = (ListView)chart.Controls[0];
                chart.Load(file);
                FlowItem a = chart.Items.Single(p => p.Id == "a"), b = chart.Items.Single(p => p.Id == "b");
                FlowLine line = chart.Lines.Single();
                // "b" was added to the module directly, so it has no group.
                Assert.Equal(new object[] { "1.0", "g", "m", null, "m", 2, FlowItemType.Info },
                    new object[] { chart.Version, a.Group.Id, a.Module.Id, b.Group, b.Module.Id, a.SumNumber, b.ItemType });
                // After loading, the group holds the same module instance as the chart, not an
                // equal copy.
                Assert.Same(chart.Modules.Single(), chart.Groups.Single().Module);
                Assert.Equal(new object[] { a, b, 8 }, new object[] { line.FromItem, line.ToItem, line.BrokenOffset });
                Assert.Equal(2, list.Items.Count);

                // The arrow is drawn over the tiles and its polyline kept for hit tests.
                list.Invalidate();
                // Points are only filled while painting, so the test pumps messages until at least
                // a start and an end exist.
                Assert.True(UiHost.Pump(2000, () => line.Points.Count >= 2));

                chart.ClearGraphics();
                // ClearGraphics empties the list as well as the chart.
                Assert.Empty(list.Items);
            }
            File.Delete(file);
        }

        [Fact]
        public void AShownChartShowsEveryTileInItsOwnPlaceAndLoadsIntoIt()
        {
            FlowChart chart = new FlowChart();
            FlowModule module = new FlowModule { Id = "m" };
            // Items are added right to left (i3 first), so the checks below prove the order comes
            // from the grid and not from insertion.
            for (int i = 0; i < 4; i++)
                chart.AddItem(new FlowItem { Id = "i" + (3 - i), Text = "T", GridLocation = new Point(3 - i, 0) }, module);
            string file = Path.GetTempFileName();
            chart.Save(file);
            using (UiHost.Show(chart))
            {
                ListView list = (ListView)chart.Controls[0];
                // The second pass repeats the checks after clearing and loading into the chart
                // that is already shown.
                for (int pass = 0; pass < 2; pass++)
                {
                    // Every item is a list item, left to right in grid order, each in a place of its own.
                    Assert.Equal(chart.Items.Select(p => p.ViewItem).OrderBy(i => i.Index), list.Items.Cast<ListViewItem>());
                    Assert.Equal(new[] { "i0", "i1", "i2", "i3" }, chart.Items.OrderBy(p => p.ViewItem.Bounds.X).Select(p => p.Id));
                    // Four distinct X values mean no two tiles share a place.
                    Assert.Equal(4, chart.Items.Select(p => p.ViewItem.Bounds.X).Distinct().Count());
                    chart.ClearGraphics();
                    chart.Load(file);
                }
            }
            File.Delete(file);
        }

        [Fact]
        public void RedrawingAnItemWithoutATileYetOrNotInTheChartDoesNothing()
        {
            FlowChart chart = new FlowChart();
            FlowItem item = new FlowItem { Id = "a", Text = "A", GridLocation = new Point(0, 0) };
            chart.AddItem(item);
            // Before the chart is shown the item has no tile yet.
            Assert.Null(Record.Exception(() => chart.RedrawItem(item)));
            using (UiHost.Show(chart))
            {
                // Items the chart never received must be ignored too, alone or mixed with known
                // ones.
                Assert.Null(Record.Exception(() => chart.RedrawItem(new FlowItem { Id = "x" }, true)));
                Assert.Null(Record.Exception(() => chart.RedrawItems(new[] { item, new FlowItem { Id = "y" } })));
            }
        }

        [Fact]
        public void ItemTextOnASelectedTileBesideAnUnselectedOneIsPaintedOnceAndTheChartSettles()
        {
            FlowChart chart = new FlowChart();
            FlowItem a = new FlowItem { Id = "a", Text = "A", GridLocation = new Point(0, 0) };
            chart.AddItem(a);
            chart.AddItem(new FlowItem { Id = "b", Text = "B", GridLocation = new Point(1, 0) });
            ListView list = (ListView)chart.Controls[0];
            // ShowItemText is not public, so reflection turns it on to make the list paint its
            // text.
            list.GetType().GetProperty("ShowItemText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, true);
            list.ForeColor = Color.DarkBlue;
            using (UiHost.Show(chart))
            {
                a.ViewItem.Selected = true;
                a.ViewItem.Focused = true;
                list.Invalidate();
                int draws = 0;
                list.DrawItem += (s, e) => draws++;
                // Waits for the first paint, then allows 300 ms for follow-up paints before
                // counting.
                Assert.True(UiHost.Pump(2000, () => draws > 0));
                UiHost.Pump(300);
                draws = 0;
                UiHost.Pump(500);
                // No draws in the next 500 ms means painting does not queue another paint.
                Assert.Equal(0, draws);
                // Painting leaves the list's own colour alone: changing it would repaint the list again.
                Assert.Equal(Color.DarkBlue, list.ForeColor);
            }
        }

        [Fact]
        public void ArrowsAreRightAngledLinesFromOneSideIntoTheOther()
        {
            using (Bitmap bitmap = new Bitmap(300, 300))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Point[] straight = GraphicsHelper.DrawArrow(g, LineBrokenMode.Direct, new Point(10, 50), new Point(100, 50), "go",
                    DirectionLocation.Right, DirectionLocation.Left, 0, 0, false);
                // When the ends are level, the arrow is just its two end points.
                Assert.Equal(new[] { new Point(10, 50), new Point(100, 50) }, straight);

                Point[] elbow = GraphicsHelper.DrawArrow(g, LineBrokenMode.Direct, new Point(10, 10), new Point(100, 100), null,
                    DirectionLocation.Right, DirectionLocation.Top, 0, 0, 6, false);
                // Leaving right and entering from the top gives one corner, at the start's Y and
                // the end's X.
                Assert.Equal(new[] { new Point(10, 10), new Point(100, 10), new Point(100, 100) }, elbow);

                // Going back against the start side, Avoid routes round below (clockwise) the items.
                GraphicsHelper.DefaultItemSize = new Size(40, 40);
                Point[] detour = GraphicsHelper.DrawArrow(g, LineBrokenMode.Avoid, new Point(200, 150), new Point(50, 150), null,
                    DirectionLocation.Right, DirectionLocation.Left, 0, 0, 6, true);
                // X steps 6 past each end (206 and 44), and Y drops to 176 = 150 + 40/2 + 6, below
                // the items.
                Assert.Equal(new[] { new Point(200, 150), new Point(206, 150), new Point(206, 176), new Point(44, 176), new Point(44, 150), new Point(50, 150) }, detour);
                // Every segment must be horizontal or vertical.
                for (int i = 1; i < detour.Length; i++)
                    Assert.True(detour[i].X == detour[i - 1].X || detour[i].Y == detour[i - 1].Y);
            }
        }
    }
}
