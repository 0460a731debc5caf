/*
 * Loads a DevExpress report layout from a file and binds a data source to it. It then offers three
 * ways to output the report: printing through a dialog, printing directly, or showing a preview
 * window. The constructor builds the report that every print method uses. A wait cursor is shown
 * while the file loads and is restored afterwards. Preview passes the watermark image and three
 * options, read from a flag value, to a PrintForm.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace Torradex.Winform.Contorls.Reporter
{
    /// <summary>
    /// 报表打印引擎类
    /// </summary>
    public class Printer
    {
        private Image _waterImage;
        public Image WaterImage
        {
            get { return _waterImage; }
            set { _waterImage = value; }
        }

        /// <summary>
        /// Set once by the constructor; each print method works on this same instance.
        /// </summary>
        DevExpress.XtraReports.UI.XtraReport report = null;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="fullName">报表模板路径</param>
        /// <param name="dataSource">数据源</param>
        public Printer(string fullName, object dataSource)
        {
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Builds the report from the file, then applies that file's layout again before
            // binding the data source.
            report = XtraReport.FromFile(fullName, true);
            report.LoadLayout(fullName);
            report.DataSource = dataSource;

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// 打印
        /// </summary>
        public void Print()
        {
            report.PrintDialog();
        }
        /// <summary>
        /// 打印
        /// </summary>
        public void PrintQuickly()
        {
            report.Print();
        }
        /// <summary>
        /// 打印预览
        /// </summary>
        public void PrintPreview()
        {
            // Previews with ReporterFunctionEnum.None passed as the options.
            PrintPreview( ReporterFunctionEnum.None );
        }
        public void PrintPreview( ReporterFunctionEnum printFunc )
        {
            PrintForm printForm = new PrintForm( report );
            printForm.ShowIcon = false;
            printForm.WaterImage = WaterImage;
            // Each option is on only when its bit is set in printFunc, e.g. ShowMenu | AllowSave
            // gives a menu bar and saving but no opening.
            printForm.IsShowMenuBar = (printFunc & ReporterFunctionEnum.ShowMenu) == ReporterFunctionEnum.ShowMenu;
            printForm.AllowOpenFile = (printFunc & ReporterFunctionEnum.AllowOpen) == ReporterFunctionEnum.AllowOpen;
            printForm.AllowSaveFile = (printFunc & ReporterFunctionEnum.AllowSave) == ReporterFunctionEnum.AllowSave;
            // Modal: blocks until the preview form is closed.
            printForm.ShowDialog();
        }
    }
}
