// Stand-in for the DevExpress XtraEditors base controls (user control and group box with a caption):
// only the members the controls library calls, built on the closest WinForms classes.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>User control base of the library's composite controls.</summary>
    public partial class XtraUserControl : UserControl
    {
    }

    /// <summary>Arguments of <see cref="GroupControl.CustomDrawCaption"/>: the caption strip being painted.</summary>
    public class GroupCaptionCustomDrawEventArgs : EventArgs
    {
        public GroupCaptionCustomDrawEventArgs(Graphics graphics, Rectangle captionBounds)
        {
            Graphics = graphics;
            CaptionBounds = captionBounds;
        }

        public Graphics Graphics { get; private set; }

        public Rectangle CaptionBounds { get; private set; }
    }

    public delegate void GroupCaptionCustomDrawEventHandler(object sender, GroupCaptionCustomDrawEventArgs e);

    /// <summary>A panel with a caption strip (image and text) above its client area.</summary>
    public class GroupControl : PanelControl
    {
        private const int CaptionHeight = 23;
        private Image _captionImage;
        private bool _showCaption = true;

        public GroupControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            BorderStyle = BorderStyles.NoBorder;
            Padding = new Padding(2, CaptionHeight, 2, 2);
            BackColor = SystemColors.Window;
        }

        /// <summary>Whether the caption strip is shown; without it the client area starts at the top.</summary>
        public bool ShowCaption
        {
            get { return _showCaption; }
            set
            {
                _showCaption = value;
                Padding = new Padding(2, value ? CaptionHeight : 2, 2, 2);
                Invalidate();
            }
        }

        /// <summary>Raised while the caption is painted, after its background and before its image and text.</summary>
        public event GroupCaptionCustomDrawEventHandler CustomDrawCaption;

        public Image CaptionImage
        {
            get { return _captionImage; }
            set { _captionImage = value; Invalidate(); }
        }

        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_showCaption)
            {
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
                return;
            }
            Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
            using (Brush brush = new SolidBrush(SystemColors.Control))
                e.Graphics.FillRectangle(brush, caption);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, CaptionHeight - 1, Width, CaptionHeight - 1);
            if (CustomDrawCaption != null)
                CustomDrawCaption(this, new GroupCaptionCustomDrawEventArgs(e.Graphics, caption));
            int x = 4;
            if (_captionImage != null)
            {
                int size = Math.Min(_captionImage.Height, CaptionHeight - 4);
                e.Graphics.DrawImage(_captionImage, new Rectangle(x, (CaptionHeight - size) / 2, size, size));
                x += size + 4;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, 0, Width - x - 4, CaptionHeight), ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Border styles of the editors.</summary>
    public enum BorderStyles
    {
        Default,
        NoBorder
    }
}

// Namespaces the library's files name only in a using directive.
namespace DevExpress.XtraEditors.ViewInfo { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraEditors.Drawing { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraEditors.Popup { internal static class NamespaceAnchor { } }
