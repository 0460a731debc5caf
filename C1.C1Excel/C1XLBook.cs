using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using C1.Util.Localization;
using C1.Win;
using C1.C1Excel.Design;

namespace C1.C1Excel
{
	/// <summary>
	/// Represents a Microsoft Excel compatible workbook (.xls).
	/// </summary>
	[
	ToolboxBitmap(typeof(C1XLBook)),
	Designer(typeof(C1XLBookDesigner)),
	LicenseProvider(typeof(LicenseProvider))
	]
	public partial class C1XLBook : Component
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1XLBook"/> class.
		/// </summary>
		public C1XLBook()
		{
			// Clear runs after validation so a new book starts with reset tables and exactly one
			// empty sheet.
			C1.Win.ProviderInfo.Validate(typeof(C1XLBook), this);
			Clear();
		}

		#region public

		/// <summary>
		/// Gets the <see cref="C1.C1Excel.XLSheetCollection"/> that contains <see cref="C1.C1Excel.XLSheet"/> 
		/// objects in the Microsoft Excel workbook.
		/// </summary>
		[Browsable(false)]
		public XLSheetCollection Sheets ///<include file='Doc/C1XLBook.doc.xml' path='doc/member[@name="Sheets"]/*'/>
		{
			get { return _sheets; }
		}

