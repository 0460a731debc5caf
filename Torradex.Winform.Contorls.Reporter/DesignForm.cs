using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace Torradex.Winform.Contorls.Reporter
{
    /// <summary>
    /// 报表设计窗体。The report engine is a stand-in that keeps only the layout text of a template, so the
    /// designer edits that text; saving raises OnSaveReport with the report.
    /// </summary>
    public class DesignForm : Form
    {
        private const string Filter = "报表模板 (*.repx)|*.repx|所有文件 (*.*)|*.*";

        /// <summary>
        /// Set only by OpenReport; every toolbar handler acts on it.
        /// </summary>
        private XtraReport _report;

        private ToolStrip toolStrip1;
        private ToolStripButton btnNew;
        private ToolStripButton btnOpen;
        private ToolStripButton btnSave;
        private ToolStripButton btnSaveAs;
        private TextBox txtLayout;
        private PictureBox picWater;

        public DesignForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 保存报表
        /// </summary>
        public event EventHandler<SaveReportEventArgs> OnSaveReport;

        /// <summary>
        /// 是否由调用者保存报表
        /// </summary>
        public bool IsCustomizeSave { get; set; }

        /// <summary>
        /// 水印图片
        /// </summary>
        public Image WaterImage
        {
            get { return picWater.Image; }
            // A null image also hides the watermark panel.
            set { picWater.Image = value; picWater.Visible = value != null; }
        }

        public bool AllowNewFile
        {
            get { return btnNew.Enabled; }
            set { btnNew.Enabled = value; }
        }

        public bool AllowOpenFile
        {
            get { return btnOpen.Enabled; }
            set { btnOpen.Enabled = value; }
        }

        public bool AllowSaveAsFile
        {
            get { return btnSaveAs.Enabled; }
            set { btnSaveAs.Enabled = value; }
        }

        /// <summary>
        /// 打开报表模板
        /// </summary>
        public XtraReport OpenReport(string file, object dataSource, List<CalculatedField> calculatedFields)
        {
            _report = XtraReport.FromFile(file, true);
            _report.DataSource = dataSource;
            if (calculatedFields != null)
            {
                // Fields are added to the report's collection on each call.
                foreach (CalculatedField field in calculatedFields) _report.CalculatedFields.Add(field);
            }
            this.Text = "报表设计器 - " + Path.GetFileName(file);
            ShowLayout();
            return _report;
        }

        private void ShowLayout()
        {
            // The layout is shown as UTF-8 text, and CommitLayout reads it back with the same
            // encoding, so both must change together.
            txtLayout.Text = LayoutText(_report);
        }

        /// <summary>
        /// Shared with PrintForm, which shows the same text as its page.
        /// </summary>
        internal static string LayoutText(XtraReport report)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                report.SaveLayout(stream);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Returns false on cancel, so callers refresh their display only when a layout was loaded.
        /// </summary>
        internal static bool OpenLayout(IWin32Window owner, XtraReport report)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = Filter })
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK) return false;
                report.LoadLayout(dialog.FileName);
                return true;
            }
        }

        internal static void SaveLayoutAs(IWin32Window owner, XtraReport report)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = Filter })
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK) return;
                using (FileStream stream = File.Create(dialog.FileName)) report.SaveLayout(stream);
            }
        }

        private void CommitLayout()
        {
            // The edited text replaces the report's layout; both save buttons run this first so
            // the saved report matches what is shown.
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(txtLayout.Text)))
            {
                _report.LoadLayout(stream);
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Only the text is cleared; the report changes when a save commits it.
            txtLayout.Clear();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (OpenLayout(this, _report)) ShowLayout();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            CommitLayout();
            // With no subscriber, Save only commits the text to the report.
            if (OnSaveReport != null) OnSaveReport(this, new SaveReportEventArgs(_report));
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            CommitLayout();
            SaveLayoutAs(this, _report);
        }

        /// <summary>
        /// The text box is added first so it fills the space left after the tool strip docks at the
        /// top and the watermark at the right.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new ToolStrip();
            this.btnNew = new ToolStripButton("新建", null, btnNew_Click, "btnNew");
            this.btnOpen = new ToolStripButton("打开", null, btnOpen_Click, "btnOpen");
            this.btnSave = new ToolStripButton("保存", null, btnSave_Click, "btnSave");
            this.btnSaveAs = new ToolStripButton("另存为", null, btnSaveAs_Click, "btnSaveAs");
            this.txtLayout = new TextBox();
            this.picWater = new PictureBox();
            this.SuspendLayout();
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { btnNew, btnOpen, btnSave, btnSaveAs });
            this.txtLayout.Multiline = true;
            this.txtLayout.ScrollBars = ScrollBars.Both;
            this.txtLayout.WordWrap = false;
            this.txtLayout.Dock = DockStyle.Fill;
            this.txtLayout.Name = "txtLayout";
            this.picWater.Dock = DockStyle.Right;
            this.picWater.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picWater.Width = 200;
            this.picWater.Visible = false;
            this.Controls.Add(this.txtLayout);
            this.Controls.Add(this.picWater);
            this.Controls.Add(this.toolStrip1);
            this.ClientSize = new Size(800, 560);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "报表设计器";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
