using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Torradex.Tests.Controls
{
    /// <summary>WinForms tests share one thread at a time: they run in this collection.</summary>
    [CollectionDefinition("WinForms", DisableParallelization = true)]
    public class WinFormsCollection { }

    /// <summary>Shows controls on a form under the test display and drives their events.</summary>
    static class UiHost
    {
        public static Form Show(Control control, int width = 600, int height = 400)
        {
            // Completions of background work come back to this thread through its message loop.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Form form = new Form { ClientSize = new Size(width, height), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Pump(100);
            return form;
        }

        /// <summary>Processes window messages until <paramref name="until"/> holds or the time is up.</summary>
        public static bool Pump(int milliseconds, Func<bool> until = null)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                if (until != null && until()) return true;
                Thread.Sleep(10);
            }
            Application.DoEvents();
            return until != null && until();
        }

        /// <summary>Calls a protected On... method of a control, as its window would on user input.</summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            Type type = control.GetType();
            MethodInfo info = null;
            for (; info == null && type != null; type = type.BaseType)
                info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { e.GetType() }, null);
            info.Invoke(control, new object[] { e });
        }

        public static MouseEventArgs Click(Point point)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0);
        }
    }
}
