/*
 * Models one worksheet: it owns the row, column and merged-range collections, the default row
 * height and column width, the protection flag and lazily created print settings, and it reads and
 * writes the sheet's BIFF substream. When a workbook is opened, the second constructor takes the
 * offset, options and name from a catalog record, and Load later seeks to that offset and routes
 * each record to a collection, the cell reader or the print settings until EOF. Save writes the
 * substream at the stream's current position and records that position in _offset. SaveCatalog
 * writes _offset as it stands, so Save has to run first for the offset to be current. The
 * two-index indexer creates rows, columns and cells on demand, while GetCell only looks.
 */
using System;
using System.Collections;

namespace C1.C1Excel
{
	/// <summary>
	/// Represents a sheet in a C1XLBook. 
	/// </summary>
	public class XLSheet
    {
        // window flags
        internal enum WindowSheetFlags : short
        {
            /// <summary>
            /// Bit values of the WINDOW2 flags word. Load tests only Selected, and Save writes
            /// _defaultSheetFlags plus Selected for the book's selected sheet.
            /// </summary>
            Formulas = 0x0001,
            GridLines = 0x0002,
            RowColHeading = 0x0004,
            FreezePanes = 0x0008,
            Zeros = 0x0010,
            DefaultHeader = 0x0020,
            Arabic = 0x0040,
            Guts = 0x0080,
            FreezePanesNoSplit = 0x0100,
            Selected = 0x0200,
            Paged = 0x0400,
            PageBrkPreview = 0x0800,
        }

        /// <summary>
        /// Shared by every sheet; Selected is not included and is added per sheet in Save.
        /// </summary>
        internal static WindowSheetFlags _defaultSheetFlags =
                        WindowSheetFlags.GridLines |
                        WindowSheetFlags.RowColHeading |
                        WindowSheetFlags.Zeros |
                        WindowSheetFlags.DefaultHeader |
                        WindowSheetFlags.Guts |
                        WindowSheetFlags.Paged;

        // stored when saving
        internal C1XLBook _book;
        internal XLRowCollection _rows;
        internal XLColumnCollection _cols;
        internal XLCellRangeCollection _merged;
        internal XLPrintSettings _printSettings;
        /// <summary>
        /// _offset is the stream position of this sheet's BOF record, read from or written to the
        /// catalog. A nonzero high byte in _options makes IsWorkSheet false.
        /// </summary>
        internal uint _offset;
        internal short _options;

        // other data
        internal string _name;
        /// <summary>
        /// Written and read as the DEFROWHEIGHT value without conversion.
        /// </summary>
        internal ushort _defRowHeight = 0xFF;
        /// <summary>
        /// In 1/256 of a character: 8&lt;&lt;8 = 2048 matches a DEFCOLWIDTH of 8, since Load
        /// multiplies that record by 256 and Save divides by 256.
        /// </summary>
        internal ushort _defColWidth = (8 << 8);
        internal bool _locked = false;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="XLSheet"/> class.
        /// </summary>
        /// <param name="book">A reference to the C1XLBook that will contain this sheet.</param>
        /// <exception cref="ArgumentException">If the book parameter is null.</exception>
        internal XLSheet(C1XLBook book)
        {
            // The collections reach the book through this sheet, so a null book is rejected before
            // any of them is created.
            if (book == null)
                throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("Invalid parameter in XLSheet ctor ('book' must be non-null)."));

            _book = book;
            _rows = new XLRowCollection(this);
            _cols = new XLColumnCollection(this);
            _name = NewSheetName(book);
            _merged = new XLCellRangeCollection(this);
        }

        internal XLSheet(C1XLBook book, BiffReader br)
        {
            if (book == null)
                throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("Invalid parameter in XLSheet ctor ('book' must be non-null)."));

