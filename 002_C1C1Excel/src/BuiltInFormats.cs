using System;
using System.Collections;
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

		private static string[] _htEraGgg;
		private static string[] _htEraGg;
		private static string[] _htEraG;

		private static DateTime _minJpDate;
		private static Calendar _jpCalendar;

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
				fmt = XLStyle.ReplaceUnquoted(fmt, "ggg", _htEraGgg[era-1]); // warekigengo
				fmt = XLStyle.ReplaceUnquoted(fmt, "gg", _htEraGg[era-1]);
				fmt = XLStyle.ReplaceUnquoted(fmt, "g", _htEraG[era-1]);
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
