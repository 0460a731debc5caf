using System;
using System.ComponentModel;
using System.IO;
using C1.C1Excel;

namespace Torradex.Examples
{
    static partial class Program
    {
        /// <summary>Tries to make and save a workbook; the library's licence check refuses it, as there is no licence here.</summary>
        static partial void Excel(string[] args)
        {
            try
            {
                C1XLBook book = new C1XLBook();
                book.Sheets[0][0, 0].Value = "Hello";
                string file = Path.Combine(Path.GetTempPath(), "example.xls");
                book.Save(file);
                Console.WriteLine("saved:   " + file);
            }
            catch (LicenseException ex)
            {
                Console.WriteLine("refused: " + ex.Message);
            }
        }
    }
}
