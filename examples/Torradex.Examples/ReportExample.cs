using System;
using System.ComponentModel;
using System.IO;
using DevExpress.XtraReports.UI;
using Torradex.Winform.Contorls.Reporter;

namespace Torradex.Examples
{
    static partial class Program
    {
        /// <summary>Prints the Chinese labels of a report label's properties, then opens the designer on a small template
        /// (or on the template given after the verb); saving there prints the layout.</summary>
        static partial void Report(string[] args)
        {
            foreach (PropertyDescriptor property in CustomPropertyDescriptor.GetCustomProperties(new XRLabel(), null))
                Console.WriteLine("XRLabel {0,-10} {1}", property.Name, property.DisplayName);

            string file = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "Sales.repx");
            if (args.Length < 2) File.WriteAllText(file, "<Report Name=\"Sales\">\n  <Label Text=\"销售报表\" />\n</Report>\n");

            Designer designer = new Designer();
            designer.OnSave += (s, e) => Console.WriteLine("saved {0}:\n{1}", e.Report.DisplayName, e.TemplateContent);
            XtraReport report = designer.Create(file, null, null, ReporterFunctionEnum.AllowNew | ReporterFunctionEnum.AllowOpen | ReporterFunctionEnum.AllowSaveAs);
            Console.WriteLine("designed report: " + report.DisplayName);
        }
    }
}