            _book = book;
            _rows = new XLRowCollection(this);
            _cols = new XLColumnCollection(this);
            // Reads the catalog entry in order: the offset of the sheet's data, the option word,
            // then the name. The sheet's data itself is read later by Load.
            _offset = br.ReadUInt32();
            _options = br.ReadInt16();
            _name = br.ReadString(true);
            _merged = new XLCellRangeCollection(this);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the C1XLBook that contains this sheet
        /// </summary>
        public C1XLBook Book
        {
            get { return _book; }
        }
        /// <summary>
        /// Gets or sets the sheet's name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Assigning the current name returns before validation, so it never throws.
                // Otherwise the name must have 1 to 31 characters, contain none of
                // _badSheetNameChars, and be unused by any other sheet in the book.
                if (_name == value)
                    return;
                //
                if (value == null || value.Length == 0 || value.Length > 31 || value.IndexOfAny(_badSheetNameChars) > -1)
                    throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \\ or ?."));
                //
                if (_book.Sheets.Contains(value) && _book.Sheets[value] != this)
                    throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("This sheet name is already in use."));
                //
                _name = value;
            }
        }
        /// <summary>
        /// Gets the collection of rows of this sheet.
        /// </summary>
        public XLRowCollection Rows
        {
            get { return _rows; }
        }
        /// <summary>
        /// Gets the collection of columns on this sheet
        /// </summary>
        public XLColumnCollection Columns
        {
            get { return _cols; }
        }
        /// <summary>
        /// Gets the collection of groups of cells that are merged into a larger single cell.
        /// </summary>
        public XLCellRangeCollection MergedCells
        {
            get { return _merged; }
        }
        /// <summary>
        /// Gets or sets the height (in twips or 1/20 points) of a single row for this sheet.
        /// </summary>
        public int DefaultRowHeight
        {
            get { return _defRowHeight; }
            set
            {
                // Clamped to 0..65535 to fit the ushort field, so 70000 becomes 65535 and -5
                // becomes 0.
                if (value < 0)
                    value = 0;
                if (value > 0xFFFF)
                    value = 0xFFFF;
                _defRowHeight = (ushort)value;
            }
        }
        /// <summary>
        /// Gets or sets the Default column width
        /// </summary>
        /// <remarks>The DefaultColumnWidth property provides
        ///  the global setting of the width (in characters)
        /// of a column on this sheet.</remarks>
        public int DefaultColumnWidth
        {
            // Same conversion as XLColumn.Width: the internal unit times TwipsPerChar over 256,
            // rounded with Math.Round.
            get { return (int)Math.Round(_defColWidth * Book.TwipsPerChar / 256.0F, 0); }
            set 
            {
                // Converted first, then clamped to the ushort range. The stored value is what
                // STANDARDWIDTH writes, and divided by 256 what DEFCOLWIDTH writes.
                value = (int)Math.Round(value * 256.0F / Book.TwipsPerChar, 0);
                if (value < 0)
                    value = 0;
                if (value > 0xFFFF)
                    value = 0xFFFF;
                _defColWidth = (ushort)value;
            }
        }
        /// <summary>
        /// Returns a C1XLCell object given its zero-based row and column indices into the grid.
        /// </summary>
        public XLCell this[int rowIndex, int colIndex]
        {
            // Grows rows, columns, the row's cell list and finally the cell itself as needed, so
            // any read creates storage. Columns are added before the list is padded, so through
            // this path a row's list never outgrows the column count. For example, on an empty
            // sheet this[2, 3] adds three rows and four columns, pads row 2's list to four nulls,
            // and fills slot 3.
            get
            {
                // Ensure row exists
                while (_rows.Count <= rowIndex)
                    _rows.Add();
                // Ensure column exists
                while (_cols.Count <= colIndex)
                    _cols.Add();
                // Get row
                XLRow row = _rows[rowIndex];
                // Ensure array of cells exists
                if (row._cells == null)
                    row._cells = new ArrayList();
                // Add cell if required
                ArrayList cells = row._cells;
                while (cells.Count <= colIndex)
                    cells.Add(null);
                // Make sure cell exists
                if (cells[colIndex] == null)
                    cells[colIndex] = new XLCell();
                // Return cell
                return (XLCell)cells[colIndex];
            }
        }
        /// <summary>
        /// Return a cell element informing index
        /// </summary>
        /// <param name="rowIndex">Index of row</param>
        /// <param name="colIndex">Index of column</param>
        /// <returns>XLCell instance</returns>
        public XLCell GetCell(int rowIndex, int colIndex)
        {
            // Check row
            if (rowIndex >= _rows.Count)
                return null;
			// Check column
			if (colIndex >= _cols.Count)
				return null;
            // Get row
            XLRow row = _rows[rowIndex];
            // Returns null for a position outside the rows, the columns or the row's cell list,
            // and for a slot never filled; nothing is created.
            if (row == null || row._cells == null || colIndex >= row._cells.Count)
                return null;
            // Return cell
            return (XLCell)row._cells[colIndex];
        }
        /// <summary>
        /// Gets or sets a value that indicates whether the worksheet is protected.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }
        /// <summary>
        /// Gets or sets the sheet's settings for printing.
        /// </summary>
        public XLPrintSettings PrintSettings
        {
            get 
            {
                // Created on first read. Save tests _printSettings directly, so a sheet never
                // given settings neither writes nor creates any.
                if (_printSettings == null)
                    _printSettings = new XLPrintSettings();
                return _printSettings; 
            }
            set { _printSettings = value; }
        }
        #endregion

        #region Internal methods
        // generate a new sheet name for a book
        internal string NewSheetName(C1XLBook book)
        {
            // Starts at one more than the book's sheet count and counts up until a name is free.
            // With two sheets and Sheet3 already taken, it tries Sheet3 and then returns Sheet4.
            int index = book.Sheets.Count;
            for (;;)
            {
                string name = string.Format("Sheet{0}", index+1);
                if (!book.Sheets.Contains(name))
                    return name;
                index++;
            }
        }

        // check whter this is a worksheet or a chart
        internal bool IsWorkSheet
        {
            // True only when the high byte of the catalog option word is zero; an option word of
            // 0x0200 gives false.
            get { return (_options & 0xff00) == 0; }
        }
        // load sheet from a stream
        internal void Load(System.IO.Stream stream)
        {
            // position stream on sheet data
            stream.Position = _offset;
            BiffReader br = new BiffReader(stream);

            // BOF record
            br.Read();
            // Positions at the catalog offset; the first record must be a sheet-stream BOF in the
            // Excel 97 format, otherwise an ApplicationException is thrown.
            if (br.Code != BiffCode.BOF)
                throw new ApplicationException(C1.Util.Localization.C1Localizer.GetString("Invalid File Format."));
            // ...validate
            BiffRecordBOF bof = new BiffRecordBOF(br);
            if (bof.StreamType != StreamType.SHEET || !bof.IsExcel97)
                throw new ApplicationException(C1.Util.Localization.C1Localizer.GetString("Invalid File Format."));

            // read until EOF
            for (; ; )
            {
                br.Read();
                // Records with codes not listed here are skipped, and the loop ends only on EOF.
                switch (br.Code)
                {
                    case BiffCode.EOF:
                        return;

                    case BiffCode.DEFROWHEIGHT:
                        br.ReadInt16(); // option flags (always 0)
                        _defRowHeight = br.ReadUInt16();
                        break;
                    case BiffCode.DEFCOLWIDTH:
                        // DEFCOLWIDTH holds whole characters and STANDARDWIDTH the internal 1/256
                        // unit; whichever comes later in the stream decides _defColWidth.
                        _defColWidth = (ushort)(br.ReadUInt16() * 256);
                        break;
                    case BiffCode.STANDARDWIDTH:
                        _defColWidth = br.ReadUInt16();
                        break;
                    case BiffCode.COLINFO:
                        // The COLINFO handler creates the columns it needs through the column
                        // indexer.
                        Columns.Load(br);
                        break;
                    case BiffCode.ROWINFO:
                        Rows.Load(br);
                        break;

                    case BiffCode.BLANK:
                    case BiffCode.NUMBER:
                    case BiffCode.LABEL:
                    case BiffCode.BOOLERR:
                    case BiffCode.FORMULA:
                    case BiffCode.LABELSST:
                    case BiffCode.RK:
                    case BiffCode.MULRK:
                    case BiffCode.MULBLANK:
                        // Every cell value record is parsed by XLCell.Read, which receives the
                        // sheet so it can place the cell.
                        XLCell.Read(this, br);
                        break;

                    case BiffCode.LEFTMARGIN:
                    case BiffCode.RIGHTMARGIN:
                    case BiffCode.TOPMARGIN:
                    case BiffCode.BOTTOMMARGIN:
                    case BiffCode.PRINTHEADERS:
                    case BiffCode.PRINTGRIDLINES:
                    case BiffCode.HEADER:
                    case BiffCode.FOOTER:
                    case BiffCode.HCENTER:
                    case BiffCode.VCENTER:
                    case BiffCode.SETUP:
                        // Going through the PrintSettings property creates the settings object on
                        // the first print record.
                        PrintSettings.Read(br);
                        break;

                    case BiffCode.MERGEDCELLS:
                        {
                            // The record holds a count followed by four 16-bit values per range,
                            // passed to XLCellRange in the order read.
                            int count = br.ReadUInt16();
                            for (int i = 0; i < count; i++)
                            {
                                XLCellRange cr = new XLCellRange(br.ReadUInt16(), br.ReadUInt16(), br.ReadUInt16(), br.ReadUInt16());
                                _merged.Add(cr);
                            }
                        }
                        break;

                    case BiffCode.HLINK:
                        {
                            XLHyperlink h = new XLHyperlink(br);
                            // The link's range is clamped to rows 0 to 65535 and columns 0 to 255.
                            // Every cell inside gets the link through the indexer, which creates
                            // rows, columns and cells as needed, so rows 0-1 by columns 0-2 sets
                            // six cells.
                            int rowFirst = Math.Max(h._rowFirst, 0);
                            int rowLast = Math.Min(h._rowLast, (int)ushort.MaxValue);
                            int colFirst = Math.Max(h._colFirst, 0);
                            int colLast = Math.Min(h._colLast, (int)byte.MaxValue);
                            for (int r = rowFirst; r <= rowLast; r++)
                                for (int c = colFirst; c <= colLast; c++)
                                    this[r, c].Hyperlink = h._link;
                        }
                        break;

                    case BiffCode.BOF:
                        // skip embedded substream
                        while (br.Code != BiffCode.EOF)
                            br.Read();
                        break;

                    case BiffCode.WINDOW2:
                        short flags = br.ReadInt16();
                        // A set Selected bit makes this sheet the book's selected sheet.
                        if ((flags & (short)WindowSheetFlags.Selected) != 0)
                            Book.Sheets.SelectedIndex = Book.Sheets.IndexOf(this);
                        break;

                    case BiffCode.PROTECT:
                        // Any nonzero protection value locks the sheet.
                        Locked = br.ReadInt16() != 0;
                        break;
                }
            }
        }
        internal void SaveCatalog(BiffWriter bw)
        {
            // Writes the current _offset, so the entry carries the right position only after Save
            // has run for this sheet.
            bw.Open(BiffCode.BOUNDSHEET);
            bw.Write(_offset);
            bw.Write(_options);
            bw.WriteShortString(_name);
            bw.Close();
        }

        internal void Save(System.IO.Stream stream)
        {
            // save sheet data at current stream position
            _offset = (uint)stream.Position;
            BiffWriter bw = new BiffWriter(stream);

            // BOF record
            BiffRecordBOF bof = new BiffRecordBOF(StreamType.SHEET);
            bof.Save(bw);

            // save print settings
            if (_printSettings != null)
            {
                // Print headers and gridlines are written before DEFROWHEIGHT; the remaining print
                // settings follow it through PrintSettings.Write.
                if (PrintSettings.PrintHeaders)
                {
                    bw.Open(BiffCode.PRINTHEADERS);
                    bw.Write((short)1);
                    bw.Close();
                }
                if (PrintSettings.PrintGridlines)
                {
                    bw.Open(BiffCode.PRINTGRIDLINES);
                    bw.Write((short)1);
                    bw.Close();
                }
            }

            // default row height
            bw.Open(BiffCode.DEFROWHEIGHT);
            bw.Write((short)0x0D);
            bw.Write(_defRowHeight);
            bw.Close();

            // save print settings
            if (_printSettings != null)
            {
                PrintSettings.Write(bw);
            }

            // maybe protected sheet
            if (Locked)
            {
                bw.Open(BiffCode.PROTECT);
                bw.Write((short)1);
                bw.Close();
            }
            
			// default column width (in characters)
			bw.Open(BiffCode.DEFCOLWIDTH);
			// Integer division keeps only whole characters: 2048 writes 8 and 2100 also writes 8,
			// while STANDARDWIDTH keeps the full value.
			bw.Write((ushort)(_defColWidth / 256));
			bw.Close();
			// default column width
			bw.Open(BiffCode.STANDARDWIDTH);
			bw.Write(_defColWidth);
			bw.Close();

			// save columns (widths)
			Columns.Save(bw);
            // calculate dimensions (max occupied rows & columns)
            int rows = Rows.Count;
            int cols = Columns.Count;
            // Dimensions start from the row and column counts and grow to cover merged ranges.
            // With 3 rows and a range ending at row 9, rows becomes 10.
            foreach (XLCellRange cr in _merged)
            {
                rows = Math.Max(rows, cr.RowTo + 1);
                cols = Math.Max(cols, cr.ColumnTo + 1);
            }

            // DIMENSIONS
            bw.Open(BiffCode.DIMENSIONS);
            // Written as first row 0 and the row count as 32-bit values, then first column 0, the
            // column count and a zero as 16-bit values.
            bw.Write(0);
            bw.Write(rows);
            bw.Write((short)0);
            bw.Write((short)cols);
            bw.Write((short)0);
            bw.Close();

            // save rows
            Rows.Save(bw);

            // save cells (all of them to preserve style, etc)
            for (int r = 0; r < Rows.Count; r++)
            {
                // Every row and column position is passed to XLCell.Write, whether or not a cell
                // object exists there.
                for (int c = 0; c < Columns.Count; c++)
                {
                    XLCell.Write(this, bw, r, c);
                }
            }

            // WINDOW2
            WindowSheetFlags flags = _defaultSheetFlags;
            // Only the book's selected sheet gets the Selected bit, which Load reads back.
            if (Book.Sheets.IndexOf(this) == Book.Sheets.SelectedIndex)
            {
                flags |= WindowSheetFlags.Selected;
            }
            bw.Open(BiffCode.WINDOW2);
            bw.Write((short)flags);
            // The remaining WINDOW2 fields are all written as zero.
            bw.Write((short)0);
            bw.Write((short)0);
            bw.Write(0);
            bw.Write((short)0);
            bw.Write((short)0);
            bw.Write(0);
            bw.Close();

            // merged cells
            if (_merged != null && _merged.Count > 0)
            {
                int index = 0;
                int count = _merged.Count;
                while (count > 0)
                {
                    // Merged ranges are split into records of at most 1024 ranges each, so 2500
                    // ranges give records of 1024, 1024 and 452.
                    int len = Math.Min(count, 1024);
                    bw.Open(BiffCode.MERGEDCELLS);
                    bw.Write((short)len);
                    for (int j = index; j < index + len; j++)
                    {
                        XLCellRange cr = _merged[j];
                        // Each range is written as four 16-bit values in the same order Load reads
                        // them.
                        bw.Write((short)cr.RowFrom);
                        bw.Write((short)cr.RowTo);
                        bw.Write((short)cr.ColumnFrom);
                        bw.Write((short)cr.ColumnTo);
                    }
                    bw.Close();

                    count -= len;
                    index += len;
                }
            }

            // Write EOF record
            bw.Open(BiffCode.EOF);
            bw.Close();
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Characters rejected by the Name setter.
        /// </summary>
        private static char[] _badSheetNameChars = new char[] { ':', '*', '?', '\\', '/', '[', ']' };
        #endregion
    }
}
