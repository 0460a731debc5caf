using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Torradex.Winform.Contorls.Navigation;
using Xunit;

namespace Torradex.Tests.Controls
{
    [Collection("WinForms")]
    public class NavigatorControlTests
    {
        [Fact]
        public void CodedItemsBecomeGroupsWithTreesThatOpenAndReportClicks()
        {
            NavigatorControl navigator = new NavigatorControl { Size = new Size(300, 400) };
            navigator.DataSource = new List<NavigatorItem>
            {
                new NavigatorItem { CodeValue = "01", Caption = "Documents" },
                new NavigatorItem { CodeValue = "0101", Caption = "Reports" },
                new NavigatorItem { CodeValue = "010101", Caption = "Monthly" },
                new NavigatorItem { CodeValue = "02", Caption = "People" },
                new NavigatorItem { CodeValue = "0201", Caption = "Staff" },
            };
            using (UiHost.Show(navigator, 300, 400))
            {
                List<NavigatorGroup> groups = navigator.Groups.OrderBy(g => g.Top).ToList();
                Assert.Equal(new[] { "Documents", "People" }, groups.Select(g => g.Caption));
                Assert.Equal(new[] { "0101", "010101" }, groups[0].Items.Select(i => i.CodeValue));
                Assert.Same(groups[0], navigator.ActivedGroup);
                Assert.Null(navigator.FindItemByCode("01"));
                NavigatorItem monthly = navigator.FindItemByCode("010101");

                List<string> events = new List<string>();
                navigator.ActivedItemChanged += (s, e) => events.Add("actived " + e.Item.Caption);
                navigator.ItemClick += (s, e) => events.Add("clicked " + e.Item.Caption);
                navigator.ActivedItem = monthly;
                Assert.Same(monthly, navigator.ActivedItem);

                // A click on a node's text reports its item.
                TreeList tree = (TreeList)groups[0].Controls[0].Controls[0];
                TreeListNode node = tree.Nodes.Single();
                UiHost.Raise(tree, "OnMouseClick", UiHost.Click(new Point(node.Bounds.X + 3, node.Bounds.Y + node.Bounds.Height / 2)));
                Assert.Equal(new[] { "actived Monthly", "clicked Reports" }, events);

                // A click on the header of the closed group opens it.
                UiHost.Raise(groups[1].Controls[0], "OnMouseClick", UiHost.Click(new Point(10, 5)));
                Assert.Same(groups[1], navigator.ActivedGroup);
                Assert.True(groups[1].Height > groups[0].Height);
            }
        }

        [Fact]
        public void AssigningTheDataSourceAgainReplacesTheGroups()
        {
            NavigatorControl navigator = new NavigatorControl { Size = new Size(300, 400) };
            navigator.DataSource = new List<NavigatorItem>
            {
                new NavigatorItem { CodeValue = "01", Caption = "Documents" },
                new NavigatorItem { CodeValue = "0101", Caption = "Reports" },
                new NavigatorItem { CodeValue = "02", Caption = "People" },
            };
            using (UiHost.Show(navigator, 300, 400))
            {
                navigator.DataSource = new List<NavigatorItem>
                {
                    new NavigatorItem { CodeValue = "01", Caption = "Documents" },
                    new NavigatorItem { CodeValue = "0101", Caption = "Reports" },
                    new NavigatorItem { CodeValue = "0102", Caption = "Letters" },
                    new NavigatorItem { CodeValue = "02", Caption = "People" },
                };
                UiHost.Pump(100);
                List<NavigatorGroup> groups = navigator.Groups.OrderBy(g => g.Top).ToList();
                Assert.Equal(new[] { "Documents", "People" }, groups.Select(g => g.Caption));
                Assert.Equal(new[] { "0101", "0102" }, groups[0].Items.Select(i => i.CodeValue));
                Assert.Equal(new[] { groups[0] }, navigator.Groups.Where(g => g.IsActived));
                Assert.Equal(400, groups.Sum(g => g.Height));
            }
        }
    }
}
