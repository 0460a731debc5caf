using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Chart;
using Torradex.Winform.Contorls.Components;
using Torradex.Winform.Contorls.Editor;
using Torradex.Winform.Contorls.Layout;
using Torradex.Winform.Contorls.Loader;
using Torradex.Winform.Contorls.Navigation;
using Torradex.Winform.Contorls.Util;

namespace Torradex.Examples
{
    static partial class Program
    {
        /// <summary>
        /// Opens one form with a tab per control, each filled with a little data; events are printed.
        /// "controls NAME" opens on the tab of that name.
        /// </summary>
        static partial void Controls(string[] args)
        {
            // Visual styles must be enabled before any control is created to take effect.
            Application.EnableVisualStyles();
            Form form = new Form { Text = "Torradex controls", Size = new Size(900, 600) };
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            form.Controls.Add(tabs);

            AddTab(tabs, "FlowChart", FlowChartExample);
            AddTab(tabs, "MetroView", MetroViewExample);
            AddTab(tabs, "DragListView", DragListViewExample);
            AddTab(tabs, "Navigator", NavigatorExample);
            AddTab(tabs, "LoadPanel", LoadPanelExample);
            AddTab(tabs, "AutoComplete", AutoCompleteExample);
            AddTab(tabs, "LabelEdit", LabelEditExample);
            AddTab(tabs, "FileManager", FileManagerExample);

            // args[0] names the example, so the tab name is args[1]. The match is exact and
            // case-sensitive, and with no match the first tab stays selected.
            if (args.Length > 1)
            {
                foreach (TabPage page in tabs.TabPages)
                {
                    if (page.Text == args[1]) tabs.SelectedTab = page;
                }
            }
            Application.Run(form);
        }

        /// <summary>Adds a tab holding the control that <paramref name="create"/> makes, docked to fill it.</summary>
        static void AddTab(TabControl tabs, string title, Func<Control> create)
        {
            TabPage page = new TabPage(title);
            Control control = create();
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabs.TabPages.Add(page);
        }

        static Control FlowChartExample()
        {
            FlowChart chart = new FlowChart();
            FlowModule module = new FlowModule { Id = "m1", Text = "Order", HeadDirection = DirectionLocation.Left };
            FlowGroup group = new FlowGroup { Id = "g1", Text = "Review", HeadDirection = DirectionLocation.Top };
            chart.AddGroup(group, module);
            string[] steps = { "Draft", "Check", "Approve", "Ship" };
            for (int i = 0; i < steps.Length; i++)
            {
                FlowItem item = new FlowItem { Id = "i" + i, Text = steps[i], GridLocation = new Point(i, 0), ToolTipText = steps[i] };
                if (i == 1) item.SumNumber = 3;
                if (i == 2) item.ItemType = FlowItemType.Configurable;
                // Check and Approve go into the Review group. Draft and Ship sit directly in the
                // module.
                if (i == 1 || i == 2) chart.AddItem(item, group); else chart.AddItem(item, module);
                if (i > 0)
                {
                    // Each line joins the previous step to this one by id, so ids here must follow
                    // the "i" + index pattern used above.
                    chart.AddLine(new FlowLine { Id = "l" + i, FromItemId = "i" + (i - 1), ToItemId = "i" + i,
                        FromDirection = DirectionLocation.Right, ToDirection = DirectionLocation.Left });
                }
            }
            // Lines were added with ids only, so their item references are filled in once every
            // item exists. List.Find leaves null for an id with no item.
            foreach (FlowLine line in chart.Lines)
            {
                line.FromItem = chart.Items.Find(p => p.Id == line.FromItemId);
                line.ToItem = chart.Items.Find(p => p.Id == line.ToItemId);
            }
            chart.ShowToolTip = true;
            chart.ItemClick += (s, e) => Console.WriteLine("flow chart: clicked " + e.Item.Text);
            // The file is overwritten every time the form opens.
            string file = Path.Combine(Path.GetTempPath(), "torradex-flow.xml");
            chart.Save(file);
            Console.WriteLine("flow chart: saved to " + file);
            return chart;
        }

        static Control MetroViewExample()
        {
            MetroView view = new MetroView { ShowGroup = true, HotTrack = true, ShowPopup = true, AllowDrop = true };
            MetroViewGroup work = new MetroViewGroup { Text = "Work" };
            MetroViewGroup home = new MetroViewGroup { Text = "Home" };
            view.Groups.Add(work);
            view.Groups.Add(home);
            string[] labels = { "Mail", "Calendar", "Tasks", "Notes", "Photos", "Music" };
            for (int i = 0; i < labels.Length; i++)
            {
                Bitmap image = new Bitmap(32, 32);
                // i runs from 0 to 5, so red goes from 60 to 210 and blue from 200 to 75, all
                // within 0–255. For i = 5 this gives (210, 120, 75).
                using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.FromArgb(60 + 30 * i, 120, 200 - 25 * i));
                MetroViewItem item = new MetroViewItem { Label = labels[i], Image = image, Group = i < 3 ? work : home, ToolTipText = labels[i] };
                // Mail and Notes (i = 0 and 3) span three columns.
                if (i % 3 == 0) item.ColSpan = 3;
                item.SubItems.Add(new MetroViewSubItem { Text = "<b>" + (i + 1) + "</b> new", AllowHtmlText = true });
                item.SubItems.Add(new MetroViewSubItem { Text = "open " + labels[i].ToLower() });
                view.Items.Add(item);
            }
            view.ItemClick += (s, e) => Console.WriteLine("metro view: clicked " + e.Item.Label);
            // The event can arrive without a sub-item, so null is printed as empty text.
            view.SubItemClick += (s, e) => Console.WriteLine("metro view: sub-item " + (e.SubItem == null ? "" : e.SubItem.Text));
            view.SelectItemChanged += (s, e) => Console.WriteLine("metro view: selected " + (e.Item == null ? "none" : e.Item.Label));
            return view;
        }

