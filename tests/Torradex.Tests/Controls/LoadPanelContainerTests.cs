using System;
using System.Threading;
using System.Windows.Forms;
using Torradex.Winform.Contorls.Loader;
using Xunit;

namespace Torradex.Tests.Controls
{
    /// <summary>
    /// Shares the serial WinForms collection, so no other UI test runs alongside.
    /// </summary>
    [Collection("WinForms")]
    public class LoadPanelContainerTests
    {
        /// <summary>A panel that keeps what its loads hand on, as FileManager and CommentControl do.</summary>
        class TestPanel : LoadPanelContainer
        {
            public object Loaded;
            public int Completed;

            public Control Layer { get { return Controls[0]; } }

            protected override void OnExecCompleted(EventArgs e)
            {
                // The completed event carries the load's arguments, and DataSource holds the
                // handler's result.
                Loaded = ((DockPanelControlLoadDataEventArgs)e).DataSource;
                Completed++;
            }
        }

        [Fact]
        public void GetDataHandsTheHandlersResultOnAndRefreshRepeatsIt()
        {
            TestPanel panel = new TestPanel();
            int calls = 0;
            // DataSource arrives as the array of extra GetData arguments, and the handler replaces
            // it with its result.
            panel.LoadData += (s, e) => e.DataSource = e.SourceId + ":" + ((object[])e.DataSource)[0] + ":" + ++calls;
            using (UiHost.Show(panel))
            {
                panel.GetData("files", 7);
                Assert.Equal("files:7:1", panel.Loaded);
                // A synchronous load hides the covering layer once it completes.
                Assert.False(panel.Layer.Visible);
                // Refresh reuses the source id and arguments, so only the call count changes.
                panel.RefreshData(false);
                Assert.Equal(new object[] { "files:7:2", "files" }, new object[] { panel.Loaded, panel.SourceId });
            }
        }

        [Fact]
        public void GetDataAsyncCoversThePanelWhileTheHandlerRunsOnAWorker()
        {
            TestPanel panel = new TestPanel();
            ManualResetEvent release = new ManualResetEvent(false);
            int handlerThread = 0;
            // The handler blocks until released, so the layer can be checked while it runs; the 5
            // s wait keeps a failed test from hanging.
            panel.LoadData += (s, e) => { handlerThread = Thread.CurrentThread.ManagedThreadId; release.WaitOne(5000); e.DataSource = "done"; };
            using (UiHost.Show(panel))
            {
                panel.GetDataAsync("files");
                // The layer is already showing when GetDataAsync returns.
                Assert.True(panel.Layer.Visible);
                release.Set();
                // Completion is reported on the UI thread, so the test pumps messages until it
                // arrives.
                Assert.True(UiHost.Pump(5000, () => panel.Completed == 1));
                Assert.Equal("done", panel.Loaded);
                Assert.False(panel.Layer.Visible);
                Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, handlerThread);
            }
        }

        [Fact]
        public void AFailingAsyncHandlersErrorReachesTheUiThread()
        {
            TestPanel panel = new TestPanel();
            panel.LoadData += (s, e) => { throw new InvalidOperationException("no server"); };
            Exception caught = null;
            ThreadExceptionEventHandler handler = (s, e) => caught = e.Exception;
            Application.ThreadException += handler;
            try
            {
                using (UiHost.Show(panel))
                {
                    panel.GetDataAsync("files");
                    Assert.True(UiHost.Pump(5000, () => caught != null));
                    // The exception may arrive wrapped, so the base exception is compared.
                    Assert.Equal("no server", caught.GetBaseException().Message);
                    // A failed load never raises the completed handler, yet it still hides the
                    // layer.
                    Assert.Equal(0, panel.Completed);
                    Assert.False(panel.Layer.Visible);
                }
            }
            finally
            {
                // Application.ThreadException is static, so the handler must be removed even when
                // an assertion fails.
                Application.ThreadException -= handler;
            }
        }
    }
}
