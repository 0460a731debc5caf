using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.Serialization;
using System.Linq;
using C1.C1Excel;
using NPOI.HSSF.Record;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using Xunit;

namespace Torradex.Tests.Excel
{
    public class ExcelBookTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "xl-" + Guid.NewGuid().ToString("N"));

        public ExcelBookTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        // The licence check in the constructor always refuses, so the tests begin behind it:
        // an instance made without the constructor, then the public Clear().
        static C1XLBook NewBook()
        {
            C1XLBook book = (C1XLBook)FormatterServices.GetUninitializedObject(typeof(C1XLBook));
            book.Clear();
            return book;
        }

        static XLStyle DateStyle(C1XLBook book)
        {
            return new XLStyle(book) { Format = "yyyy-mm-dd" };
        }

        // a book with every kind of value, a style, sizes, a merge, links, print settings and protection
        string SaveSample()
        {
            C1XLBook book = NewBook();
            XLSheet sheet = book.Sheets[0];
            sheet.Name = "Data";
            sheet[0, 0].Value = "Hello";
            sheet[0, 1].Value = "中文文本";
            sheet[0, 2].Value = 42.5;
            sheet[0, 3].Value = 7;
            sheet[0, 4].Value = true;
            sheet[0, 5].Value = new DateTime(2024, 2, 29);
            sheet[0, 5].Style = DateStyle(book);
            sheet[0, 6].Value = new DateTime(1900, 1, 10);
            sheet[0, 6].Style = DateStyle(book);
            sheet[1, 0].Value = new Exception("#DIV/0!");
            sheet[1, 1].Value = "";

            XLStyle style = new XLStyle(book);
            style.Font = new Font("Arial", 12, FontStyle.Bold);
            style.ForeColor = Color.Red;
            style.BackColor = Color.Yellow;
            style.AlignHorz = XLAlignHorzEnum.Center;
            style.AlignVert = XLAlignVertEnum.Top;
            style.WordWrap = true;
            style.Format = "0.00";
            style.SetBorderStyle(XLLineStyleEnum.Thin);
            sheet[0, 2].Style = style;

            sheet.Rows[0].Height = 600;
            sheet.Rows[1].Visible = false;
            sheet.Columns[1].Width = 3000;
            sheet.MergedCells.Add(new XLCellRange(3, 4, 0, 1));
            sheet[2, 0].Hyperlink = "http://example.com/a.html#sec";
            sheet[2, 1].Value = "jump";
            sheet[2, 1].Hyperlink = "#Data!A1";

            XLPrintSettings print = sheet.PrintSettings;
            print.Header = "&CReport";
            print.Footer = "Page &P";
            print.MarginLeft = 1.25;
            print.CenterHorizontal = true;
            print.PrintGridlines = true;
            print.PaperKind = PaperKind.A4;
            print.ScalingFactor = 80;
            print.Copies = 2;
            print.Landscape = true;
            sheet.Locked = true;

            XLSheet second = book.Sheets.Add("第二页");
            second[0, 0].Value = 1.5;
            book.Sheets.SelectedIndex = 1;

            string file = Path.Combine(_dir, "sample.xls");
            book.Save(file);
            return file;
        }

        [Fact]
        public void LicenceCheckRefusesANewBook()
        {
            Assert.Throws<LicenseException>(() => new C1XLBook());
        }

        [Fact]
        public void SavedBookLoadsBackAsItWasSaved()
        {
            C1XLBook book = NewBook();
            book.Load(SaveSample());

            Assert.Equal(new[] { "Data", "第二页" }, new[] { book.Sheets[0].Name, book.Sheets[1].Name });
            Assert.Equal(1, book.Sheets.SelectedIndex);
            XLSheet sheet = book.Sheets["Data"];
            Assert.Equal(new object[] { "Hello", "中文文本", 42.5, 7.0, true, new DateTime(2024, 2, 29), new DateTime(1900, 1, 10) },
                new[] { 0, 1, 2, 3, 4, 5, 6 }.Select(c => sheet[0, c].Value));
            Assert.Equal("#DIV/0!", ((Exception)sheet[1, 0].Value).Message);
            Assert.Null(sheet[1, 1].Value);
            Assert.Equal(1.5, book.Sheets[1][0, 0].Value);

            XLStyle style = sheet[0, 2].Style;
            Assert.True(style.Font.Bold);
            Assert.Equal(12f, style.Font.Size);
            Assert.Equal(Color.Red.ToArgb(), style.ForeColor.ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), style.BackColor.ToArgb());
            Assert.Equal(XLPatternEnum.Solid, style.BackPattern);
            Assert.Equal(new object[] { XLAlignHorzEnum.Center, XLAlignVertEnum.Top, true, "0.00" },
                new object[] { style.AlignHorz, style.AlignVert, style.WordWrap, style.Format });
            Assert.Equal(new[] { XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin, XLLineStyleEnum.Thin },
                new[] { style.BorderLeft, style.BorderTop, style.BorderRight, style.BorderBottom });

            Assert.Equal(600, sheet.Rows[0].Height);
            Assert.False(sheet.Rows[1].Visible);
            Assert.InRange(sheet.Columns[1].Width, 2990, 3010);
            XLCellRange merged = sheet.MergedCells[0];
            Assert.Equal(new[] { 3, 4, 0, 1 }, new[] { merged.RowFrom, merged.RowTo, merged.ColumnFrom, merged.ColumnTo });
            Assert.Equal("http://example.com/a.html#sec", sheet[2, 0].Hyperlink);
            Assert.Equal("http://example.com/a.html#sec", sheet[2, 0].Value);
            Assert.Equal("#Data!A1", sheet[2, 1].Hyperlink);
            Assert.Equal("jump", sheet[2, 1].Value);

            XLPrintSettings print = sheet.PrintSettings;
            Assert.Equal(new object[] { "&CReport", "Page &P", 1.25, true, true, PaperKind.A4, 80, 2, true },
                new object[] { print.Header, print.Footer, print.MarginLeft, print.CenterHorizontal, print.PrintGridlines,
                    print.PaperKind, print.ScalingFactor, print.Copies, print.Landscape });
            Assert.True(sheet.Locked);
        }

        [Fact]
        public void AnIndependentReaderReadsTheFileAndItsFilesLoad()
        {
            IWorkbook read;
            using (FileStream fs = File.OpenRead(SaveSample()))
                read = new HSSFWorkbook(fs);
            ISheet data = read.GetSheet("Data");
            IRow row = data.GetRow(0);
            Assert.Equal("中文文本", row.GetCell(1).StringCellValue);
            Assert.Equal(42.5, row.GetCell(2).NumericCellValue);
            Assert.True(row.GetCell(4).BooleanCellValue);
            Assert.Equal(new DateTime(2024, 2, 29), row.GetCell(5).DateCellValue);
            Assert.Equal(new DateTime(1900, 1, 10), row.GetCell(6).DateCellValue);
            Assert.Equal(600, row.Height);
            Assert.True(read.GetFontAt(row.GetCell(2).CellStyle.FontIndex).IsBold);
            Assert.Equal("A4:B5", data.GetMergedRegion(0).FormatAsString());
            Assert.Equal("Data!A1", data.GetRow(2).GetCell(1).Hyperlink.Address);
            Assert.Equal("Report", data.Header.Center);
            Assert.True(data.Protect);
            Assert.Equal(1.5, read.GetSheet("第二页").GetRow(0).GetCell(0).NumericCellValue);

            HSSFWorkbook written = new HSSFWorkbook();
            ISheet sheet = written.CreateSheet("Made");
            IRow made = sheet.CreateRow(0);
            made.CreateCell(0).SetCellValue("外部");
            made.CreateCell(1).SetCellValue(3);
            made.CreateCell(2).SetCellValue(2.25);
            made.CreateCell(3).SetCellValue(false);
            sheet.CreateRow(1).CreateCell(0).SetCellFormula("B1*2");
            HSSFFormulaEvaluator.EvaluateAllFormulaCells(written);
            string file = Path.Combine(_dir, "made.xls");
            using (FileStream fs = File.Create(file))
                written.Write(fs);

            C1XLBook book = NewBook();
            book.Load(file);
            XLSheet loaded = book.Sheets["Made"];
            Assert.Equal(new object[] { "外部", 3.0, 2.25, false }, new[] { 0, 1, 2, 3 }.Select(c => loaded[0, c].Value));
            Assert.Equal(6.0, loaded[1, 0].Value);
        }

        // a book NPOI writes, loaded and saved back, then read with NPOI again
        HSSFWorkbook RoundTrip(HSSFWorkbook written, Action<C1XLBook> check)
        {
            string file = Path.Combine(_dir, "npoi.xls");
            using (FileStream fs = File.Create(file))
                written.Write(fs);
            C1XLBook book = NewBook();
            book.Load(file);
            check(book);
            book.Save(file);
            using (FileStream fs = File.OpenRead(file))
                return new HSSFWorkbook(fs);
        }

        [Fact]
        public void AHiddenSheetSurvivesLoadAndSave()
        {
            HSSFWorkbook written = new HSSFWorkbook();
            foreach (string name in new[] { "Sales", "Notes", "Hidden" })
                written.CreateSheet(name).CreateRow(0).CreateCell(0).SetCellValue(name);
            written.SetSheetHidden(2, SheetState.Hidden);

            HSSFWorkbook read = RoundTrip(written, book => Assert.Equal("Hidden", book.Sheets[2][0, 0].Value));
            Assert.Equal(3, read.NumberOfSheets);
            Assert.True(read.IsSheetHidden(2));
        }

        [Fact]
        public void AUrlLinkWithTrailingMonikerDataLoadsClean()
        {
            HSSFWorkbook written = new HSSFWorkbook();
            ICell cell = written.CreateSheet("Links").CreateRow(0).CreateCell(0);
            cell.SetCellValue("page");
            cell.Hyperlink = new HSSFHyperlink(HyperlinkType.Url) { Address = "http://example.com/page.html" };

            RoundTrip(written, book => Assert.Equal("http://example.com/page.html", book.Sheets[0][0, 0].Hyperlink));
        }

        [Fact]
        public void LandscapeAloneIsValidForNpoisReader()
        {
            C1XLBook book = NewBook();
            book.Sheets[0].PrintSettings.Landscape = true;
            string file = Path.Combine(_dir, "landscape.xls");
            book.Save(file);

            using (FileStream fs = File.OpenRead(file))
            {
                IPrintSetup setup = new HSSFWorkbook(fs).GetSheetAt(0).PrintSetup;
                // NPOI names the SETUP bit 0x0004 "not initialised" ValidSettings: it must be clear
                Assert.False(setup.ValidSettings);
                Assert.True(setup.Landscape);
            }
        }

        [Fact]
        public void AGeneralNumberStaysANumber()
        {
            C1XLBook book = NewBook();
            book.Sheets[0][0, 0].Value = 42;
            book.Sheets[0][0, 0].Style = new XLStyle(book) { Format = "General" };
            string file = Path.Combine(_dir, "general.xls");
            book.Save(file);

            book.Load(file);
            Assert.Equal(42.0, book.Sheets[0][0, 0].Value);
            Assert.Equal("", XLStyle.FormatXLToDotNet("GENERAL"));
        }

        [Fact]
        public void CellsRowsAndColumnsWithoutAStyleUseTheDefaultCellFormat()
        {
            C1XLBook book = NewBook();
            XLSheet sheet = book.Sheets[0];
            sheet[0, 0].Value = "plain";
            sheet[0, 1].Value = 2.5;
            sheet[0, 2].Value = "default look";
            sheet[0, 2].Style = new XLStyle(book);
            sheet.Rows[0].Height = 400;
            sheet.Columns[1].Width = 3000;
            string file = Path.Combine(_dir, "plain.xls");
            book.Save(file);
            // loaded cells carry the file's default format as a style; saved back they keep it
            book.Load(file);
            book.Save(file);

            using (FileStream fs = File.OpenRead(file))
            {
                HSSFWorkbook read = new HSSFWorkbook(fs);
                HSSFRow row = (HSSFRow)read.GetSheetAt(0).GetRow(0);
                Assert.Equal(new short[] { 15, 15, 15, 15 }, new[] { row.GetCell(0).CellStyle.Index, row.GetCell(1).CellStyle.Index,
                    row.GetCell(2).CellStyle.Index, row.RowRecord.XFIndex });
                Assert.Equal(ExtendedFormatRecord.XF_CELL, read.Workbook.GetExFormatAt(15).XFType);
                Assert.Null(read.GetSheetAt(0).GetColumnStyle(1));
            }
        }

        [Fact]
        public void FileLinksKeepTheirParentStepsAndLoadWithoutATrailingZero()
        {
            // NPOI stores a file link's path in 8-bit form only, with its steps and no up-level count
            HSSFWorkbook written = new HSSFWorkbook();
            ICell cell = written.CreateSheet("Links").CreateRow(0).CreateCell(0);
            cell.SetCellValue("book");
            cell.Hyperlink = new HSSFHyperlink(HyperlinkType.File) { Address = @"..\data\book.xls" };

            string file = Path.Combine(_dir, "npoi.xls");
            RoundTrip(written, book =>
            {
                Assert.Equal(@"..\data\book.xls", book.Sheets[0][0, 0].Hyperlink);
                book.Sheets[0][1, 0].Hyperlink = "../../up/other.xls";
            });

            // the stored path leaves out the steps that the up-level count stands for
            using (FileStream fs = File.OpenRead(file))
            {
                HyperlinkRecord[] links = RecordFactory.CreateRecords(new POIFSFileSystem(fs).CreateDocumentInputStream("Workbook"))
                    .OfType<HyperlinkRecord>().ToArray();
                Assert.Equal(new object[] { 1, @"data\book.xls", 2, @"up\other.xls" },
                    new object[] { links[0].FileOptions, links[0].Address, links[1].FileOptions, links[1].Address });
            }
            C1XLBook loaded = NewBook();
            loaded.Load(file);
            Assert.Equal(@"..\..\up\other.xls", loaded.Sheets[0][1, 0].Hyperlink);
        }

        [Fact]
        public void AWidthSetBeforeTheColumnJoinsASheetIsKept()
        {
            C1XLBook book = NewBook();
            XLColumn column = new XLColumn { Width = 3000 };
            book.Sheets[0].Columns.Add(column);
            book.Sheets[0][0, 0].Value = 1;
            Assert.InRange(column.Width, 2990, 3010);
            string file = Path.Combine(_dir, "width.xls");
            book.Save(file);

            book.Load(file);
            Assert.InRange(book.Sheets[0].Columns[0].Width, 2990, 3010);
        }

        [Fact]
        public void LargeStringTablesSpanContinueRecordsAndPassIndex65535()
        {
            // over 65536 shared strings, 8-bit and 16-bit, whose chars cross CONTINUE records
            const int rows = 32800;
            C1XLBook book = NewBook();
            XLSheet sheet = book.Sheets[0];
            for (int r = 0; r < rows; r++)
            {
                sheet[r, 0].Value = r + new string('a', 13);
                sheet[r, 1].Value = r + new string('表', 7);
            }
            string file = Path.Combine(_dir, "large.xls");
            book.Save(file);

            C1XLBook loaded = NewBook();
            loaded.Load(file);
            for (int r = 0; r < rows; r++)
            {
                Assert.Equal(r + new string('a', 13), loaded.Sheets[0][r, 0].Value);
                Assert.Equal(r + new string('表', 7), loaded.Sheets[0][r, 1].Value);
            }
            using (FileStream fs = File.OpenRead(file))
                Assert.Equal((rows - 1) + new string('表', 7), new HSSFWorkbook(fs).GetSheetAt(0).GetRow(rows - 1).GetCell(1).StringCellValue);
        }

        [Fact]
        public void BadFilesEmptyBooksBadNamesAndOverlapsAreRefused()
        {
            // a text file longer and shorter than a compound file header
            foreach (string content in new[] { new string('x', 600), "hello" })
            {
                string text = Path.Combine(_dir, "text.xls");
                File.WriteAllText(text, content);
                Assert.Equal("Invalid File Format.", Assert.Throws<ApplicationException>(() => NewBook().Load(text)).Message);
            }

            C1XLBook book = NewBook();
            book.Sheets.Clear();
            Assert.Throws<ArgumentException>(() => book.Save(Path.Combine(_dir, "empty.xls")));
            Assert.False(File.Exists(Path.Combine(_dir, "empty.xls")));

            book = NewBook();
            XLSheet first = book.Sheets[0];
            XLSheet second = book.Sheets.Add();
            Assert.Throws<ArgumentException>(() => first.Name = new string('n', 32));
            Assert.Throws<ArgumentException>(() => first.Name = "a/b");
            Assert.Throws<ArgumentException>(() => first.Name = "");
            Assert.Throws<ArgumentException>(() => second.Name = first.Name.ToUpper());
            Assert.Throws<ArgumentException>(() => book.Sheets.Add(first.Name));

            first.MergedCells.Add(new XLCellRange(0, 1, 0, 1));
            Assert.Null(first.MergedCells.Add(new XLCellRange(1, 2, 1, 2)));
            Assert.Equal(1, first.MergedCells.Count);
        }

        [Fact]
        public void NumberFormatsConvertBetweenDotNetAndExcel()
        {
            Assert.Equal("#,##0.00", XLStyle.FormatDotNetToXL("#,##0.00"));
            Assert.Equal("0.00", XLStyle.FormatDotNetToXL("F2"));
            Assert.Equal("yyyy-MM-dd", XLStyle.FormatXLToDotNet("yyyy-mm-dd"));
            Assert.Equal("HH:mm:ss", XLStyle.FormatXLToDotNet("hh:mm:ss"));
            Assert.Equal("h:mm tt", XLStyle.FormatXLToDotNet("h:mm AM/PM"));
            Assert.Equal("0.00E+00", XLStyle.FormatXLToDotNet("0.00E+00"));
            // no format for a date is the short date, in Excel's letters
            Assert.Equal(XLStyle.FormatDotNetToXL("d", typeof(DateTime)), XLStyle.FormatDotNetToXL("", typeof(DateTime)));
            Assert.NotEqual("d", XLStyle.FormatDotNetToXL(null, typeof(DateTime)));
        }
    }
}
