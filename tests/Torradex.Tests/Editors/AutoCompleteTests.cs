using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Torradex.Tests.Controls;
using Torradex.Winform.Contorls.Components;
using Xunit;

namespace Torradex.Tests.Editors
{
    [Collection("WinForms")]
    public class AutoCompleteTests
    {
        static readonly string[] Cities = { "Beijing", "Berlin", "Bern", "Madrid" };

        readonly UserControl host = new UserControl();
        readonly TextBox box = new TextBox();
        readonly AutoComplete auto;
        readonly List<string> queried = new List<string>();

        public AutoCompleteTests()
        {
            host.Controls.Add(box);
            auto = new AutoComplete { ContainerControl = host, EditControl = box };
        }

        AutoCompleteControl Popup { get { return host.Controls.OfType<AutoCompleteControl>().Single(); } }

        ListBox List { get { return Popup.Controls[0].Controls.OfType<ListBox>().Single(); } }

        /// <summary>Types text into the edit control as a user would: the text changes, then the key goes by.</summary>
        void Type(string text, Keys key = Keys.A)
        {
            box.Text = text;
            Key(key);
        }

        void Key(Keys key)
        {
            UiHost.Raise(box, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(key));
        }

        [Fact]
        public void QueryRunsOnAWorkerAfterThePauseAndEnterPicksTheSelectedResult()
        {
            int uiThread = Thread.CurrentThread.ManagedThreadId, queryThread = uiThread;
            auto.Query += (s, e) =>
            {
                queryThread = Thread.CurrentThread.ManagedThreadId;
                queried.Add(e.Text);
                e.DataSource = Cities.Where(c => c.ToLower().StartsWith(e.Text)).ToArray();
            };
            AutoCompleteItemEventArgs picked = null;
            auto.ItemSelected += (s, e) => picked = e;
            using (UiHost.Show(host))
            {
                Type("BE");
                Assert.False(Popup.Visible);
                Assert.True(UiHost.Pump(3000, () => Popup.Visible));
                Assert.Equal(new[] { "be" }, queried);
                Assert.NotEqual(uiThread, queryThread);
                Assert.Equal(new[] { "Beijing", "Berlin", "Bern" }, List.Items.Cast<string>());
                Assert.True(Popup.Top >= box.Bottom);

                Key(Keys.Down);
                Key(Keys.Return);
                Assert.Equal("Berlin", picked.Text);
                Key(Keys.Escape);
                Assert.False(Popup.Visible);

                // Empty text hides the list; the same text again comes from the cache, not from a new query.
                Type("");
                UiHost.Pump(600);
                Type("be");
                Assert.True(UiHost.Pump(3000, () => Popup.Visible));
                Assert.Equal(new[] { "be" }, queried);
            }
        }

        [Fact]
        public void TextTypedWhileAQueryRunsIsQueriedAfterIt()
        {
            AutoResetEvent release = new AutoResetEvent(false);
            string blocking = "b";
            auto.Query += (s, e) =>
            {
                lock (queried) queried.Add(e.Text);
                if (e.Text == blocking) release.WaitOne(5000);
                e.DataSource = Cities.Where(c => c.ToLower().StartsWith(e.Text)).ToArray();
            };
            Func<int, bool> queriedCount = n => { lock (queried) return queried.Count == n; };
            using (UiHost.Show(host))
            {
                // The pause ends while the query runs.
                Type("b");
                Assert.True(UiHost.Pump(3000, () => queriedCount(1)));
                Type("ber");
                UiHost.Pump(600);
                release.Set();
                Assert.True(UiHost.Pump(3000, () => Popup.Visible && List.Items.Count == 2));

                // The query ends before the pause does.
                blocking = "be";
                Type("be");
                Assert.True(UiHost.Pump(3000, () => queriedCount(3)));
                Type("bei");
                release.Set();
                Assert.True(UiHost.Pump(3000, () => Popup.Visible && List.Items.Count == 1));
                Assert.Equal(new[] { "b", "ber", "be", "bei" }, queried);
            }
        }

        [Fact]
        public void LeavingAnEditControlSetWithoutAContainerHidesTheResults()
        {
            auto.Query += (s, e) => e.DataSource = Cities;
            TextBox other = new TextBox();
            host.Controls.Add(other);
            using (UiHost.Show(host))
            {
                Type("m");
                Assert.True(UiHost.Pump(3000, () => Popup.Visible));
                AutoCompleteControl popup = Popup;
                auto.ContainerControl = null;
                auto.EditControl = other;
                UiHost.Raise(other, "OnLeave", EventArgs.Empty);
                Assert.False(popup.Visible);
            }
        }

        [Fact]
        public void ShortTextIsNotQueriedAndAnEmptyResultShowsNoList()
        {
            auto.MinCharacters = 1;
            auto.Query += (s, e) => { queried.Add(e.Text); e.DataSource = new string[0]; };
            using (UiHost.Show(host))
            {
                Type("x");
                UiHost.Pump(600);
                Assert.Empty(queried);
                Type("xy");
                Assert.True(UiHost.Pump(3000, () => queried.Count == 1));
                UiHost.Pump(200);
                Assert.False(Popup.Visible);
            }
        }
    }
}
