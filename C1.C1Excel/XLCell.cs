/*
 * Holds a cell's value, style and hyperlink, and moves cells to and from BIFF records. While a
 * sheet loads, Read sends each cell record to ReadSingleCell or ReadMultiCell; these decode the
 * value and XF index and hand both to StoreCell, which looks the style up in the book's loaded XF
 * list and turns a double into a DateTime when the format looks like a date. On save, Write
 * chooses the record type from the value's runtime type, using the _ixfe and shared string table
 * that C1XLBook.CreateBookStyles filled beforehand. FromExcelDate and ToExcelDate shift dates
 * before 1 March 1900 by one day.
 */
using System;
using System.Globalization;

namespace C1.C1Excel
{
	/// <summary>
	/// Represents a cell in a <see cref="C1.C1Excel.XLSheet"/>.
	/// </summary>
	public class XLCell ///<include file='Doc/XLCell.doc.xml' path='doc/member[@name="C:C1.C1Excel.XLCell"]/*'/>
	{
		#region public

		/// <summary>
		/// Gets or sets value of this Microsoft Excel cell.
		/// </summary>
		public object Value ///<include file='Doc/XLCell.doc.xml' path='doc/member[@name="Value"]/*'/>
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.C1Excel.XLStyle"/> of 
		/// the Excel cell.
		/// </summary>
		public XLStyle Style///<include file='Doc/XLCell.doc.xml' path='doc/member[@name="Style"]/*'/>
		{
			get { return _style; }
			set { _style = value; }
		}

		/// <summary>
		/// Gets or sets the hyperlink of this cell.
		/// </summary>
		public string Hyperlink///<include file='Doc/XLCell.doc.xml' path='doc/member[@name="Hyperlink"]/*'/>
		{
			get { return _link; }
			set 
			{
				_link = value;
				// A hyperlink set on an empty cell also becomes its value, so the link text is
				// what the cell shows.
				if (_value == null) _value = value;
			}
		}

		#endregion

		#region internal

		internal object _value;
		internal XLStyle _style;
		internal string  _link;
		/// <summary>
		/// XF index written with the cell; CreateBookStyles sets it, and 15 stands for the default
		/// cell XF.
		/// </summary>
		internal int _ixfe;

		internal XLCell()
		{
		}

		/// <summary>
		/// Only cell-value records are handled; any other code passed in is ignored.
		/// </summary>
		internal static void Read(XLSheet sheet, BiffReader br)
		{
			switch (br.Code)
			{
				case BiffCode.LABELSST: 
				case BiffCode.FORMULA: 
				case BiffCode.BLANK: 
				case BiffCode.NUMBER: 
				case BiffCode.LABEL: 
				case BiffCode.BOOLERR: 
				case BiffCode.RK:
					ReadSingleCell(sheet, br);
					break;

				case BiffCode.MULRK: 
				case BiffCode.MULBLANK: // probably no need for this
					ReadMultiCell(sheet, br);
					break;

				default:
					break;
			}
		}

