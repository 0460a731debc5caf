/*
 * Shows a popup list of auto-complete choices inside a group box, with a DevExpress image list box
 * above a footer panel that stays hidden until footer text is set. The data properties pass
 * straight through to the list box, so DataSource, DisplayMember and ValueMember decide what each
 * row shows and what value a choice yields. A left click or double click on the list builds event
 * args from the current selection and raises ItemSelected or ItemDoubleClick. The internal
 * OnSelected and OnDoubleClick let other code in the assembly raise the same events. Rows are
 * painted by hand, with the selected row highlighted and long text cut off with an ellipsis.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using System.Drawing;
using System.ComponentModel;
using DevExpress.Utils;

namespace Torradex.Winform.Contorls.Components
{
    /// <summary>
    /// 自动完成的弹出列表.
    /// </summary>
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class AutoCompleteControl : PopupControlContainer
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, so Owner then returns null.
        /// </summary>
        private AutoComplete _owner;

        internal AutoCompleteControl()
        {
            // Both constructors build the child controls first, because every property setter
            // writes straight into them.
            InitializeComponent();
        }

        internal AutoCompleteControl(AutoComplete owner)
        {
            InitializeComponent();
            _owner = owner;
        }

        /// <summary>
        /// 选择项事件.
        /// </summary>
        public event EventHandler<AutoCompleteItemEventArgs> ItemSelected;

        /// <summary>
        /// 双击项事件.
        /// </summary>
        public event EventHandler<AutoCompleteItemEventArgs> ItemDoubleClick;

        #region [ Properties ]

        /// <summary>
        /// 获取或设置列表数据源
        /// </summary>
        [Browsable(false)]
        public object DataSource
        {
            get { return imglbxDatas == null ? null : imglbxDatas.DataSource; }
            // The getter checks for a missing list box and returns null, but the setter writes to
            // it directly.
            set { imglbxDatas.DataSource = value; }
        }
        [Browsable(false)]
        public string DisplayMember
        {
            get { return imglbxDatas == null ? string.Empty : imglbxDatas.DisplayMember; }
            set { imglbxDatas.DisplayMember = value; }
        }
        internal int SelectedIndex
        {
            get { return imglbxDatas.SelectedIndex; }
            set { imglbxDatas.SelectedIndex = value; }
        }
        [Browsable(false)]
        public string ValueMember
        {
            get { return imglbxDatas == null ? string.Empty : imglbxDatas.ValueMember; }
            set { imglbxDatas.ValueMember = value; }
        }
        [Browsable(false)]
        internal int ItemsCount
        {
            get { return imglbxDatas == null ? 0 : imglbxDatas.ItemCount; }
        }
        [Browsable(false)]
        internal int ItemHeight
        {
            // A zero height is reported as 20, the same value InitializeComponent sets. This keeps
            // a height worked out from it non-zero: for example, 5 items at the fallback 20 give
            // 100 pixels.
            get { return imglbxDatas == null || imglbxDatas.ItemHeight == 0 ? 20 : imglbxDatas.ItemHeight; }
            set { imglbxDatas.ItemHeight = value; }
        }
        /// <summary>
        /// 取得父类
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AutoComplete Owner
        {
            get { return _owner; }
        }
        /// <summary>
        /// 设置列表抬头文本
        /// </summary>
        [DefaultValue("")]
        public override string Text
        {
            get { return gpcContainer == null ? string.Empty : gpcContainer.Text; }
            // An empty or null caption hides the caption bar, and any other text shows it.
            set { gpcContainer.Text = value; gpcContainer.ShowCaption = !string.IsNullOrEmpty(value); }
        }
        /// <summary>
        ///  设置列表错误或页脚文本
        /// </summary>
        [DefaultValue("")]
        public string FooterText
        {
            get { return gpcContainer == null ? string.Empty : lblFooterText.Text; }
            // The footer starts hidden and appears only while its text is non-empty, so setting an
            // empty string hides it again.
            set { lblFooterText.Text = value; pnlFooter.Visible = !string.IsNullOrEmpty(value); }
        }

        #endregion

        #region [ Event ]

        private void imglbxDatas_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
        {
            // Rows with empty display text skip the custom painting and keep Handled false, so the
            // list box draws them itself.
            string display = imglbxDatas.GetItemText(e.Index);
            if (!string.IsNullOrEmpty(display))
            {
                //需要重绘背影  
                if (e.Index == imglbxDatas.SelectedIndex)
                {
                    // The highlight is filled before the text is drawn, so the text stays on top
                    // of it.
                    e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Highlight, e.Bounds);
                }
                DevExpress.Utils.TextOptions textOptions = new DevExpress.Utils.TextOptions(e.Appearance);
                textOptions.Trimming = Trimming.EllipsisCharacter;
                DevExpress.Utils.Text.StringPainter.Default.DrawString(e.Cache, e.Appearance, display, e.Bounds, textOptions);
                // Marks the row as drawn, so the list box's default painting does not draw over
                // it.
                e.Handled = true;
            }
        }

        internal void OnSelected()
        {
            // Nothing is raised when no handler is attached or nothing is selected, so a click on
            // an empty list does nothing.
            if (ItemSelected != null && imglbxDatas.SelectedItem != null)
            {
                AutoCompleteItemEventArgs args = new AutoCompleteItemEventArgs();
                args.Text = imglbxDatas.GetItemText(imglbxDatas.SelectedIndex); //获取显示值
                args.Value = imglbxDatas.SelectedValue;  //获得VALUE
                args.Current = imglbxDatas.SelectedItem; //获取Item
                ItemSelected(this, args);
            }
        }
        internal void OnDoubleClick()
        {
            // Follows the same guard and argument filling as OnSelected, but raises
            // ItemDoubleClick.
            if (ItemDoubleClick != null && imglbxDatas.SelectedItem != null)
            {
                AutoCompleteItemEventArgs args = new AutoCompleteItemEventArgs();
                args.Text = imglbxDatas.GetItemText(imglbxDatas.SelectedIndex);
                args.Value = imglbxDatas.SelectedValue;
                args.Current = imglbxDatas.SelectedItem;
                ItemDoubleClick(this, args);
            }
        }

        #endregion

        #region [ WinForm ]

        private void imglbxDatas_MouseClick(object sender, MouseEventArgs e)
        {
            //鼠标左键点击时.
            if (e.Button == MouseButtons.Left)
            {
                // Right and middle clicks are ignored and do not raise ItemSelected.
                OnSelected();
            }
        }

        private void imglbxDatas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            //鼠标左键双击时.
            if (e.Button == MouseButtons.Left)
            {
                OnDoubleClick();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region === AutoCompleteControl ============

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl gpcContainer;
        private DevExpress.XtraEditors.PanelControl pnlFooter;
        private DevExpress.XtraEditors.LabelControl lblLine;
        private DevExpress.XtraEditors.ImageListBoxControl imglbxDatas;
        private DevExpress.XtraEditors.LabelControl lblFooterText;
        private System.Windows.Forms.BindingSource bindingSource1;
        #region === Winform Create ============
        /// <summary>
        /// The list fills the group box, and the footer docks at its bottom. Inside the footer, a
        /// 2-pixel label with a visible line sits above the footer text as a divider.
        /// </summary>
        private void InitializeComponent()
        {
            this.gpcContainer = new global::DevExpress.XtraEditors.GroupControl();
            this.imglbxDatas = new global::DevExpress.XtraEditors.ImageListBoxControl();
            this.pnlFooter = new global::DevExpress.XtraEditors.PanelControl();
            this.lblFooterText = new global::DevExpress.XtraEditors.LabelControl();
            this.lblLine = new global::DevExpress.XtraEditors.LabelControl();
            this.bindingSource1 = new System.Windows.Forms.BindingSource();
            ((System.ComponentModel.ISupportInitialize)(this.gpcContainer)).BeginInit();
            this.gpcContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imglbxDatas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlFooter)).BeginInit();
            this.pnlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // gpcContainer
            // 
            this.gpcContainer.Controls.Add(this.imglbxDatas);
            this.gpcContainer.Controls.Add(this.pnlFooter);
            this.gpcContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gpcContainer.Location = new System.Drawing.Point(0, 0);
            this.gpcContainer.Name = "gpcContainer";
            this.gpcContainer.ShowCaption = false;
            this.gpcContainer.Size = new System.Drawing.Size(195, 164);
            this.gpcContainer.TabIndex = 0;
            // 
            // imglbxDatas
            // 
            this.imglbxDatas.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.imglbxDatas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imglbxDatas.ItemHeight = 20;
            this.imglbxDatas.Location = new System.Drawing.Point(2, 2);
            this.imglbxDatas.Name = "imglbxDatas";
            this.imglbxDatas.Size = new System.Drawing.Size(191, 136);
            this.imglbxDatas.TabIndex = 1;
            this.imglbxDatas.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.imglbxDatas_DrawItem);
            this.imglbxDatas.MouseClick += new System.Windows.Forms.MouseEventHandler(imglbxDatas_MouseClick);
            this.imglbxDatas.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(imglbxDatas_MouseDoubleClick);
            // 
            // pnlFooter
            // 
            this.pnlFooter.Appearance.BackColor = System.Drawing.Color.White;
            this.pnlFooter.Appearance.Options.UseBackColor = true;
            this.pnlFooter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlFooter.Controls.Add(this.lblFooterText);
            this.pnlFooter.Controls.Add(this.lblLine);
            this.pnlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFooter.Location = new System.Drawing.Point(2, 138);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pnlFooter.Size = new System.Drawing.Size(191, 24);
            this.pnlFooter.TabIndex = 0;
            this.pnlFooter.Visible = false;
            // 
            // lblFooterText
            // 
            this.lblFooterText.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblFooterText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblFooterText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFooterText.Location = new System.Drawing.Point(0, 4);
            this.lblFooterText.Name = "lblFooterText";
            this.lblFooterText.Size = new System.Drawing.Size(191, 20);
            this.lblFooterText.TabIndex = 1;
            // 
            // lblLine
            // 
            this.lblLine.Appearance.Font = new System.Drawing.Font("Tahoma", 2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLine.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLine.LineVisible = true;
            this.lblLine.Location = new System.Drawing.Point(0, 2);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(191, 2);
            this.lblLine.TabIndex = 0;
            this.lblLine.Text = " ";
            // 
            // AutoCompleteControl
            // 
            this.Controls.Add(this.gpcContainer);
            this.Size = new System.Drawing.Size(195, 164);
            ((System.ComponentModel.ISupportInitialize)(this.gpcContainer)).EndInit();
            this.gpcContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imglbxDatas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlFooter)).EndInit();
            this.pnlFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #endregion
    }
}
