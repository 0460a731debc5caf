using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using Torradex.Winform.Contorls.Reporter;
using Xunit;

namespace Torradex.Tests.Reporter
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, so only one of these modal windows runs
    /// a message loop at a time.
    /// </summary>
    [Collection("WinForms")]
    public class ReporterTests
    {
        /// <summary>
        /// Each call gets its own temp folder, and the file name "Sales" is what the report is
        /// expected to take as its name.
        /// </summary>
        static string Template(string layout)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "Sales.repx");
            File.WriteAllText(file, layout);
            return file;
        }

        // Runs act on the modal form once it is shown, then closes it; asserts stay outside the message loop.
        static void WhenShown<T>(Action<T> act) where T : Form
        {
            EventHandler idle = null;
            System.Threading.Thread thread = System.Threading.Thread.CurrentThread;
            idle = (s, e) =>
            {
                // Only the thread that registered acts, so forms shown by another thread's loop
                // are left alone.
                if (System.Threading.Thread.CurrentThread != thread) return;
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                // Idle can fire before the form exists or is visible; keep waiting until it is
                // shown.
                if (form == null || !form.Visible) return;
                // Unsubscribe before acting so act runs once, even though closing raises more idle
                // events.
                Application.Idle -= idle;
                // Exceptions are dropped so nothing escapes the loop; the test's asserts then fail
                // on the values left unset. Close ends the modal call so it returns.
                try { act(form); } catch { } finally { form.Close(); }
            };
            Application.Idle += idle;
        }

        [Fact]
        public void DesignerSavesEditedLayoutAndNamesReport()
        {
            string file = Template("<Report>a</Report>");
            Designer designer = new Designer();
            CalculatedField field = new CalculatedField();
            designer.CalculatedFields.Add(field);
            object data = new object();
            SaveReportEventArgs saved = null;
            string content = null, read = null;
            long length = -1;
            // Length is taken before ReadToEnd, which moves the stream to its end.
            designer.OnSave += (s, e) => { saved = e; content = e.TemplateContent; length = e.Stream.Length; read = new StreamReader(e.Stream).ReadToEnd(); };
            bool[] flags = null;
            // Registered before Create, because Create shows the form modally and returns only
            // after it closes.
            WhenShown<DesignForm>(f =>
            {
                flags = new[] { f.AllowNewFile, f.AllowOpenFile, f.AllowSaveAsFile };
                // Non-ASCII text makes byte and char counts differ: 19 chars, 23 UTF-8 bytes.
                f.Controls.Find("txtLayout", true)[0].Text = "<Report>报表</Report>";
                f.Controls.OfType<ToolStrip>().First().Items["btnSave"].PerformClick();
            });

            XtraReport report = designer.Create(file, null, data, ReporterFunctionEnum.AllowOpen);

            // Only AllowOpen was passed, so new and save-as stay off.
            Assert.Equal(new[] { false, true, false }, flags);
            Assert.Equal("Sales", report.DisplayName);
            Assert.Equal("Sales", report.Name);
            Assert.Same(data, report.DataSource);
            Assert.Equal(new[] { field }, report.CalculatedFields);
            Assert.Same(report, saved.Report);
            Assert.Equal("<Report>报表</Report>", content);
            Assert.Equal(System.Text.Encoding.UTF8.GetByteCount(content), length);
            Assert.Equal(content, read);
        }

        [Fact]
        public void DesignerAndPrinterRefuseMissingTemplate()
        {
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".repx");
            Assert.Throws<FileNotFoundException>(() => new Designer().Create(missing, null));
            Assert.Throws<FileNotFoundException>(() => new Printer(missing, null));
        }

        [Fact]
        public void PrinterPreviewShowsTemplateWithGivenFlags()
        {
            Printer printer = new Printer(Template("<Report>p</Report>"), new object());
            printer.Print();
            printer.PrintQuickly();
            string page = null;
            bool[] flags = null;
            WhenShown<PrintForm>(f =>
            {
                page = f.Controls.OfType<TextBox>().First().Text;
                flags = new[] { f.MainMenuStrip.Visible, f.AllowOpenFile, f.AllowSaveFile };
            });

            printer.PrintPreview(ReporterFunctionEnum.ShowMenu | ReporterFunctionEnum.AllowSave);

            Assert.Equal("<Report>p</Report>", page);
            // ShowMenu | AllowSave: menu shown and saving allowed, opening not.
            Assert.Equal(new[] { true, false, true }, flags);
        }

        [Fact]
        public void LabelsMappedPropertiesOfReportControls()
        {
            PropertyDescriptorCollection label = CustomPropertyDescriptor.GetCustomProperties(new XRLabel(), null);
            // Mapped names read "Chinese(English)"; properties without a mapping, like DataSource,
            // keep their plain name.
            Assert.Equal("网站(Site)", label["Site"].DisplayName);
            Assert.Equal("容器(Container)", label["Container"].DisplayName);

            PropertyDescriptorCollection report = CustomPropertyDescriptor.GetCustomProperties(new XtraReport(), null);
            Assert.Equal("名称(DisplayName)", report["DisplayName"].DisplayName);
            Assert.Equal("数据字段(CalculatedFields)", report["CalculatedFields"].DisplayName);
            Assert.Equal("DataSource", report["DataSource"].DisplayName);

            PropertyDescriptorCollection band = CustomPropertyDescriptor.GetCustomProperties(new DetailBand(), null);
            // Bands get the same Site mapping as controls.
            Assert.Equal("网站(Site)", band["Site"].DisplayName);
        }

        [Fact]
        public void LeavesObjectWithoutMappingAsItIs()
        {
            PropertyDescriptorCollection props = CustomPropertyDescriptor.GetCustomProperties(new XRControl(), null);
            // NotEmpty keeps the following All check from passing on an empty set.
            Assert.NotEmpty(props);
            Assert.All(props.Cast<PropertyDescriptor>(), p => Assert.Equal(p.Name, p.DisplayName));
        }
    }
}