		internal static void Write(XLSheet sheet, BiffWriter bw, 
			int rowIndex, int colIndex)
		{
			XLRow xlrow = sheet.Rows[rowIndex];
			// A column past the row's cell list, or a null slot, writes nothing at all, not even a
			// blank.
			if (xlrow._cells == null || colIndex >= xlrow._cells.Count) 
				return;
			XLCell c = xlrow._cells[colIndex] as XLCell;
			if (c == null) 
				return;

			// save hyperlinks
			if (c.Hyperlink != null && c.Hyperlink.Length > 0)
			{
				// The HLINK record is written before the value check below, so a cell with only a
				// link still saves its link.
				XLHyperlink hlink = new XLHyperlink(rowIndex, colIndex, c.Hyperlink);
				bw.Open(BiffCode.HLINK);
				hlink.Save(bw);
				bw.Close();
			}

			// pass as these are processed by Catalog (i mean it)
			if (c.Value == null && c.Style == null) 
				return;
			object val = c.Value;

			// get effective style
			int effectiveStyleIndex = c._ixfe;
			// Index 15 means no cell style, so the row's style is used, then the column's.
			if (effectiveStyleIndex == 15) 
				effectiveStyleIndex = sheet.Rows[rowIndex]._ixfe;
			if (effectiveStyleIndex == 15) 
				effectiveStyleIndex = sheet.Columns[colIndex]._ixfe;

			// check for DBNull or empty
			if (val == null || val == DBNull.Value || val.Equals(String.Empty))
			{
				// Null, DBNull and the empty string all become a BLANK record that keeps only the
				// effective XF.
				bw.Open(BiffCode.BLANK);
				bw.Write((ushort)rowIndex);
				bw.Write((ushort)colIndex);
				bw.Write((ushort)effectiveStyleIndex);
				bw.Close();
				return;
			}

			// check for special values
			// for string values
			if (val is String) 
			{
				// if the string is in the shared string table
				int sstIndex = sheet.Book._sst.IndexOf(val);
				// Only non-empty strings gathered by CreateBookStyles are in the table; LABELSST
				// stores the 32-bit table index instead of the text.
				if (sstIndex > -1)
				{
					bw.Open(BiffCode.LABELSST);
					bw.Write((ushort)rowIndex);
					bw.Write((ushort)colIndex);
					bw.Write((ushort)effectiveStyleIndex);
					bw.Write(sstIndex);
					bw.Close();
					return;
				}
				// otherwise the string is written inline
				bw.Open(BiffCode.LABEL);
				bw.Write((ushort)rowIndex);
				bw.Write((ushort)colIndex);
				bw.Write((ushort)effectiveStyleIndex);
				bw.Write((string)val);
				bw.Close();
				return;
			}

			// for numeric values
			// (or values convertible to double)
			if (val is Byte || val is SByte || val is Int16 ||
				val is UInt16 || val is Int32 || val is UInt32 || val is Int64 || 
				val is UInt64 || val is Single || val is Double || val is Decimal)
			{
				// Every listed numeric type, Decimal and the 64-bit integers included, is stored
				// as a double.
				double number = Convert.ToDouble(val);
				if (Double.IsNaN(number) || Double.IsInfinity(number))
				{
					// NaN becomes error 0x24 and either infinity 0x07, which GetErrorValue reads
					// back as "#NUM!" and "#DIV/0!"; the trailing byte 1 marks an error rather
					// than a boolean.
					int errCode = Double.IsNaN(number) ? 0x24 : 0x07; // NaN or Infinite
					bw.Open(BiffCode.BOOLERR);
					bw.Write((ushort)rowIndex);
					bw.Write((ushort)colIndex);
					bw.Write((ushort)effectiveStyleIndex);
					bw.Write((byte)errCode);
					bw.Write((byte)1);
					bw.Close();
					return;
				}
				bw.Open(BiffCode.NUMBER);
				bw.Write((ushort)rowIndex);
				bw.Write((ushort)colIndex);
				bw.Write((ushort)effectiveStyleIndex);
				bw.Write(number);
				bw.Close();
				return;
			}

			// for boolean values
			if (val is Boolean)
			{
				// Trailing byte 0 marks a boolean, which ReadSingleCell's BOOLERR branch reads
				// back as true or false.
				val = (byte)(((Boolean)val) ? 1 : 0);
				bw.Open(BiffCode.BOOLERR);
				bw.Write((ushort)rowIndex);
				bw.Write((ushort)colIndex);
				bw.Write((ushort)effectiveStyleIndex);
				bw.Write((byte)val);
				bw.Write((byte)0);
				bw.Close();
				return;
			}

			// for dates
			if (val is DateTime) 
			{
				// Dates are saved as plain NUMBER serials; on load they become DateTime again only
				// if the cell's format passes StoreCell's date test.
				val = ToExcelDate((DateTime)val);
				bw.Open(BiffCode.NUMBER);
				bw.Write((ushort)rowIndex);
				bw.Write((ushort)colIndex);
				bw.Write((ushort)effectiveStyleIndex);
				bw.Write((double)val);
				bw.Close();
				return;
			}
			
			// for errors
			if(val is Exception)
			{
				val = GetErrorCode((Exception)val);
				bw.Open(BiffCode.BOOLERR);
				bw.Write((ushort)rowIndex);
				bw.Write((ushort)colIndex);
				bw.Write((ushort)effectiveStyleIndex);
				bw.Write((byte)val);
				bw.Write((byte)1);
				bw.Close();
				return;
			}

			// for the rest: write as string
			XLStyle xlstyle = c.Style;
			// For any other type, an IFormattable value with a non-empty style format is formatted
			// with that format string under the invariant culture; anything else uses ToString,
			// and both are saved inline as LABEL.
			val = (val is IFormattable && xlstyle != null && xlstyle.Format!=null && xlstyle.Format.Length>0) ? 
				((IFormattable)val).ToString(xlstyle.Format, CultureInfo.InvariantCulture) : 
				val.ToString();
			bw.Open(BiffCode.LABEL);
			bw.Write((ushort)rowIndex);
			bw.Write((ushort)colIndex);
			bw.Write((ushort)effectiveStyleIndex);
			bw.Write((string)val);
			bw.Close();
		}

		#endregion
		
		#region internals - read handling

