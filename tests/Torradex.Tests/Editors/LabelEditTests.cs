using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Torradex.Tests.Controls;
using Torradex.Winform.Contorls.Editor;
using Xunit;

namespace Torradex.Tests.Editors
{
    [Collection("WinForms")]
    public class LabelEditTests
    {
        static bool IsLabel(ButtonEdit editor)
        {
            return editor.Properties.TextEditStyle == TextEditStyles.HideTextEditor && editor.Properties.Buttons[0].Visible;
        }

        [Fact]
        public void FocusEditsAndEnterCommitsBackToTheLabel()
        {
            LabelEdit label = new LabelEdit { Text = "Report", HotTrackOnHover = true };
            string validated = null;
            label.Validating += (s, e) => validated = label.Text;
            Panel panel = new Panel();
            panel.Controls.Add(label);
            using (UiHost.Show(panel))
            {
                ButtonEdit editor = (ButtonEdit)label.Controls[0];
                Assert.True(IsLabel(editor));
                Assert.Equal("Report", editor.Properties.Buttons[0].Caption);

                editor.Focus();
                UiHost.Pump(100);
                Assert.Equal(TextEditStyles.Standard, editor.Properties.TextEditStyle);
                Assert.False(editor.ReadOnly);

                editor.Text = "Report 2";
                UiHost.Raise(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                UiHost.Pump(100);
                Assert.Equal("Report 2", validated);
                Assert.True(IsLabel(editor));
                Assert.Equal("Report 2", editor.Properties.Buttons[0].Caption);
            }
        }

        [Fact]
        public void ReadOnlyRefusesEditingAndACancelledValidationKeepsTheEditor()
        {
            LabelEdit locked = new LabelEdit { Text = "Fixed", HotTrackOnHover = true, ReadOnly = true };
            LabelEdit checkedEdit = new LabelEdit { Text = "", HotTrackOnHover = true };
            checkedEdit.Validating += (s, e) => e.Cancel = checkedEdit.Text.Length == 0;
            Panel panel = new Panel();
            panel.Controls.Add(locked);
            panel.Controls.Add(checkedEdit);
            using (UiHost.Show(panel))
            {
                ButtonEdit lockedEditor = (ButtonEdit)locked.Controls[0];
                lockedEditor.Focus();
                UiHost.Pump(100);
                Assert.True(lockedEditor.ReadOnly);

                ButtonEdit editor = (ButtonEdit)checkedEdit.Controls[0];
                editor.Focus();
                UiHost.Pump(100);
                UiHost.Raise(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                UiHost.Pump(100);
                Assert.Equal(TextEditStyles.Standard, editor.Properties.TextEditStyle);
            }
        }

        [Fact]
        public void EditingKeepsTheAlignment()
        {
            LabelEdit label = new LabelEdit { Text = "Total", HotTrackOnHover = true, TextAlign = HorizontalAlignment.Right };
            Panel panel = new Panel();
            panel.Controls.Add(label);
            using (UiHost.Show(panel))
            {
                ButtonEdit editor = (ButtonEdit)label.Controls[0];
                editor.Focus();
                UiHost.Pump(100);
                Assert.Equal(TextEditStyles.Standard, editor.Properties.TextEditStyle);
                Assert.Equal(HorzAlignment.Far, editor.Properties.Appearance.TextOptions.HAlignment);
            }
        }

        [Fact]
        public void ADisposedLabelNoLongerFollowsSkinChanges()
        {
            LabelEdit label = new LabelEdit { Text = "Gone" };
            Panel panel = new Panel();
            panel.Controls.Add(label);
            UiHost.Show(panel).Dispose();
            Assert.True(label.IsDisposed);

            Delegate handlers = (Delegate)typeof(UserLookAndFeel).GetField("StyleChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UserLookAndFeel.Default);
            Assert.DoesNotContain(label, (handlers == null ? new Delegate[0] : handlers.GetInvocationList()).Select(d => d.Target));
        }
    }
}
