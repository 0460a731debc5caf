using System.Drawing;

namespace C1.C1Excel
{
	//------------------------------------------------------------------------
	internal class XLFont
	{
		internal short	_dyHeight;	// height of the font (1/20th of a point)
		internal short	_grbit;		// options: 1-bold, 2-italic, 4-underline, 8-strikeout (see docs)
		internal short	_icv;		// index of the FONT color in the collection of COLOR records (see XLStyles)
		internal short	_bls;		// boldness: 400=normal, ..., 700=bold (less used than _grbit)
		internal short	_sss;		// superscript/subscript (not supported yet)
		internal byte	_uls;		// underline style (not supported yet)
		internal byte	_bFamily;	// font family (not supported yet)
		internal byte	_bCharSet;	// character set (not supported yet)
		internal byte	_bReserved;	// reserved, must be zero

		internal string _name;		// font name
		internal Font	_font;		// GDI+ font

		// load the XLFont from a BinaryReader
		internal XLFont(BiffReader br)
		{
			// Reads must stay in this order and width because they follow the FONT record layout;
			// Save writes the same fields in the same order.
			_dyHeight	= br.ReadInt16();
			_grbit		= br.ReadInt16();
			_icv		= br.ReadInt16();
			_bls		= br.ReadInt16();
			_sss		= br.ReadInt16();
			_uls		= br.ReadByte();
			_bFamily	= br.ReadByte();
			_bCharSet	= br.ReadByte();
			_bReserved	= br.ReadByte();
			_name		= br.ReadString(true);

			// build the GDI+ font
			FontStyle fs = 0;
			// Bold and underline can come from either the flag bits or _bls/_uls; either one is
			// enough.
			if ((_grbit & 1) != 0) fs |= FontStyle.Bold;
			if ((_grbit & 2) != 0) fs |= FontStyle.Italic;
			if ((_grbit & 4) != 0) fs |= FontStyle.Underline;
			if ((_grbit & 8) != 0) fs |= FontStyle.Strikeout;
			if (_bls >= 700) fs |= FontStyle.Bold;
			if (_uls != 0) fs |= FontStyle.Underline;
			// Heights are stored in twentieths of a point, so 240 gives 12pt.
			float emSize = _dyHeight / 20.0f;
			try 
			{
				_font = new Font(_name, emSize, fs, GraphicsUnit.Point, _bCharSet);
			}
			catch 
			{
				// try other styles
				foreach (FontStyle f in _tryFontStyles)
				{
					// If the family does not support the requested style, the first style in
					// _tryFontStyles that succeeds is used.
					try 
					{
						_font = new Font(_name, emSize, f, GraphicsUnit.Point, _bCharSet);
						break;
					}
					catch {}
				}
			}

			// make sure we have a good font
			if (_font == null) _font = new Font("Arial", emSize, fs, GraphicsUnit.Point, _bCharSet);
		}

		private static FontStyle[] _tryFontStyles = new FontStyle[] 
			{ FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic };

		// create a new XLFont given its properties
		internal XLFont(Font font, Color color)
		{
			// Fields not set here stay zero when saved, including _sss and _bReserved.
			_font = font;
			_icv  = XLStyle.IndexFromColor(color);
		}

		// save the XLFont to a BinaryWriter
		internal void Save(BiffWriter bw)
		{
			// The record fields are rebuilt from _font on every save. For example, 10.5pt gives
			// 210, while 10.33pt is truncated to 206.
			_dyHeight = (short)(_font.Size * 20);

			int grbit = 0;
			if (_font.Bold)			grbit |= 1;
			if (_font.Italic)		grbit |= 2;
			if (_font.Underline)	grbit |= 4;
			if (_font.Strikeout)	grbit |= 8;
			_grbit = (short)grbit;

			_bls = (short)(_font.Bold ? 700 : 400);
			_uls = (byte)(_font.Underline ? 1 : 0);
			_bFamily = 0;
			_bCharSet = _font.GdiCharSet;
			_name = _font.Name;

			bw.Open(BiffCode.FONT);
			bw.Write(_dyHeight);
			bw.Write(_grbit);
			bw.Write(_icv);
			bw.Write(_bls);
			bw.Write(_sss);
			bw.Write(_uls);
			bw.Write(_bFamily);
			bw.Write(_bCharSet);
			bw.Write(_bReserved);
			bw.WriteShortString(_name);
			bw.Close();
		}
		
		// ** object model
		internal Font Font
		{
			get { return _font; }
		}
		internal int ColorIndex
		{
			get { return _icv; }
		}
	}
}
