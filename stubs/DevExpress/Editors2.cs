// Stand-in for the DevExpress XtraEditors controls (labels, panels, pictures, progress bars, buttons, text, combo,
// list and radio editors), their Properties (repository items) and the editor helper types. Each control derives
// from its closest WinForms class and applies its appearance to it. Only the members the controls library calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class XtraUserControl
    {
        private AppearanceObject _appearance;

        /// <summary>The control's appearance; its back colour is applied to the control.</summary>
        public AppearanceObject Appearance
        {
            get
            {
                if (_appearance == null)
                {
                    _appearance = new AppearanceObject();
                    _appearance.Changed += (s, e) => { if (_appearance.Options.UseBackColor) BackColor = _appearance.BackColor; };
                }
                return _appearance;
            }
        }
    }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    /// <summary>A label whose appearance sets its font, colour and alignment; it can draw a line instead of text.</summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode _autoSizeMode = LabelAutoSizeMode.Default;
        private bool _lineVisible;
        private readonly ToolTip _toolTip = new ToolTip();
        private string _toolTipText;

        public LabelControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => ApplyAppearance();
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; private set; }

        /// <summary>Horizontal: the width follows the text; Vertical: the height follows the wrapped text; None: fixed.</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            set
            {
                _autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
                FitHeight();
            }
        }

        public bool LineVisible
        {
            get { return _lineVisible; }
            set { _lineVisible = value; Invalidate(); }
        }

        public string ToolTip
        {
            get { return _toolTipText; }
            set { _toolTipText = value; _toolTip.SetToolTip(this, value); }
        }

        private void ApplyAppearance()
        {
            if (Appearance.Options.UseFont) Font = Appearance.Font;
            if (!Appearance.ForeColor.IsEmpty) ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
            TextAlign = Appearance.TextOptions.GetContentAlignment();
            FitHeight();
        }

        private void FitHeight()
        {
            if (_autoSizeMode != LabelAutoSizeMode.Vertical || Width <= 0) return;
            TextFormatFlags flags = TextFormatFlags.WordBreak;
            int height = TextRenderer.MeasureText(Text ?? string.Empty, Font, new Size(Width, int.MaxValue), flags).Height;
            if (Dock != DockStyle.Fill && Dock != DockStyle.Left && Dock != DockStyle.Right) Height = Math.Max(height, 1);
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }

        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); FitHeight(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Only the line is drawn, with no text; in DevExpress the line is drawn beside the
            // label's text.
            if (_lineVisible)
            {
                int y = Height / 2;
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
                return;
            }
            base.OnPaint(e);
        }
    }

    /// <summary>A panel with an editor border style and an appearance.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles _borderStyle = BorderStyles.Default;

        public PanelControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => { if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor; };
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public AppearanceObject Appearance { get; private set; }

        public new BorderStyles BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>A button with an image beside its text.</summary>
    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }
    }

    /// <summary>A picture box whose EditValue is its image.</summary>
    public class PictureEdit : PictureBox
    {
        private readonly ToolTip _toolTip = new ToolTip();
        private string _toolTipText;

        public PictureEdit()
        {
            Properties = new RepositoryItemPictureEdit();
            Properties.Appearance.Changed += (s, e) => { if (Properties.Appearance.Options.UseBackColor) BackColor = Properties.Appearance.BackColor; };
            SizeMode = PictureBoxSizeMode.CenterImage;
        }

        public RepositoryItemPictureEdit Properties { get; private set; }

        public object EditValue
        {
            get { return Image; }
            // Only an Image is shown, and any other value, such as image bytes, clears the
            // picture; DevExpress also loads an image from a byte array.
            set { Image = value as Image; }
        }

        public string ToolTip
        {
            get { return _toolTipText; }
            set { _toolTipText = value; _toolTip.SetToolTip(this, value); }
        }
    }

    /// <summary>A progress bar whose EditValue is its position in percent.</summary>
    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties = new RepositoryItemProgressBar();
        }

        public RepositoryItemProgressBar Properties { get; private set; }

        public object EditValue
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, Convert.ToInt32(value))); }
        }
    }

    /// <summary>A progress bar that shows activity with no position.</summary>
    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl()
        {
            Properties = new RepositoryItemMarqueeProgressBar();
            Style = ProgressBarStyle.Marquee;
        }

        public RepositoryItemMarqueeProgressBar Properties { get; private set; }

        public object EditValue { get; set; }
    }

    /// <summary>A text box. It keeps its own font and colour: a host that reads them back through its parent would recurse.</summary>
    public class TextEdit : TextBox
    {
        private Font _font;
        private Color _foreColor = Color.Empty;
        private ErrorProvider _errorProvider;
        private string _errorText;
        private BorderStyles _borderStyle = BorderStyles.Default;

        public TextEdit()
        {
            Properties = CreateProperties();
            Properties.Appearance.Changed += (s, e) => ApplyAppearance();
            Properties.Changed += (s, e) => OnPropertiesChanged();
        }

        protected virtual RepositoryItemTextEdit CreateProperties() { return new RepositoryItemTextEdit(); }

        public RepositoryItemTextEdit Properties { get; private set; }

        public override Font Font
        {
            get { return _font ?? Control.DefaultFont; }
            set { _font = value; base.Font = value; }
        }

        public override Color ForeColor
        {
            get { return _foreColor.IsEmpty ? SystemColors.WindowText : _foreColor; }
            set { _foreColor = value; base.ForeColor = value; }
        }

        public bool IsModified
        {
            get { return Modified; }
            set { Modified = value; }
        }

        public object EditValue
        {
            // This is always a string here: a value that is set is stored as its text, and null
            // reads back as an empty string. In DevExpress, EditValue keeps the object that was
            // set.
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        /// <summary>An error shown beside the editor; empty clears it.</summary>
        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                _errorText = value;
                if (_errorProvider == null) _errorProvider = new ErrorProvider();
                _errorProvider.SetError(this, value ?? string.Empty);
            }
        }

        public new BorderStyles BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            }
        }

        protected virtual void OnPropertiesChanged()
        {
            ReadOnly = Properties.ReadOnly;
        }

        private void ApplyAppearance()
        {
            AppearanceObject appearance = Properties.Appearance;
            if (appearance.Options.UseBackColor) BackColor = appearance.BackColor;
            else ResetBackColor();
            if (appearance.Options.UseTextOptions || appearance.TextOptions.HAlignment != HorzAlignment.Default)
                TextAlign = appearance.TextOptions.HAlignment == HorzAlignment.Far ? HorizontalAlignment.Right
                    : appearance.TextOptions.HAlignment == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
        }
    }

    /// <summary>
    /// A text box with editor buttons. With the text editor hidden it shows its text read-only, like a caption, and a
    /// click raises ButtonClick for its first visible button.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit()
        {
            Properties.Buttons.Add(new EditorButton());
        }

        protected override RepositoryItemTextEdit CreateProperties() { return new RepositoryItemButtonEdit(); }

        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }

        public event ButtonPressedEventHandler ButtonClick;

        protected override void OnPropertiesChanged()
        {
            bool hidden = Properties.TextEditStyle != TextEditStyles.Standard;
            ReadOnly = Properties.ReadOnly || hidden;
            Cursor = hidden ? Cursors.Hand : Cursors.IBeam;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Properties.TextEditStyle == TextEditStyles.Standard || e.Button != MouseButtons.Left) return;
            foreach (EditorButton button in Properties.Buttons)
            {
                if (!button.Visible) continue;
                if (ButtonClick != null) ButtonClick(this, new ButtonPressedEventArgs(button));
                break;
            }
        }
    }

    /// <summary>A drop-down list of image combo items; EditValue is the selected item's value.</summary>
    public class ImageComboBoxEdit : ComboBox
    {
        public ImageComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemImageComboBox(Items);
        }

        public RepositoryItemImageComboBox Properties { get; private set; }

        public object EditValue
        {
            get
            {
                ImageComboBoxItem item = SelectedItem as ImageComboBoxItem;
                return item != null ? item.Value : SelectedItem;
            }
            set
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    ImageComboBoxItem item = Items[i] as ImageComboBoxItem;
                    if (Equals(item != null ? item.Value : Items[i], value)) { SelectedIndex = i; return; }
                }
                SelectedIndex = -1;
            }
        }
    }

    /// <summary>Arguments of <see cref="ImageListBoxControl.DrawItem"/>: set Handled to skip the default drawing.</summary>
    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(Graphics graphics, AppearanceObject appearance, Rectangle bounds, int index)
        {
            Graphics = graphics;
            Cache = new GraphicsCache(graphics);
            Appearance = appearance;
            Bounds = bounds;
            Index = index;
        }

        public Graphics Graphics { get; private set; }
        public GraphicsCache Cache { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public Rectangle Bounds { get; private set; }
        public int Index { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    /// <summary>An owner-drawn list box whose rows a handler may draw itself.</summary>
    public class ImageListBoxControl : ListBox, ISupportInitialize
    {
        private BorderStyles _borderStyle = BorderStyles.Default;

        public ImageListBoxControl()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            IntegralHeight = false;
        }

        public new event ListBoxDrawItemEventHandler DrawItem;

        public int ItemCount { get { return Items.Count; } }

        public new BorderStyles BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            }
        }

        public string GetItemText(int index)
        {
            return index >= 0 && index < Items.Count ? GetItemText(Items[index]) : string.Empty;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0) return;
            AppearanceObject appearance = new AppearanceObject();
            appearance.Font = Font;
            appearance.ForeColor = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor;
            ListBoxDrawItemEventArgs args = new ListBoxDrawItemEventArgs(e.Graphics, appearance, e.Bounds, e.Index);
            using (Brush back = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            if (DrawItem != null) DrawItem(this, args);
            if (args.Handled) return;
            e.DrawBackground();
            TextRenderer.DrawText(e.Graphics, GetItemText(e.Index), Font, e.Bounds, appearance.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>A group of radio buttons, one per item, in the given number of columns; EditValue is the checked item's value.</summary>
    public class RadioGroup : TableLayoutPanel
    {
        private int _selectedIndex = -1;

        public RadioGroup()
        {
            Properties = new RepositoryItemRadioGroup();
            Properties.Items.Changed += (s, e) => BuildButtons();
            Properties.Changed += (s, e) => BuildButtons();
            Properties.Appearance.Changed += (s, e) => { if (Properties.Appearance.Options.UseBackColor) BackColor = Properties.Appearance.BackColor; };
        }

        public RepositoryItemRadioGroup Properties { get; private set; }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < -1 || value >= Properties.Items.Count) value = -1;
                _selectedIndex = value;
                for (int i = 0; i < Controls.Count; i++)
                    ((RadioButton)Controls[i]).Checked = i == value;
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        public object EditValue
        {
            get { return _selectedIndex >= 0 ? Properties.Items[_selectedIndex].Value : null; }
            set
            {
                for (int i = 0; i < Properties.Items.Count; i++)
                    if (Equals(Properties.Items[i].Value, value)) { SelectedIndex = i; return; }
                SelectedIndex = -1;
            }
        }

        private void BuildButtons()
        {
            SuspendLayout();
            Controls.Clear();
            ColumnStyles.Clear();
            int columns = Math.Max(1, Properties.Columns);
            ColumnCount = columns;
            for (int i = 0; i < columns; i++) ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / columns));
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                RadioButton button = new RadioButton { Text = Properties.Items[i].Description, AutoSize = true, Checked = i == _selectedIndex };
                button.CheckedChanged += (s, e) => { if (button.Checked && _selectedIndex != index) SelectedIndex = index; };
                Controls.Add(button);
            }
            if (_selectedIndex >= Properties.Items.Count) _selectedIndex = -1;
            ResumeLayout();
        }
    }

    /// <summary>Message boxes of the editors library: the system message box.</summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Ellipsis, Combo, Glyph, Close, OK, Plus, Minus, Delete }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    /// <summary>A button of a button editor.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
            Visible = true;
            Appearance = new AppearanceObject();
        }

        public AppearanceObject Appearance { get; private set; }
        public string Caption { get; set; }
        public ButtonPredefines Kind { get; set; }
        public string ToolTip { get; set; }
        public bool Visible { get; set; }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }

        public EditorButton Button { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    /// <summary>An item of a combo box editor.</summary>
    public class ComboBoxItem
    {
        public ComboBoxItem(object value) { Value = value; }

        public object Value { get; set; }

        public override string ToString() { return Value == null ? string.Empty : Value.ToString(); }
    }

    /// <summary>An item of an image combo box: shown by its description, valued by Value (the description when none is given).</summary>
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description) : this(description, description) { }

        public ImageComboBoxItem(string description, object value)
        {
            Description = description;
            Value = value;
        }

        public string Description { get; set; }
        public object Value { get; set; }

        public override string ToString() { return Description ?? string.Empty; }
    }

    /// <summary>An item of a radio group.</summary>
    public class RadioGroupItem
    {
        public RadioGroupItem() { }

        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }
        public string Description { get; set; }
    }

    /// <summary>The items of a radio group; changes rebuild the group's buttons.</summary>
    public class RadioGroupItemCollection : IEnumerable
    {
        private readonly List<RadioGroupItem> _items = new List<RadioGroupItem>();

        public event EventHandler Changed;

        public int Count { get { return _items.Count; } }

        public RadioGroupItem this[int index] { get { return _items[index]; } }

        public void Add(RadioGroupItem item) { _items.Add(item); OnChanged(); }

        public void Clear() { _items.Clear(); OnChanged(); }

        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }

        private void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor (its Properties), also kept by a bar manager for its edit items.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool _readOnly;
        private BorderStyles _borderStyle;

        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
            AutoHeight = true;
        }

        internal event EventHandler Changed;

        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public AppearanceObject Appearance { get; private set; }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; OnChanged(); }
        }

        public BorderStyles BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; OnChanged(); }
        }

        internal void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public bool AllowFocused { get; set; }
        public string NullText { get; set; }
        public bool ShowMenu { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem { }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem { }

    public class RepositoryItemTextEdit : RepositoryItem { }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public RepositoryItemButtonEdit() { Buttons = new EditorButtonCollection(); }

        public EditorButtonCollection Buttons { get; private set; }

        public TextEditStyles TextEditStyle
        {
            get { return _textEditStyle; }
            set { _textEditStyle = value; OnChanged(); }
        }
    }

    /// <summary>A combo box editor's settings: its items.</summary>
    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox() { Items = new List<object>(); }

        public List<object> Items { get; private set; }
    }

    /// <summary>A font editor: the installed font families.</summary>
    public class RepositoryItemFontEdit : RepositoryItemButtonEdit { }

    /// <summary>A colour editor: the named colours.</summary>
    public class RepositoryItemColorEdit : RepositoryItemButtonEdit { }

    /// <summary>An image combo box's settings; its items are the combo box's own.</summary>
    public class RepositoryItemImageComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemImageComboBox(ComboBox.ObjectCollection items) { Items = items; }

        public ComboBox.ObjectCollection Items { get; private set; }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        private int _columns;

        public RepositoryItemRadioGroup() { Items = new RadioGroupItemCollection(); }

        public RadioGroupItemCollection Items { get; private set; }

        public int Columns
        {
            get { return _columns; }
            set { _columns = value; OnChanged(); }
        }
    }
}