		/// <summary>
		/// Gets or sets default font for the Microsoft Excel workbook.
		/// </summary>
		/// <value>
		/// A <see cref="System.Drawing.Font"/> representing the 
		/// default font.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Font DefaultFont ///<include file='Doc/C1XLBook.doc.xml' path='doc/member[@name="DefaultFont"]/*'/>
		{
			get 
			{ 
				return _defaultFont.Font; 
			}
			set
			{
				if (value == null)
					value = new Font("Arial", 10);

				_defaultFont = new XLFont(value, Color.Black);

				// Rough first estimate of 0.55 of the point size in twips; for 10pt this gives
				// (int)(10*20*0.55) = 110. The measured value below replaces it.
				_twipsPerChar = (int)(value.Size * 20 * 0.55f); // assume average char is .55*h
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					// best average estimation...
					string s = @"01213456789"; // from "Andale Mono" family: 0 and 2 differ in width by 1
					float wid = g.MeasureString(s, value, PointF.Empty, StringFormat.GenericTypographic).Width;
					// Average char width in twips is the measured width of the 11-char sample
					// divided by 11, then one less; e.g. 880 twips gives 880/11 - 1 = 79.
					_twipsPerChar = PixelsToTwips(wid) / s.Length - 1;
				}
			}
		}

		/// <summary>
		/// Re-initializes the Microsoft Excel workbook.
		/// </summary>
		public void Clear() ///<include file='Doc/C1XLBook.doc.xml' path='doc/member[@name="Clear"]/*'/>
		{
			// Reset leaves zero sheets, so a sheet is added to keep a usable book after Clear.
			Reset();
			Sheets.Add();
		}

		/// <summary>
		/// Causes a C1XLBook object to load its contents from a file.
		/// </summary>
		/// <param name="fileName">The file containing the Microsoft Excel workbook.</param>
		/// <exception cref="ArgumentException">fileName is null or empty string.</exception>
		/// <exception cref="ApplicationException">The file is not a valid Excel file.</exception>
		public void Load(string fileName) ///<include file='Doc/C1XLBook.doc.xml' path='doc/member[@name="Load"]/*'/>
		{
			Load(fileName, true);
		}

		/// <summary>
		/// Causes a C1XLBook object to load its contents from a file.
		/// </summary>
		/// <param name="fileName">The file containing the Microsoft Excel workbook.</param>
		/// <param name="fillSheets">If true cells in the workbook are loaded from the file; 
		/// otherwise, just basic info about the workbook sheets are loaded.</param>
		/// <exception cref="ArgumentException">fileName is null or empty string.</exception>
		/// <exception cref="ApplicationException">The file is not a valid Excel file.</exception>
		public void Load(string fileName, bool fillSheets) ///<include file='Doc/C1XLBook.doc.xml' path='doc/member[@name="Load(string, bool)"]/*'/>
		{
			// StartLoad empties fonts, styles and strings so FONT and XF indexes read from the
			// file line up from zero.
			StartLoad();

			// load ole/cfb container
			try
			{
				using (C1OleStorage ole = C1OleStorage.Open(fileName))
				{
					using (C1OleStream stream = ole.OpenStream("Workbook"))
					{
						Load(stream, fillSheets);
					}
				}
			}
			catch (COMException cfe)
			{
				// file exists but is not a compound file
				if (cfe.ErrorCode == unchecked((int)0x80030002) && File.Exists(fileName))
					throw new ApplicationException("Invalid File Format.");
				else throw cfe;
			}


			// FinishLoad reads _styles[0], which only exists after a full load; a catalog-only
			// load keeps the global tables as read.
			if (fillSheets) 
			{
				FinishLoad();
			}
		}

		/// <summary>
		/// Saves contents of a the Excel workbook represented by the C1XLBook object to a file.
		/// </summary>
		/// <param name="fileName">The file that the C1XLBook object will save its contents to.</param>
		/// <exception cref="ArgumentException">
		/// fileName is null or empty string.
		/// </exception>
		/// <exception cref="ApplicationException">
		/// Cannot save workbook without sheets.
		/// </exception>
		public void Save(string fileName) ///<include file='Doc/C1XLBook.doc.xml' path='doc/member[@name="Save(string)"]/*'/>
		{
			// Checked before StartSave so no output file is created for an empty book.
			if (Sheets.Count == 0)
				Throw("Cannot save empty book (need at least one sheet).", true);

			StartSave();

			using (C1OleStorage ole = C1OleStorage.Create(fileName))
			{
				using (C1OleStream stream = ole.CreateStream("Workbook"))
				{
					Save(stream);
				}
			}
		
			// Drops the save-time tables; they are rebuilt by StartSave on every save.
			FinishSave();
		}

		/// <summary>
		/// Converts the number in pixels to the number in twips.
		/// </summary>
		/// <param name="pix">Numeric expression in pixels.</param>
		/// <returns>Numeric expression converted to twips.</returns>
		public static int PixelsToTwips(double pix) ///<include file='Doc/C1XLBook.doc.xml' path='doc/member[@name="PixelsToTwips"]/*'/>
		{
			PointF dpi = GetDpi();
			// 1440 twips per inch; at 96 dpi, 48 pixels give 48*1440/96 = 720 twips. Result
			// truncates toward zero.
			return (int)(pix * 1440 / dpi.X);
		}

		/// <summary>
		/// Converts the number in twips to the number in pixels.
		/// </summary>
		/// <param name="twip">Numeric expression in twips.</param>
		/// <returns>Numeric expression converted to pixels.</returns>
		public static int TwipsToPixels(double twip) ///<include file='Doc/C1XLBook.doc.xml' path='doc/member[@name="TwipsToPixels"]/*'/>
		{
			PointF dpi = GetDpi();
			// At 96 dpi, 720 twips give 720/1440*96 = 48 pixels; truncates toward zero.
			return (int)(twip / 1440 * dpi.X);
		}

		#endregion

		#region internal

		/// <summary>
		/// Largest record payload size in bytes used by the reader and writer.
		/// </summary>
		internal const int MAXBIFFLEN = 8224;
		internal const bool SAVESST = true;

		internal XLSheetCollection _sheets;
		internal ListDictionary _formats;
		internal SharedStringTable _sst;
		internal ArrayList _styles;
		internal ArrayList _nStyles;
		internal ArrayList _fonts;
        internal XLFont _defaultFont;
		internal int _twipsPerChar;
		internal string _author;

		internal void Reset()
		{
			_sst = new SharedStringTable();
			_styles = new ArrayList();
			_nStyles = new ArrayList();
			_sheets = new XLSheetCollection(this);
			// Setting the property also recomputes _twipsPerChar, so this must come before _fonts
			// is filled from _defaultFont.
			DefaultFont = new Font("Arial", 10);

			_formats = new ListDictionary();
			IDictionary builtInFormats = BuiltInFormats.GetFormats();
			foreach (short key in builtInFormats.Keys) 
			{
				_formats[key] = builtInFormats[key];
			}
			_fonts= new ArrayList();
			// The default font takes index 0 so style font indexes resolve against it.
			_fonts.Add(_defaultFont);
		}

		internal int TwipsPerChar
		{
			get { return _twipsPerChar; }
		}

		internal void Throw(string msg) 
		{ 
			Throw(msg, false); 
		}
		
		internal void Throw(string msg, bool badArgument) 
		{
			msg = C1Localizer.GetString(msg);
			if (badArgument)
				throw new ArgumentException(msg);
			else 
				throw new ApplicationException(msg);
		}


		private static PointF _dpi = Point.Empty;

		private void Load(Stream stream, bool fillSheets)
		{
			BiffReader br = new BiffReader(stream);

			// read header
			br.Read();
			// The stream must start with a BOF record, or it is rejected before any record is
			// interpreted.
			if (br.Code != BiffCode.BOF)
			{
				Throw("Invalid File Format.");
			}

			BiffRecordBOF bof = new BiffRecordBOF(br);
			// Only a globals BOF from the Excel 97 format is accepted; other BOF kinds or versions
			// are rejected.
			if (bof.StreamType != StreamType.GLOBALS || !bof.IsExcel97)
				Throw("Invalid File Format.");

			// read records
			while (true)
			{
				br.Read();

				if (br.Code == BiffCode.EOF) // global streams
					break;

				// When only sheet info is wanted, every record except BOUNDSHEET is skipped.
				if (!fillSheets && br.Code != BiffCode.BOUNDSHEET)
					continue;

				switch (br.Code)
				{
					case BiffCode.WRITEACCESS:
						_author = br.ReadString().TrimEnd();
						break;

					// font
					case BiffCode.FONT:
						XLFont xlf = new XLFont(br);
						_fonts.Add(xlf);
						// Font index 4 is not stored in the file, so once four entries follow the
						// default at index 0 the fifth is added twice. This keeps later font
						// indexes aligned; Save skips index 4 for the same reason.
						if (_fonts.Count == 5) // this font we skip for some reason
							_fonts.Add(xlf);
						break;

					// number format
					case BiffCode.FORMAT:
						short ifmt = br.ReadInt16();
						string fmt = br.ReadString();
						_formats[ifmt] = fmt;
						break;

					// xf
					case BiffCode.XF:
						XLStyle style = new XLStyle(this, br);
						_styles.Add(style);
						break;

					#region custom user style (obsolete, excel 2.x)
					case BiffCode.STYLE:
						BiffRecordStyle bs = new BiffRecordStyle(br);
						_nStyles.Add(bs);
						break;
					#endregion


					// shared strings
					case BiffCode.SST:
						_sst.Load(br);
						break;

					// sheet boundary
					case BiffCode.BOUNDSHEET:
						XLSheet sheet = new XLSheet(this, br);
						// Only worksheet entries are kept; other sheet kinds are dropped from the
						// collection.
						if (sheet.IsWorkSheet)
							_sheets.Add(sheet);
						break;

					// embedded substream: skip up to its EOF
					case BiffCode.BOF:
						// Nested substreams are consumed record by record up to their EOF so the
						// outer loop continues with the next globals record.
						while (true)
						{
							br.Read();
							if (br.Code == BiffCode.EOF)
								break;
						}
						break;

					default:
						break;
				}
			}

			if (!fillSheets)
				return;

			// fill up sheet contents
			foreach (XLSheet s in _sheets)
			{
				// Sheet data is read after the globals, because cells refer to the SST and style
				// tables loaded above.
				s.Load(stream);
			}
		}

		private void StartLoad()
		{
			Reset();

			// Reset filled defaults; the file's own fonts, strings and styles replace them, so the
			// lists must start empty.
			_fonts.Clear();
			_sst.Clear();
			_styles.Clear();
			_nStyles.Clear();
		}

		private void FinishLoad()
		{
			// take styles from book styles to workbook
			XLStyle wbstyle = (XLStyle)_styles[0];
			// XF 0 from the file becomes the book default font.
			DefaultFont = wbstyle.Font;

			_fonts.Clear();
			_formats.Clear();
			_sst.Clear();
			_styles.Clear();
			_nStyles.Clear();
		}

		private void Save(Stream stream)
		{
			// Also checked here because this overload writes directly to a stream.
			if (Sheets.Count == 0)
				Throw("Cannot save empty book (need at least one sheet).", true);

			// save records

			// save global streams
			BiffWriter bw = new BiffWriter(stream);

			// BOF
			BiffRecordBOF bof = new BiffRecordBOF(StreamType.GLOBALS);
			bof.Save(bw);

			// WRITEACCESS
			if(_author!=null && _author.Length>0)
			{
				bw.Open(BiffCode.WRITEACCESS);
				string author = _author;
				// can't figure out what on earth is wrong, but it fails
				// if you don't write 109-len(author.name) bytes...
				if (author.Length < 0x6d)
					author += new string(' ', 0x6d - author.Length);
				// this makes it work (e. g. Excel doesn't complain about
				// sorted collection of strings)
				// also cropping longer names wont help
				bw.Write(author);
				bw.Close();
			}

			// WINDOW1
			bw.Open(BiffCode.WINDOW1);
			bw.Write((short)100);	// x
			bw.Write((short)100);	// y
			bw.Write((short)9000);	// width
			bw.Write((short)8000);	// height
			bw.Write((short)0x38);
			// The selected tab index from the sheet collection is written into WINDOW1.
			bw.Write((short)Sheets.SelectedIndex);
			bw.Write((short)0);	// default active sheet
			bw.Write((short)1);
			bw.Write((short)0x258);	// default tab width
			bw.Close();

			// fonts
			for (int i = 0; i < _fonts.Count; i++)
				if (i != 4) ((XLFont)_fonts[i]).Save(bw);
				
			// number formats
			foreach (short key in _formats.Keys)
			{
                // Only custom formats (index 164 and up) are written; lower indexes are the
                // built-in ones.
                if (key >= 164)
                {
                    bw.Open(BiffCode.FORMAT);
                    bw.Write(key);
                    bw.Write((string)_formats[key]);
                    bw.Close();
                }
			}

			// cell styles (XF blocks)
			foreach (XLStyle style in _styles)
			{
				style.Save(bw);
			}

			// user styles (obsolete, for excel 2.x compatibility)
			foreach (BiffRecordStyle style in _nStyles)
			{
				style.Save(bw);
			}

			// shared strings
			if (_sst.Count > 0)
				_sst.Save(bw);


			// sheet catalog
			long catalogStart = stream.Position;
			// fake calls to persist catalog
			// and discover the proper size
			foreach(XLSheet sheet in _sheets)
			{
				// First pass writes the catalog with provisional positions only to reserve its
				// exact size.
				sheet.SaveCatalog(bw);
			}
			bw.Open(BiffCode.EOF);
			bw.Close();

			// data blocks of the sheets
			foreach(XLSheet sheet in _sheets)
			{
				// Sheets are written after the globals EOF; each learns its stream position here.
				sheet.Save(stream);
			}
			// and persist the sheet catalog
			// all positions are ok as we saved sheets before
			stream.Position = catalogStart;
			foreach(XLSheet sheet in _sheets)
			{
				// Second pass overwrites the reserved catalog with the real positions; it must
				// match the first pass in size.
				sheet.SaveCatalog(bw);
			}
		}

		private void StartSave()
		{
			// prepare formats
			_formats.Clear();
			IDictionary builtInFormats = BuiltInFormats.GetFormats();
			foreach (short key in builtInFormats.Keys)
			{
				_formats[key] = builtInFormats[key];
			}

			// prepare fonts
			_fonts.Clear();
			// odd number of custom fonts is required
			for (int i = 5; i > 0; i--)
				_fonts.Add(_defaultFont);

			// prepare user styles (obsolete, Excel 2.x)
			_nStyles.Clear();
			_nStyles.Add(new BiffRecordStyle(0xFFFF8010, 3, 0xff));
			_nStyles.Add(new BiffRecordStyle(0xFFFF8011, 6, 0xff));
			_nStyles.Add(new BiffRecordStyle(0xFFFF8012, 4, 0xff));
			_nStyles.Add(new BiffRecordStyle(0xFFFF8013, 7, 0xff));
			_nStyles.Add(new BiffRecordStyle(0xFFFF8000, 0, 0xff));
			_nStyles.Add(new BiffRecordStyle(0xFFFF8014, 5, 0xff));

			// prepare styles
			_styles.Clear();
			// 15 locked incomplete normal (main level of cell formatting)
			// also, a special sheet protection function uses these bits
			// protected sheets are displayed gray, and can't be changed
			_styles.Add(new XLStyle(this, 0, 0, -11, (0xfc)));
			// 16-21 category styles, locked (upper level of cell formatting)
			_styles.Add(new XLStyle(this, 1, 0, -11, 8));
			_styles.Add(new XLStyle(this, 1, 0, -11, 8));
			_styles.Add(new XLStyle(this, 2, 0, -11, 8));
			_styles.Add(new XLStyle(this, 2, 0, -11, 8));
			for (int i = 5; i <= 14; i++)
				_styles.Add(new XLStyle(this, 0, 0, -11, 8));
			// incomplete normal (default cell formattings used in cell stream records)
			_styles.Add(new XLStyle(this, 0, 0, 1, 0));
			// remaining styles (18, should be x4 sorted, but the rest doesnt bother)
			_styles.Add(new XLStyle(this, 1, 43, -11, 4));
			_styles.Add(new XLStyle(this, 1, 41, -11, 4));
			_styles.Add(new XLStyle(this, 1, 44, -11, 4));
			_styles.Add(new XLStyle(this, 1, 42, -11, 4));
			_styles.Add(new XLStyle(this, 1, 9,  -11, 4));

			// shared strings
			_sst.Clear();
			// create styles for sheets items
			CreateBookStyles();
		}

		private void FinishSave()
		{
			//sheets saved

			// no need to keep fonts inside
			_fonts.Clear();
			// the hell with formats
			_formats.Clear();
			// flush sst
			_sst.Clear();
			// clear sheet styles
			_styles.Clear();
			_nStyles.Clear();
		}

		// create styles for: cells, rows, columns
		private void CreateBookStyles()
		{
			foreach(XLSheet sheet in Sheets)
			{
				for (int i = 0; i < sheet.Columns.Count; i++)
				{
					XLColumn c = sheet.Columns[i];
					if (c != null)
					{
						// _ixfe is the cell's index in _styles, used when cell records are
						// written.
						c._ixfe = GetStyleIndex(c.Style);
					}
				}
				for (int i = 0; i < sheet.Rows.Count; i++)
				{
					XLRow r = sheet.Rows[i];
					if (r != null)
					{
						r._ixfe = GetStyleIndex(r.Style);
						if (r._cells != null)
						{
							for (int j = 0; j < r._cells.Count; j++)
							{
								XLCell c = (XLCell)r._cells[j];
								if (c != null)
								{
									c._ixfe = GetStyleIndex(c.Style);
									// Non-empty strings are added to the SST here; on write, a
									// string found in the SST goes out as LABELSST, otherwise as
									// LABEL.
									if (c.Value != null && c.Value is string && ((string)c.Value).Length > 0)
										_sst.Add((string)c.Value);
								}
							}
						}
					}
				}
			}
		}

		// key: custom formats work, syle is an object
		private int GetStyleIndex(XLStyle style)
		{
			int i = GetExistingStyleIndex(style);
			if (i >= 0) return i;

			// A new style is added at the end, so existing indexes never shift during one save.
			style.UpdateBiff();
			_styles.Add(style);
			return _styles.Count - 1;
		}

		private int GetExistingStyleIndex(XLStyle style)
		{
			// implicit style is the most common: the default cell XF 15
			if (style == null) 
				return 15;

			for (int i = 0; i < _styles.Count; i++)
			{
				// Matching goes by XLStyle.Equals, so equal styles share one XF; a cell never
				// takes a style XF (built-in bit set).
				if (!((XLStyle)_styles[i]).IsBuiltIn && style.Equals(_styles[i])) 
					return i;
			}

			return - 1;
		}

#endregion

	}
}
