using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace Torradex.Winform.Contorls.Reporter
{
    /// <summary>
    /// 打印预览窗体。The report engine is a stand-in that renders nothing, so the page shows the report's layout
    /// text; printing, opening and saving go to the report.
    /// </summary>
    public class PrintForm : Form
    {
        private readonly XtraReport _report;

        private MenuStrip menuStrip1;
        private ToolStrip toolStrip1;
        /// <summary>
        /// Index 0 is the menu item and 1 the toolbar button; the Allow getters read the menu item,
        /// the setters change both.
        /// </summary>
        private ToolStripItem[] openItems;
        private ToolStripItem[] saveItems;
        private TextBox txtPage;
        private PictureBox picWater;

        public PrintForm(XtraReport report)
        {
            _report = report;
            InitializeComponent();
            // Runs after InitializeComponent, which creates txtPage.
            ShowPage();
        }

        /// <summary>
        /// 水印图片
        /// </summary>
        public Image WaterImage
        {
            get { return picWater.Image; }
            set { picWater.Image = value; picWater.Visible = value != null; }
        }

        private bool _isShowMenuBar;
        /// <summary>
        /// 显示菜单栏
        /// </summary>
        public bool IsShowMenuBar
        {
            get { return _isShowMenuBar; }
            // The menu starts hidden and is shown only through this property.
            set { _isShowMenuBar = value; menuStrip1.Visible = value; }
        }

        public bool AllowOpenFile
        {
            get { return openItems[0].Enabled; }
            set { foreach (ToolStripItem item in openItems) item.Enabled = value; }
        }

        public bool AllowSaveFile
        {
            get { return saveItems[0].Enabled; }
            set { foreach (ToolStripItem item in saveItems) item.Enabled = value; }
        }

        private void ShowPage()
        {
            txtPage.Text = DesignForm.LayoutText(_report);
        }

        private void Print_Click(object sender, EventArgs e)
        {
            _report.PrintDialog();
        }

        private void Open_Click(object sender, EventArgs e)
        {
            // The page is refreshed only when a layout was loaded.
            if (DesignForm.OpenLayout(this, _report)) ShowPage();
        }

        private void Save_Click(object sender, EventArgs e)
        {
            // Nothing is edited here, so this saves the layout the report currently holds.
            DesignForm.SaveLayoutAs(this, _report);
        }

        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.toolStrip1 = new ToolStrip();
            this.openItems = new ToolStripItem[] { new ToolStripMenuItem("打开", null, Open_Click), new ToolStripButton("打开", null, Open_Click) };
            this.saveItems = new ToolStripItem[] { new ToolStripMenuItem("保存", null, Save_Click), new ToolStripButton("保存", null, Save_Click) };
            this.txtPage = new TextBox();
            this.picWater = new PictureBox();
            this.SuspendLayout();
            this.menuStrip1.Items.Add(new ToolStripMenuItem("文件", null, openItems[0], saveItems[0], new ToolStripMenuItem("打印", null, Print_Click)));
            this.menuStrip1.Visible = false;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { new ToolStripButton("打印", null, Print_Click, "btnPrint"), openItems[1], saveItems[1] });
            this.txtPage.Multiline = true;
            this.txtPage.ReadOnly = true;
            this.txtPage.BackColor = Color.White;
            this.txtPage.ScrollBars = ScrollBars.Both;
            this.txtPage.Dock = DockStyle.Fill;
            this.picWater.Dock = DockStyle.Right;
            this.picWater.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picWater.Width = 200;
            this.picWater.Visible = false;
            this.Controls.Add(this.txtPage);
            this.Controls.Add(this.picWater);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.ClientSize = new Size(800, 560);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "打印预览";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
