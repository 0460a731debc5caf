// Stand-in for the DevExpress docking panels (DevExpress.XtraBars.Docking): a dock panel is a panel docked to one
// side of its form, with a caption strip; auto-hidden, it shrinks to its caption and a click on the caption opens
// or closes it. Only the members the controls library calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking.Helpers
{
    public enum DockMode { Standard, VS2005 }
}

namespace DevExpress.XtraBars.Docking
{
    using DevExpress.XtraBars.Docking.Helpers;

    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

    public enum DockVisibility { Visible, Hidden, AutoHide }

    public class DockingOptions
    {
        public bool FloatOnDblClick { get; set; }
        public bool HideImmediatelyOnAutoHide { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowMaximizeButton { get; set; }
    }

    public class DockPanelOptions
    {
        public bool AllowDockFill { get; set; }
        public bool AllowDockLeft { get; set; }
        public bool AllowDockRight { get; set; }
        public bool AllowDockTop { get; set; }
        public bool AllowFloating { get; set; }
        public bool FloatOnDblClick { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowMaximizeButton { get; set; }
    }

    /// <summary>Keeps a form's dock panels.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        public DockManager()
        {
            DockingOptions = new DockingOptions();
            RootPanels = new List<DockPanel>();
            TopZIndexControls = new List<string>();
        }

        public BarAndDockingController Controller { get; set; }
        public DockingOptions DockingOptions { get; private set; }
        public DockMode DockMode { get; set; }
        public ContainerControl Form { get; set; }
        public List<DockPanel> RootPanels { get; private set; }
        public List<string> TopZIndexControls { get; private set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>The client area of a dock panel.</summary>
    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = System.Windows.Forms.DockStyle.Fill; }
    }

    /// <summary>A panel docked to one side, with a caption strip.</summary>
    public class DockPanel : Panel
    {
        private const int CaptionHeight = 20;
        private DockingStyle _dock = DockingStyle.Float;
        private DockVisibility _visibility = DockVisibility.Visible;
        private bool _expanded = true;
        private Size _originalSize;

        public DockPanel()
        {
            Options = new DockPanelOptions();
            Padding = new Padding(0, CaptionHeight, 0, 0);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public Guid ID { get; set; }

        public DockPanelOptions Options { get; private set; }

        public Size OriginalSize
        {
            get { return _originalSize; }
            set { _originalSize = value; }
        }

        public new DockingStyle Dock
        {
            get { return _dock; }
            set
            {
                _dock = value;
                // Float maps to no docking, so the panel stays in its parent at its own bounds; in
                // DevExpress a floating panel moves to its own floating window.
                base.Dock = value == DockingStyle.Top ? System.Windows.Forms.DockStyle.Top
                    : value == DockingStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom
                    : value == DockingStyle.Left ? System.Windows.Forms.DockStyle.Left
                    : value == DockingStyle.Right ? System.Windows.Forms.DockStyle.Right
                    : value == DockingStyle.Fill ? System.Windows.Forms.DockStyle.Fill : System.Windows.Forms.DockStyle.None;
            }
        }

        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Invalidate(); }
        }

        /// <summary>Shown, hidden, or auto-hidden (only the caption until it is clicked).</summary>
        public DockVisibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                // AutoHide keeps the panel in place at caption size; in DevExpress it moves to a
                // tab at the form's edge.
                Visible = value != DockVisibility.Hidden;
                Expand(value == DockVisibility.Visible);
            }
        }

        private void Expand(bool expanded)
        {
            if (expanded == _expanded) return;
            if (!expanded) _originalSize = Size;
            _expanded = expanded;
            bool vertical = _dock == DockingStyle.Top || _dock == DockingStyle.Bottom;
            if (vertical) Height = expanded ? Math.Max(_originalSize.Height, CaptionHeight) : CaptionHeight;
            else Width = expanded ? Math.Max(_originalSize.Width, CaptionHeight) : CaptionHeight;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (_visibility == DockVisibility.AutoHide && e.Y < CaptionHeight) Expand(!_expanded);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.Control, caption);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, CaptionHeight - 1, Width, CaptionHeight - 1);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 0, Width - 8, CaptionHeight), ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