        static Control DragListViewExample()
        {
            DragListView list = new DragListView { View = View.List };
            foreach (string name in new[] { "first", "second", "third", "fourth", "fifth" })
                list.Items.Add(name);
            // The cast assumes the drag data holds a ListViewItem.
            list.ItemDragging += (s, e) => Console.WriteLine("drag list: dragging " + ((ListViewItem)e.Data.GetData(typeof(ListViewItem))).Text);
            return list;
        }

        static Control NavigatorExample()
        {
            NavigatorControl navigator = new NavigatorControl { Size = new Size(300, 500) };
            // Codes here grow by two digits per level, so "0101" sits under "01".
            navigator.DataSource = new List<NavigatorItem>
            {
                new NavigatorItem { CodeValue = "01", Caption = "Documents" },
                new NavigatorItem { CodeValue = "0101", Caption = "Reports" },
                new NavigatorItem { CodeValue = "010101", Caption = "Monthly" },
                new NavigatorItem { CodeValue = "0102", Caption = "Letters" },
                new NavigatorItem { CodeValue = "02", Caption = "People" },
                new NavigatorItem { CodeValue = "0201", Caption = "Staff" },
                new NavigatorItem { CodeValue = "0202", Caption = "Customers" },
            };
            navigator.ItemClick += (s, e) => Console.WriteLine("navigator: clicked " + e.Item.Caption);
            navigator.ActivedItem = navigator.FindItemByCode("0101");
            return navigator;
        }

        static Control LoadPanelExample()
        {
            ListLoadPanel panel = new ListLoadPanel();
            panel.LoadData += (s, e) =>
            {
                // This blocks the thread raising LoadData for 1.5 s to imitate a slow source.
                Thread.Sleep(1500);
                e.DataSource = new[] { "loaded on a worker for " + e.SourceId, "at " + DateTime.Now.ToLongTimeString() };
            };
            // Loading starts only after the panel has a window handle.
            panel.HandleCreated += (s, e) => panel.GetDataAsync("source-1");
            return panel;
        }

        static Control AutoCompleteExample()
        {
            UserControl host = new UserControl();
            TextBox box = new TextBox { Location = new Point(20, 20), Width = 260 };
            host.Controls.Add(box);
            string[] cities = { "Beijing", "Berlin", "Bern", "Boston", "Brasilia", "Madrid", "Manila", "Moscow", "Paris", "Prague" };
            // The container is set before the edit control, which puts the popup into it.
            AutoComplete auto = new AutoComplete { ContainerControl = host, EditControl = box, HeaderText = "Cities", FooterText = "Enter picks, Esc closes" };
            // Candidates are lower-cased but e.Text is not, so "bo" matches Boston while "Bo"
            // matches nothing.
            auto.Query += (s, e) => e.DataSource = Array.FindAll(cities, c => c.ToLower().StartsWith(e.Text));
            auto.ItemSelected += (s, e) =>
            {
                Console.WriteLine("auto complete: picked " + e.Text);
                box.Text = e.Text;
                auto.Hide();
            };
            return host;
        }

        static Control LabelEditExample()
        {
            Panel host = new Panel();
            LabelEdit name = new LabelEdit { Location = new Point(20, 20), Width = 260, Text = "Click to rename", HotTrackOnHover = true };
            // Validating fires when focus leaves the edit. The plain TextBox below gives focus
            // somewhere to go.
            name.Validating += (s, e) => Console.WriteLine("label edit: " + name.Text);
            LabelEdit locked = new LabelEdit { Location = new Point(20, 60), Width = 260, Text = "Read-only caption", HotTrackOnHover = true, ReadOnly = true };
            host.Controls.Add(name);
            host.Controls.Add(locked);
            host.Controls.Add(new TextBox { Location = new Point(20, 100), Width = 260 });
            return host;
        }

        /// <summary>A loading panel that lists what its LoadData handler returns.</summary>
        class ListLoadPanel : LoadPanelContainer
        {
            readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

            public ListLoadPanel()
            {
                Controls.Add(list);
            }

            protected override void OnExecCompleted(EventArgs e)
            {
                base.OnExecCompleted(e);
                // The cast assumes the completed event carries the load arguments that the
                // LoadData handler filled.
                list.DataSource = ((DockPanelControlLoadDataEventArgs)e).DataSource;
                Console.WriteLine("load panel: loaded " + list.Items.Count + " row(s)");
            }
        }
    }
}