		// read internal records
		private static void ReadSingleCell(XLSheet sheet, BiffReader br)
		{
			// get book and require shared strings
			C1XLBook book = sheet.Book;

			// get rows and columns
			int r, c;
			// Row and column are unsigned 16-bit, so they range 0 to 65535.
			r = br.ReadUInt16();
			c = br.ReadUInt16();

			// get the effective style
			int ixfe = br.ReadIXFE();

			// this is the value to set
			object val = null;

			// deal with BiffCode
			switch (br.Code)
			{
				#region read string as inplace <XLUString>
				case BiffCode.LABEL:
				{
					val = br.ReadString();
					// Every branch ends with goto case BLANK so one StoreCell call stores the
					// value and style.
					goto case BiffCode.BLANK;
				}
				#endregion

				#region read shared string
				case BiffCode.LABELSST:
				{
					int i = br.ReadInt32();
					// An index outside the loaded table leaves val null, so the cell is stored
					// empty with its style.
					if (i > -1 && i < book._sst.Count)
						val = book._sst[i];
					goto case BiffCode.BLANK;
				}
				#endregion

				#region read general number
				case BiffCode.NUMBER:
				{
					val = br.ReadDouble();
					goto case BiffCode.BLANK;
				}
				#endregion

				#region read 30-bit number
				case BiffCode.RK:
				{
					val = br.ReadRK();
					goto case BiffCode.BLANK;
				}
				#endregion

				#region read formula (and take the cached value only)
				case BiffCode.FORMULA:
				{
					// The 8-byte result field is inspected byte by byte; if its last two bytes are
					// 0xFFFF it holds a tagged non-numeric result, otherwise the position is
					// restored so ReadDouble rereads the same 8 bytes as the cached number.
					long pos = br.Position; // backup
					byte resTag = br.ReadByte();
					br.ReadByte();
					byte bVal = br.ReadByte();
					br.ReadByte();
					br.ReadByte();
					br.ReadByte();
					ushort flags = br.ReadUInt16();

					br.Position = pos;
					if (flags == 0xFFFF)
					{
						// fixed value, no double
						if (resTag == 0) // string result
						{
							// A string result is not inline: it sits in the next record, which
							// must be STRINGRESULT, or the cell is stored empty.
							br.Read();
							if (br.Code != BiffCode.STRINGRESULT)
								goto case BiffCode.BLANK;
							val = br.ReadString();
							goto case BiffCode.BLANK;
						}
						else if (resTag == 1) // boolean
						{
							val = (bVal != 0);
							goto case BiffCode.BLANK;
						}
						else if (resTag == 2) // error value
						{
							val = GetErrorValue(bVal);
							goto case BiffCode.BLANK;
						}
						else if( resTag == 3) // empty
						{
							val = null;
							goto case BiffCode.BLANK;
						}
					}
					else // double
					{
						val = br.ReadDouble();
						goto case BiffCode.BLANK;
					}
					// A 0xFFFF result with a tag other than 0 to 3 also ends here and stores a
					// null value.
					goto case BiffCode.BLANK;
				}
				#endregion

				#region read boolean or error value
				case BiffCode.BOOLERR:
				{
					// The second byte tells boolean (0) from error (nonzero); an error is kept as
					// an Exception holding Excel's error text.
					byte bVal = br.ReadByte();
					byte bErr = br.ReadByte();

					// boolean
					if (bErr == 0)
					{
						val = (bVal != 0);
						goto case BiffCode.BLANK;
					}

					// error value
					val = GetErrorValue(bVal);
					goto case BiffCode.BLANK;
				}
				#endregion

				#region ignored record
				case BiffCode.DBCELL:
					break;
				#endregion

				#region store cell and make it blank
				case BiffCode.BLANK:
				{
					StoreCell(sheet, r, c, ixfe, val);
					break;
				}
				#endregion
			}
		}

		
		/// <summary>
		/// Unknown error codes fall back to "#N/A!", the same text as 0x2A.
		/// </summary>
		private static Exception GetErrorValue(short errorCode)
		{
			switch(errorCode)
			{
				case 0x00: return new Exception("#NULL!");
				case 0x07:
					return new Exception("#DIV/0!");
				case 0x0F:
					return new Exception("#VALUE!");
				case 0x17:
					return new Exception("#REF!");
				case 0x1D:
					return new Exception("#NAME?");
				case 0x24:
					return new Exception("#NUM!");
				case 0x2A:
					return new Exception("#N/A!");
				default:
					return new Exception("#N/A!");
			}
		}

