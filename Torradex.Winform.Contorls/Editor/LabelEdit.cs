/*
 * Provides a label-like text control that hosts a DevExpress ButtonEdit and switches it between a
 * display mode and an edit mode. In display mode with HotTrackOnHover set, the text box is hidden
 * and the editor's first button shows the text as its caption; focus entering the editor switches
 * to a standard text box with the button hidden. The editor is created in the constructor, but
 * OnCreateControl configures it, wires its events and adds it to Controls. Most editor events are
 * passed on to this control's own On* methods, so handlers attached to LabelEdit receive input
 * from the inner editor. _backColorDefault and the application-wide skin change decide the
 * editor's background.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using System.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using System.ComponentModel;
using System.Drawing.Design;

namespace Torradex.Winform.Contorls.Editor
{
    public class LabelEdit : Control
    {
        #region Fields

        /// <summary>
        /// The editor's first button, which shows the text in display mode; its Caption is kept
        /// equal to the editor text.
        /// </summary>
        private DevExpress.XtraEditors.Controls.EditorButton _editButton;
        private DevExpress.XtraEditors.ButtonEdit _edit;
        private bool _hotTrackOnHover = false;
        private bool _readOnly = false;
        private HorizontalAlignment _textAlign = HorizontalAlignment.Left;
        /// <summary>
        /// Background that SetEditBackColor(true) applies; taken from the parent's BackColor when
        /// this control is transparent.
        /// </summary>
        private System.Drawing.Color _backColorDefault = Color.White;
        /// <summary>
        /// True only while Focus runs in _edit_KeyDown, so _edit_Leave can tell a leave caused by
        /// the Enter key from any other leave.
        /// </summary>
        private bool _onEnterKeyDown = false;
        private Image _backgroundImage;

        private ImageLayout _backgroundImageLayout;

        /// <summary>
        /// Skin name seen last, so Default_StyleChanged acts on skin switches and not on other
        /// style changes.
        /// </summary>
        private string _lastSkinName = string.Empty;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// SupportsTransparentBackColor must be set before BackColor becomes Transparent, because
        /// Control rejects a transparent back color without that style. The editor is created here
        /// but not configured or attached until OnCreateControl.
        /// </summary>
        public LabelEdit()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.UpdateStyles();
            this.Size = new System.Drawing.Size(75, 21);
            this.BackColor = Color.Transparent;
            this._edit = new ButtonEdit();
            this._editButton = this._edit.Properties.Buttons[0];
            this._lastSkinName = DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName;
        }
        #endregion Constructors

        #region Methods

        // Public Methods

        /// <summary>
        /// 获取或设置鼠标滑过时是否高亮显示
        /// </summary>
        [Category("行为")]
        [Description("获取或设置鼠标滑过时是否高亮显示")]
        [DefaultValue(false)]
        public bool HotTrackOnHover
        {
            set
            {
                this._hotTrackOnHover = value;
                // Through OnHotTrackOnHoverChanged this changes the mode at once, not only on the
                // next focus change.
                this.OnHotTrackOnHoverChanged(EventArgs.Empty);
            }
            get { return _hotTrackOnHover; }
        }

        /// <summary>
        /// 获取或设置是否只读
        /// </summary>
        [Category("行为")]
        [Description("获取或设置编辑器是否只读")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            set
            {
                _readOnly = value;
                OnReadOnlyChanged(EventArgs.Empty);
            }
            get { return _readOnly; }
        }

        /// <summary>
        /// 获取或者设置文本
        /// </summary>
        [Category("外观")]
        [Description("获取或设置控件文本")]
        [DefaultValue("")]
        public override string Text
        {
            get
            {
                // Reads the inner editor, so the text always matches what the editor holds.
                if (this._edit != null)
                    return _edit.Text;
                else
                    return string.Empty;
            }
            set
            {
                // Writes one value to both the editor and the button caption, so display mode
                // shows it at once.
                if (this._edit != null)
                    this._edit.Text = this._editButton.Caption = value;
            }
        }

        /// <summary>
        /// 获取或者设置文本对齐方式
        /// </summary>
        [Category("外观")]
        [Description("获取或设置文本对齐方式")]
        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            set
            {
                this._textAlign = value;
                this.OnTextAlignChanged(EventArgs.Empty);
            }
            get { return _textAlign; }
        }

        /// <summary>
        /// 获取或设置前景色
        /// </summary>
        [Category("外观")]
        [Description("获取或设置文本颜色")]
        [DefaultValue("Transparent")]
        public override Color ForeColor
        {
            // Color and font live on the inner editor rather than on this control.
            get { return _edit.ForeColor; }
            set { _edit.ForeColor = value; }
        }

        /// <summary>
        /// 获取或设置字体
        /// </summary>
        [Category("外观")]
        [Description("获取或设置字体")]
        [DefaultValue("Tahoma, 9pt")]
        public override Font Font
        {
            get { return _edit.Font; }
            set { _edit.Font = value; }
        }

        /// <summary>
        /// Hidden from the designer, code completion and binding; the values are only kept in the
        /// fields here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        [Browsable(false)]
        public override System.Drawing.Image BackgroundImage
        {
            get
            {
                return this._backgroundImage;
            }
            set
            {
                this._backgroundImage = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Bindable(false)]
        public override System.Windows.Forms.ImageLayout BackgroundImageLayout
        {
            get
            {
                return this._backgroundImageLayout;
            }
            set
            {
                this._backgroundImageLayout = value;
            }
        }

        // Protected Methods

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // A transparent control gives the editor its parent's color so the editor blends into
            // the parent.
            if (BackColor == Color.Transparent && Parent != null)
            {
                _backColorDefault = Parent.BackColor;
                this.SetEditBackColor(true);
            }
            _backColorDefault = this._edit.BackColor;

            // Fills the control with a borderless editor and turns the button into a glyph button
            // with left-aligned caption, which is how the text looks in display mode.
            this._edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._edit.BorderStyle = BorderStyles.NoBorder;
            this._editButton.Appearance.Options.UseTextOptions = true;
            this._editButton.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            this._editButton.Kind = ButtonPredefines.Glyph;

            // The control starts in display mode.
            this.SetEditMode(false);
            // Removed again in Dispose.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged += new EventHandler(Default_StyleChanged);

            // Text changes update the button caption and tooltip; a button click moves focus into
            // the editor.
            this._edit.TextChanged += new System.EventHandler(this._edit_TextChanged);
            this._edit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this._edit_ButtonClick);

            // These handlers pass the editor's mouse, key, move and click events on to this
            // control's On* methods; Enter and Leave instead switch between edit and display mode.
            this._edit.Click += new EventHandler(_edit_Click);
            this._edit.MouseCaptureChanged += new EventHandler(_edit_MouseCaptureChanged);
            this._edit.MouseClick += new MouseEventHandler(_edit_MouseClick);
            this._edit.MouseDoubleClick += new MouseEventHandler(_edit_MouseDoubleClick);
            this._edit.MouseDown += new MouseEventHandler(_edit_MouseDown);
            this._edit.MouseEnter += new EventHandler(_edit_MouseEnter);
            this._edit.MouseHover += new EventHandler(_edit_MouseHover);
            this._edit.MouseLeave += new EventHandler(_edit_MouseLeave);
            this._edit.MouseMove += new MouseEventHandler(_edit_MouseMove);
            this._edit.MouseUp += new MouseEventHandler(_edit_MouseUp);
            this._edit.MouseWheel += new MouseEventHandler(_edit_MouseWheel);
            this._edit.Move += new EventHandler(_edit_Move);
            this._edit.KeyDown += new KeyEventHandler(_edit_KeyDown);
            this._edit.KeyPress += new KeyPressEventHandler(_edit_KeyPress);
            this._edit.KeyUp += new KeyEventHandler(_edit_KeyUp);
            this._edit.PreviewKeyDown += new PreviewKeyDownEventHandler(_edit_PreviewKeyDown);
            this._edit.Enter += new EventHandler(_edit_Enter);
            this._edit.Leave += new EventHandler(_edit_Leave);

            this.Controls.Add(this._edit);
            // The button's alignment was just forced to Near above, so a Right or Center
            // alignment set earlier must be applied again here.
            if (this._readOnly)
                this.OnReadOnlyChanged(EventArgs.Empty);
            if (this._textAlign != HorizontalAlignment.Left)
                this.OnTextAlignChanged(EventArgs.Empty);
        }

        /// <summary>
        /// A handler that cancels validation keeps the editor in edit mode; otherwise it returns to
        /// display mode.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (!e.Cancel)
                this.SetEditMode(false);
        }

        /// <summary>
        /// Applies the new flag right away: a writable control goes into edit mode, a read-only one
        /// into display mode under the new HotTrackOnHover value.
        /// </summary>
        protected virtual void OnHotTrackOnHoverChanged(EventArgs e)
        {
            if (this._edit != null)
                this.SetEditMode(!_readOnly);
        }

        /// <summary>
        /// Besides locking the editor, _readOnly makes SetEditMode keep the stored background while
        /// editing.
        /// </summary>
        protected virtual void OnReadOnlyChanged(EventArgs e)
        {
            if (this._edit != null)
                _edit.Properties.ReadOnly = _readOnly;
        }

        /// <summary>
        /// Maps the WinForms alignment to DevExpress (Right to Far, Center to Center, anything else
        /// to Near) on both the editor text and the button caption, so edit and display modes line
        /// up.
        /// </summary>
        protected virtual void OnTextAlignChanged(EventArgs e)
        {
            if (this._edit != null)
            {
                switch (this._textAlign)
                {
                    case HorizontalAlignment.Right:
                        this._edit.Properties.Appearance.Options.UseTextOptions = true;
                        this._edit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        this._editButton.Appearance.Options.UseTextOptions = true;
                        this._editButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        break;
                    case HorizontalAlignment.Center:
                        this._edit.Properties.Appearance.Options.UseTextOptions = true;
                        this._edit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        this._editButton.Appearance.Options.UseTextOptions = true;
                        this._editButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        break;
                    default:
                        this._edit.Properties.Appearance.Options.UseTextOptions = true;
                        this._edit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        this._editButton.Appearance.Options.UseTextOptions = true;
                        this._editButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        break;
                }
            }
        }

        /// <summary>
        /// Removing with a new delegate instance works because delegates compare equal when their
        /// target and method match.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The skin event is application-wide and would keep this control alive.
            if (disposing)
                DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged -= new EventHandler(Default_StyleChanged);
            base.Dispose(disposing);
        }

        // Private Methods

        private void SetEditMode(bool editing)
        {
            // Edit mode hides the button, shows a standard text box and uses the stored color only
            // when read-only, otherwise the skin's color. Display mode with HotTrackOnHover hides
            // the text box and shows the button; without it the standard text box stays and the
            // button is hidden; both use the stored color. For example, a writable control without
            // hover tracking changes only its background, from _backColorDefault to the skin
            // color, on entering edit mode.
            if (editing)
            {
                this._editButton.Visible = false;
                this._edit.Properties.TextEditStyle = DevExpress
                    .XtraEditors.Controls.TextEditStyles.Standard;

                this.SetEditBackColor(_readOnly);
            }
            else
            {
                this._edit.Properties.TextEditStyle = this._hotTrackOnHover
                    ? DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor
                    : DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                this._editButton.Visible = this._hotTrackOnHover;
                this.SetEditBackColor(true);
            }
        }

        /// <summary>
        /// Focus entering the editor starts editing.
        /// </summary>
        private void _edit_Enter(object sender, EventArgs e)
        {
            this.SetEditMode(true);
        }

        /// <summary>
        /// A leave caused by the Enter key raises Leave and Validating on this control, and
        /// OnValidating then ends edit mode unless a handler cancels. Any other leave ends edit
        /// mode directly.
        /// </summary>
        private void _edit_Leave(object sender, EventArgs e)
        {
            if (this._onEnterKeyDown)
            {
                this.OnLeave(e);
                CancelEventArgs cancel = new CancelEventArgs();
                this.OnValidating(cancel);
            }
            else
                this.SetEditMode(false);
        }

        /// <summary>
        /// Moving the inner editor is reported as a move of this control.
        /// </summary>
        private void _edit_Move(object sender, EventArgs e)
        {
            this.OnMove(e);
        }

        private void _edit_MouseWheel(object sender, MouseEventArgs e)
        {
            this.OnMouseWheel(e);
        }

        private void _edit_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        private void _edit_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        private void _edit_MouseLeave(object sender, EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        private void _edit_MouseHover(object sender, EventArgs e)
        {
            this.OnMouseHover(e);
        }

        private void _edit_MouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        private void _edit_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        private void _edit_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        private void _edit_MouseClick(object sender, MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }

        private void _edit_MouseCaptureChanged(object sender, EventArgs e)
        {
            this.OnMouseCaptureChanged(e);
        }

        private void _edit_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        private void _edit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            this.OnPreviewKeyDown(e);
        }

        private void _edit_KeyUp(object sender, KeyEventArgs e)
        {
            this.OnKeyUp(e);
        }

        private void _edit_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.OnKeyPress(e);
        }

        /// <summary>
        /// Moving focus into the editor fires _edit_Enter, which switches to edit mode, before a
        /// click is reported on this control.
        /// </summary>
        private void _edit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            this._edit.Focus();
            this.OnClick(EventArgs.Empty);
        }

        /// <summary>
        /// Keeps the caption and tooltip in step with typed text; assigning Text writes the same
        /// string back to the editor and the caption.
        /// </summary>
        private void _edit_TextChanged(object sender, EventArgs e)
        {
            this._editButton.Caption = this._editButton.ToolTip = this._edit.Text;
            this.Text = this._edit.Text;
        }

        /// <summary>
        /// Enter moves focus from the editor to this control, so a Leave raised by that move is
        /// handled as an Enter-key leave; the flag is cleared once Focus returns. Every key, Enter
        /// included, is then passed to OnKeyDown.
        /// </summary>
        private void _edit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this._onEnterKeyDown = true;
                this.Focus();
                this._onEnterKeyDown = false;
            }
            OnKeyDown(e);
        }

        /// <summary>
        /// Acts only on a real skin switch, and only for a transparent control with a parent. The
        /// parent's new color becomes the default, and it is applied unless the editor has focus
        /// and is writable, the same choice SetEditMode makes.
        /// </summary>
        private void Default_StyleChanged(object sender, EventArgs e)
        {
            string skinName = DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName;
            if (this._lastSkinName != skinName
                && this.BackColor == Color.Transparent && this.Parent != null)
            {
                this._backColorDefault = this.Parent.BackColor;
                this.SetEditBackColor(!this._edit.ContainsFocus || this._readOnly);
            }
            // Stored in every case so the next comparison is against the current skin.
            this._lastSkinName = skinName;
        }

        /// <summary>
        /// 设置编辑框背景色
        /// </summary>
        /// <param name="useColor"></param>
        private void SetEditBackColor(bool useColor)
        {
            // True forces the stored default color; false drops it so the skin decides, keeping the
            // alignment, fore color and font options.
            if (useColor)
            {
                this._edit.Properties.Appearance.Options.UseBackColor = true;
                this._edit.Properties.Appearance.BackColor = this._backColorDefault;
            }
            else
            {
                this._edit.Properties.Appearance.Options.UseBackColor = false;
                this._edit.Properties.Appearance.BackColor = Color.Empty;
            }
        }

        #endregion Methods
    }
}
