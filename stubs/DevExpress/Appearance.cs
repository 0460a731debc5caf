// Stand-in for the DevExpress appearance and text-drawing helpers (DevExpress.Utils): an appearance is a bag of
// colours, font and text options that the stand-in controls apply to their WinForms base; text is drawn with
// TextRenderer. Only the members the controls library calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum VertAlignment { Default, Top, Center, Bottom }

    public enum WordWrap { Default, Wrap, NoWrap }

    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

    /// <summary>Which of an appearance's values are used instead of the control's defaults.</summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>How text is placed in its bounds.</summary>
    public class TextOptions
    {
        private readonly AppearanceObject _owner;
        private HorzAlignment _hAlignment;
        private VertAlignment _vAlignment;
        private WordWrap _wordWrap;
        private Trimming _trimming;

        public TextOptions(AppearanceObject appearance)
        {
            if (appearance == null) return;
            _hAlignment = appearance.TextOptions.HAlignment;
            _vAlignment = appearance.TextOptions.VAlignment;
            _wordWrap = appearance.TextOptions.WordWrap;
            _trimming = appearance.TextOptions.Trimming;
        }

        internal TextOptions(AppearanceObject owner, bool owned) { _owner = owner; }

        public HorzAlignment HAlignment { get { return _hAlignment; } set { _hAlignment = value; Changed(); } }
        public VertAlignment VAlignment { get { return _vAlignment; } set { _vAlignment = value; Changed(); } }
        public WordWrap WordWrap { get { return _wordWrap; } set { _wordWrap = value; Changed(); } }
        public Trimming Trimming { get { return _trimming; } set { _trimming = value; Changed(); } }

        private void Changed()
        {
            if (_owner != null) _owner.OnChanged();
        }

        internal void Reset() { _hAlignment = 0; _vAlignment = 0; _wordWrap = 0; _trimming = 0; }

        /// <summary>TextRenderer flags for these options.</summary>
        public TextFormatFlags GetFlags()
        {
            TextFormatFlags flags = TextFormatFlags.NoPrefix;
            if (_hAlignment == HorzAlignment.Center) flags |= TextFormatFlags.HorizontalCenter;
            else if (_hAlignment == HorzAlignment.Far) flags |= TextFormatFlags.Right;
            if (_vAlignment == VertAlignment.Center || _vAlignment == VertAlignment.Default) flags |= TextFormatFlags.VerticalCenter;
            else if (_vAlignment == VertAlignment.Bottom) flags |= TextFormatFlags.Bottom;
            if (_wordWrap == WordWrap.Wrap) flags |= TextFormatFlags.WordBreak;
            else flags |= TextFormatFlags.SingleLine;
            if (_trimming == Trimming.EllipsisCharacter || _trimming == Trimming.EllipsisWord) flags |= TextFormatFlags.EndEllipsis;
            else if (_trimming == Trimming.EllipsisPath) flags |= TextFormatFlags.PathEllipsis;
            return flags;
        }

        /// <summary>The content alignment for these options.</summary>
        public ContentAlignment GetContentAlignment()
        {
            int col = _hAlignment == HorzAlignment.Center ? 1 : _hAlignment == HorzAlignment.Far ? 2 : 0;
            int row = _vAlignment == VertAlignment.Top ? 0 : _vAlignment == VertAlignment.Bottom ? 2 : 1;
            return (ContentAlignment)(1 << (row * 4 + col));
        }
    }

    /// <summary>Colours, font and text options of a control or one of its parts.</summary>
    public class AppearanceObject
    {
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        private Font _font;

        public AppearanceObject()
        {
            Options = new AppearanceOptions();
            TextOptions = new TextOptions(this, true);
        }

        /// <summary>Raised when a value changes, so the owner control can apply it.</summary>
        public event EventHandler Changed;

        public AppearanceOptions Options { get; private set; }

        public TextOptions TextOptions { get; private set; }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); }
        }

        public Font Font
        {
            get { return _font ?? Control.DefaultFont; }
            set { _font = value; Options.UseFont = value != null; OnChanged(); }
        }

        /// <summary>Back to the defaults: no colour, font or text option of its own.</summary>
        public void Reset()
        {
            _backColor = Color.Empty;
            _foreColor = Color.Empty;
            _font = null;
            Options.UseBackColor = Options.UseForeColor = Options.UseFont = Options.UseTextOptions = false;
            TextOptions.Reset();
            OnChanged();
        }

        internal void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>A graphics surface with cached brushes; here only the graphics itself.</summary>
    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }

        public Graphics Graphics { get; private set; }
    }
}

namespace DevExpress.Utils.Text
{
    using DevExpress.Utils.Drawing;

    /// <summary>Draws text with an appearance's font and colour and the given text options.</summary>
    public class StringPainter
    {
        private static readonly StringPainter _default = new StringPainter();

        public static StringPainter Default { get { return _default; } }

        public void DrawString(GraphicsCache cache, AppearanceObject appearance, string text, Rectangle bounds, TextOptions options)
        {
            Color color = appearance.ForeColor.IsEmpty ? SystemColors.ControlText : appearance.ForeColor;
            TextRenderer.DrawText(cache.Graphics, text, appearance.Font, bounds, color, options.GetFlags());
        }
    }
}