		private static byte GetErrorCode(Exception x)
		{
			// Each keyword must sit past index 0, as it does after the leading '#'; for "#DIV/0!"
			// DIV is at index 1, giving 0x07, and anything unmatched gives 0x2A.
			string msg = x.Message.ToUpper();
			if(msg.IndexOf("NULL") > 0) return 0x00;
			if(msg.IndexOf("DIV") > 0) return 0x07;
			if(msg.IndexOf("VALUE") > 0) return 0x0F;
			if(msg.IndexOf("REF") > 0) return 0x17;
			if(msg.IndexOf("NAME") > 0) return 0x1D;
			if(msg.IndexOf("NUM") > 0) return 0x24;
			if(msg.IndexOf("N/A") > 0) return 0x2A;
			return 0x2A;
		}

		private static void ReadMultiCell(XLSheet sheet, BiffReader br)
		{
			int row, firstCol, lastCol;
			int count = 0;
			ushort[] ixfes = null;
			double[] values = null;

			// make no sense at excel97, but handle anyway
			row = br.ReadUInt16();
			firstCol = br.ReadUInt16();
			
			// evaluate the array
			int i;
			switch(br.Code)
			{
				case BiffCode.MULBLANK:
					// Six bytes hold row, first and last column, then 2 bytes per XF; a 12-byte
					// record gives 3 cells.
					count = (br._size - 6) / 2;
					ixfes = new ushort[count];
					for (i=0; i<count; i++)
						ixfes[i] = br.ReadIXFE();
					break;

				case BiffCode.MULRK:
					// Each MULRK entry is a 2-byte XF plus a 4-byte RK value, so an 18-byte record
					// gives 2 cells.
					count = (br._size - 6) / 6;
					ixfes = new ushort[count];
					values = new double[count];
					for (i=0; i<count; i++)
					{
						ixfes[i] = br.ReadIXFE();
						values[i] = br.ReadRK();
					}
					break;

				default:
					return;
			}

			// usual property
			lastCol = br.ReadInt16();
			
			// store 'em
			object val = null;
			for (i=0; i<count; i++)
			{
				// For MULBLANK values stays null, so every cell is stored empty with its own
				// style.
				if(values != null) 
					val = values[i];

				StoreCell(sheet, row, firstCol+i, ixfes[i], val); 
			}
		}

		private static void StoreCell(XLSheet sheet, int row, int col, 
			int ixfe, object value)
		{
			// ixfe indexes the XF records collected during load; an index past the list makes the
			// ArrayList indexer throw.
			XLStyle st = sheet.Book._styles[ixfe] as XLStyle;

			string usableValueFormat;
			// A double counts as a date when its lower-cased .NET format has an unquoted d, m, y,
			// h or s and no unquoted 0 or #; a format with only d, m and y letters yields a
			// DateTime, while any digit placeholder keeps the double.
			if (value is double && st != null && st.Format != null)
			{
				usableValueFormat = XLStyle.FormatXLToDotNet(st.Format);
				usableValueFormat = usableValueFormat.ToLower();
				if (XLStyle.IndexOfAnyUnquoted(usableValueFormat, NumberChars) < 0
					&& XLStyle.IndexOfAnyUnquoted(usableValueFormat, DateTimeChars) > -1)
				{
					value = FromExcelDate((double)value);
				}
			}

			XLCell c = sheet[row, col];
			c._value = value;
			c._style = st;
		}

		private static DateTime FromExcelDate(double value)
		{
			// OLE serials run one day behind Excel's before 1 March 1900, so a day is added: Excel
			// serial 1 gives OLE 31 Dec 1899, then 1 Jan 1900, and serial 60 (Excel's 29 Feb)
			// gives 28 Feb, then 1 March.
			DateTime ret = DateTime.FromOADate(value);
			if (ret < CheckDate)
			{
				ret = ret.AddDays(1);
			}
			return ret;
		}
	
		private static double ToExcelDate(DateTime date)
		{
			// The reverse shift: 1 Jan 1900 has OLE serial 2 and is saved as 1, while 1 March 1900
			// stays 61; a serial of 1 or less is left alone.
			double ret = date.ToOADate();

			// C1XLBook's minimal date
			// excel will regard it as '29.02.1900'
			if (date < CheckDate && ret > 1)
				ret--;

			return ret;
		}
		#endregion

		#region internal statics
		/// <summary>
		/// Matched against the lower-cased format in StoreCell, so upper-case letters in the format
		/// also count.
		/// </summary>
		private static char[] DateTimeChars = { 'd', 'm', 'y', 'h', 's' };
		private static char[] NumberChars = { '0', '#' };
		// serial 60 is Excel's 29 Feb 1900, a day that does not exist
		private static DateTime CheckDate = new DateTime(1900, 3, 1);
		#endregion
	}
}
