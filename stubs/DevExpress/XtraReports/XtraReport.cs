// Stand-in for the XtraReports report engine (DevExpress.XtraReports.UI), which is not served and is not rebuilt:
// a report keeps the layout text of its template, writes it back, keeps its data source, names and calculated
// fields, and its print calls render nothing (there is no printer here). Only the members the project calls.
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : XtraReportBase
    {
        private string _layout = string.Empty;

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public object DataSource { get; set; }

        public CalculatedFieldCollection CalculatedFields { get; } = new CalculatedFieldCollection();

        public static XtraReport FromFile(string path, bool loadState)
        {
            XtraReport report = new XtraReport();
            report.LoadLayout(path);
            return report;
        }

        public void LoadLayout(string fileName)
        {
            _layout = File.ReadAllText(fileName);
        }

        public void LoadLayout(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
                _layout = reader.ReadToEnd();
        }

        public void SaveLayout(Stream stream)
        {
            using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
                writer.Write(_layout);
        }

        public void PrintDialog()
        {
        }

        public void Print()
        {
        }
    }

    public class CalculatedField
    {
    }

    public class CalculatedFieldCollection : Collection<CalculatedField>
    {
    }
}
