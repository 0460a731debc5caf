/*
 * Wraps a modal report design form and remembers the report it edited. Create sets the form's
 * options from flags, loads the layout with the data source and any calculated fields gathered so
 * far, names the report, shows the dialog and returns the report. Saves made in the form go
 * through designForm_OnSaveReport, which writes the layout to a memory stream and a UTF-8 string
 * and passes both to OnSave subscribers. Only Create sets _report and _fullName, so Report and
 * FullName reflect the last call.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Text;

namespace Torradex.Winform.Contorls.Reporter
{
    /// <summary>
    /// 报表设计器
    /// </summary>
    public class Designer
    {
        /// <summary>
        /// Null until Create loads a report through the form.
        /// </summary>
        private DevExpress.XtraReports.UI.XtraReport _report = null;

        private String _fullName = null;

        /// <summary>
        /// Holds fields added before any report exists; Create passes this list to OpenReport.
        /// </summary>
        private List<DevExpress.XtraReports.UI.CalculatedField> _calculatedFields = null;


        /// <summary>
        /// 报表名称，带路径(自定义报表名称，如果是模板就是null值，还需要处理显示名称)
        /// </summary>
        public String FullName
        {
            get { return this._fullName; }
        }

        /// <summary>
        /// 报表定义
        /// </summary>
        public DevExpress.XtraReports.UI.XtraReport Report
        {
            get { return this._report; }
        }

        /// <summary>
        /// 水印图片
        /// </summary>
        public Image WaterImage { get; set; } = null;

        /// <summary>
        /// 保存报表
        /// </summary>
        private SaveReportEventHander _saveHandler;
        /// <summary>
        /// 计算公式
        /// </summary>
        public List<DevExpress.XtraReports.UI.CalculatedField> CalculatedFields
        {
            get
            {

                // Once a report is loaded, ToList builds a new list on each call, so adding to the
                // result does not change the report.
                if (this._report != null) return this._report.CalculatedFields.ToList();
                else
                {
                    // Before any report exists, every call returns the same lazily made list, so
                    // fields added to it are kept for the next Create.
                    if (this._calculatedFields == null) this._calculatedFields = new List<DevExpress.XtraReports.UI.CalculatedField>();
                    return this._calculatedFields;
                }
            }
        }

        /// <summary>
        /// 编辑报表
        /// </summary>
        /// <param name="fullName">文件全名</param>
        /// <param name="dataSource">数据源</param>
        /// <returns></returns>
        public DevExpress.XtraReports.UI.XtraReport Create(String fullName, Object dataSource)
        {
            // An empty name makes the display name come from the file name.
            return this.Create(fullName, String.Empty, dataSource);
        }

        /// <summary>
        /// 编辑报表
        /// </summary>
        /// <param name="fullName">文件全名</param>
        /// <param name="name">报表名称</param>
        /// <param name="dataSource">数据源</param>
        /// <returns></returns>
        public DevExpress.XtraReports.UI.XtraReport Create(String fullName, String name, Object dataSource)
        {
            // Passes the enum's zero value, so a flag test in the full overload passes only for a
            // flag whose value is zero.
            return Create(fullName, name, dataSource, default(ReporterFunctionEnum));
        }

        /// <summary>
        /// 编辑报表
        /// </summary>
        /// <param name="fullName">文件全名</param>
        /// <param name="name">报表名称</param>
        /// <param name="dataSource">数据源</param>
        /// <param name="designFunc">设计器可选功能</param>
        /// <returns></returns>
        public DevExpress.XtraReports.UI.XtraReport Create(String fullName, String name, Object dataSource, ReporterFunctionEnum designFunc)
        {

            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var form = new DesignForm();
                form.WaterImage = this.WaterImage;

                form.ShowIcon = false;

                // Each option is enabled only when its bit is set in designFunc; for example,
                // AllowNew | AllowOpen enables new and open but not save-as.
                form.AllowNewFile = (ReporterFunctionEnum.AllowNew & designFunc) == ReporterFunctionEnum.AllowNew;
                form.AllowOpenFile = (ReporterFunctionEnum.AllowOpen & designFunc) == ReporterFunctionEnum.AllowOpen;
                form.AllowSaveAsFile = (ReporterFunctionEnum.AllowSaveAs & designFunc) == ReporterFunctionEnum.AllowSaveAs;

                // Subscribing before the dialog opens lets saves made in the form reach OnSave
                // subscribers.
                form.OnSaveReport += new EventHandler<SaveReportEventArgs>(designForm_OnSaveReport);

                //打开模板
                this._report = form.OpenReport(fullName, dataSource, this._calculatedFields);
                this._fullName = fullName;

                //设置报表名
                if (!string.IsNullOrEmpty(name))
                {
                    this._report.DisplayName = name;
                }
                else
                {
                    // Without a name, the file name minus its extension is used; for a path ending
                    // in Sales.repx this gives Sales.
                    this._report.DisplayName = Path.GetFileNameWithoutExtension(fullName);
                }
                // Name is kept equal to the display name chosen above.
                this._report.Name = this._report.DisplayName;

                // The normal cursor is restored before ShowDialog, which blocks until the designer
                // closes.
                Cursor.Current = oldCursor;
                form.WindowState = FormWindowState.Maximized;
                form.ShowDialog();

                return this._report;
            }
            finally
            {

            }
        }

        #region 事件

        /// <summary>
        /// Subscribers are stored in _saveHandler, which the form's save callback invokes.
        /// </summary>
        public event SaveReportEventHander OnSave
        {
            add
            {
                this._saveHandler += value;
            }
            remove
            {
                this._saveHandler -= value;
            }
        }
        void designForm_OnSaveReport(object sender, SaveReportEventArgs e)
        {
            // With no subscribers, nothing is serialized and IsCustomizeSave is left unchanged.
            if (this._saveHandler == null) return;

            DesignForm designForm = sender as DesignForm;
            SaveReportEventArgs args = new SaveReportEventArgs(e.Report);

            using (MemoryStream stream = new MemoryStream())
            {
                // IsCustomizeSave is true only while the layout is written and subscribers run.
                designForm.IsCustomizeSave = true;
                e.Report.SaveLayout(stream);
                // Rewinding is needed because SaveLayout leaves the position at the end, so
                // reading would copy nothing.
                stream.Seek(0, SeekOrigin.Begin);

                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                // Rewinding again lets subscribers read the stream from its start.
                stream.Seek(0, SeekOrigin.Begin);

                // Handed over at its start. The stream is disposed when this method returns, so
                // handlers must read it during the call.
                args.Stream = stream;
                // The layout is written as UTF-8.
                args.TemplateContent = Encoding.UTF8.GetString(bytes);
                this._saveHandler(this, args);
                designForm.IsCustomizeSave = false;
            }
        }

        #endregion

    }
}
