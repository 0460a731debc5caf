using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;

namespace C1.C1Excel
{
	// deals with built in excel number formats
	// see for details:
	// 'Excel positive format string is stored with some changes'
	// in _Microsoft Excel 2003 Developer's Kit_ (Microsoft Press / ISBN 0-7356-1903-1)
	internal class BuiltInFormats
	{
		private static IDictionary _formats;

		private static string[] _eraNamesGgg;
		private static string[] _eraNamesGg;
		private static string[] _eraNamesG;

		private static DateTime _minJpDate;
		private static Calendar _jpCalendar;

		// the built-in number formats of BIFF8, by index; 0 (General) is the empty format
		static BuiltInFormats()
		{
			string[] formats = {
				"", "0", "0.00", "#,##0", "#,##0.00",
				"\"$\"#,##0_);(\"$\"#,##0)", "\"$\"#,##0_);[Red](\"$\"#,##0)",
				"\"$\"#,##0.00_);(\"$\"#,##0.00)", "\"$\"#,##0.00_);[Red](\"$\"#,##0.00)",
				"0%", "0.00%", "0.00E+00", "# ?/?", "# ??/??",
				"m/d/yy", "d-mmm-yy", "d-mmm", "mmm-yy",
				"h:mm AM/PM", "h:mm:ss AM/PM", "h:mm", "h:mm:ss", "m/d/yy h:mm",
			};
			string[] formats37 = {
				"#,##0_);(#,##0)", "#,##0_);[Red](#,##0)",
				"#,##0.00_);(#,##0.00)", "#,##0.00_);[Red](#,##0.00)",
				"_(* #,##0_);_(* (#,##0);_(* \"-\"_);_(@_)",
				"_(\"$\"* #,##0_);_(\"$\"* (#,##0);_(\"$\"* \"-\"_);_(@_)",
				"_(* #,##0.00_);_(* (#,##0.00);_(* \"-\"??_);_(@_)",
				"_(\"$\"* #,##0.00_);_(\"$\"* (#,##0.00);_(\"$\"* \"-\"??_);_(@_)",
				"mm:ss", "[h]:mm:ss", "mm:ss.0", "##0.0E+0", "@",
			};
			// keys are boxed shorts, as the book looks them up
			ListDictionary table = new ListDictionary();
			for (int i = 0; i < formats.Length; i++)
				table.Add((short)i, formats[i]);
			for (int i = 0; i < formats37.Length; i++)
				table.Add((short)(37 + i), formats37[i]);
			_formats = table;
		}

		internal static IDictionary GetFormats()
		{
			return _formats;
		}

		internal static string FormatJapaneseDateTime(string fmt, DateTime value)
		{
			if(value >= _minJpDate)
			{
				if (_jpCalendar == null)
					_jpCalendar = new JapaneseCalendar();

				int era = _jpCalendar.GetEra(value);
				// Era tokens are replaced longest first (ggg, gg, g, then ee, e) so shorter tokens
				// don't consume parts of longer ones; eras index the tables from 1.
				fmt = XLStyle.ReplaceUnquoted(fmt, "ggg", _eraNamesGgg[era-1]); // warekigengo
				fmt = XLStyle.ReplaceUnquoted(fmt, "gg", _eraNamesGg[era-1]);
				fmt = XLStyle.ReplaceUnquoted(fmt, "g", _eraNamesG[era-1]);
				fmt = XLStyle.ReplaceUnquoted(fmt, "ee", _jpCalendar.GetYear(value).ToString("00")); // gengonen2digit
				fmt = XLStyle.ReplaceUnquoted(fmt, "e", _jpCalendar.GetYear(value).ToString());
				return value.ToString(fmt);
			} 
			else 
			{
				// Before the first Japanese-calendar date, era years fall back to a 4-digit
				// Gregorian year.
				fmt = fmt.Replace("ee", "yyyy");
				fmt = fmt.Replace("e", "yyyy");
				return value.ToString(fmt);
			}
		}
	}
}
