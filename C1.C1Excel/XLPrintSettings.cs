/*
 * Holds a sheet's page setup and moves it to and from BIFF records. Read is called with the reader
 * positioned on a header, footer, centering, margin, print-headers, gridlines or SETUP record and
 * fills the matching fields; Write emits the same records in a fixed order. The public properties
 * map onto these fields, and several getters turn zero or negative stored values into defaults.
 * Orientation, color and quality options are packed as bits in _options through GetFlag and
 * SetFlag. Margins use -1 to mean not set, so Write skips their records.
 */
using System;
using System.Drawing.Printing;

namespace C1.C1Excel
{
	/// <summary>Represents header, footer, scaling, and other printer settings for an Excel document sheet.</summary>
	public class XLPrintSettings
	{
		private string			_header				= null;
		private string			_footer				= null;
		private bool			_hCenter			= false;
		private bool			_vCenter			= false;
		private double			_marginLeft			= 0;
		private double			_marginRight		= 0;
		private double			_marginTop			= 0;
		private double			_marginBottom		= 0;
		private bool			_printHeaders		= false;
		private bool			_printGridlines		= false;
		/// <summary>
		/// _paperSize through _copies hold the SETUP record fields exactly as read or set; the
		/// getters below substitute defaults for zero or negative values.
		/// </summary>
		private short			_paperSize			= 0;
		private short			_scalingFactor		= 0;
		private short			_startPage			= 0;
		private short			_pagesAcross		= 0;
		private short			_pagesDown			= 0;
		/// <summary>
		/// Bits from XLPrintFlags; 0x44 is UnInitialized (0x04) plus DefaultOrientation (0x40), so
		/// Landscape reads false until its setter clears DefaultOrientation.
		/// </summary>
		private uint			_options			= 0x44;
		/// <summary>
		/// Filled by Read, but Write stores 600 for both resolutions instead of these values.
		/// </summary>
		private short			_dpiX				= 0;
		private short			_dpiY				= 0;
		private double			_marginHeader		= 0;
		private double			_marginFooter		= 0;
		private short			_copies				= 0;

		/// <summary>Creates a new <see cref="XLPrintSettings"/> object.</summary>
		public XLPrintSettings()
		{
			// -1 marks each margin as unset: Write emits a margin record only for values of 0 or
			// more, and derives the header and footer margins when those stay negative.
			this.MarginLeft = this.MarginRight = -1;
			this.MarginTop = this.MarginBottom = -1;
			this.MarginHeader = this.MarginFooter = -1;
			_options = 0x044;
		}

		/// <summary>Gets or sets the text to print in the page header.</summary>
		public string Header
		{
			get
			{
				return _header;
			}
			set
			{
				_header = value;
			}
		}
		/// <summary>Gets or sets the text to print in the page footer.</summary>
		public string Footer
		{
			get
			{
				return _footer;
			}
			set
			{
				_footer = value;
			}
		}
		/// <summary>Gets or sets a value indicating whether to center the document horizontally on the page.</summary>
		public bool CenterHorizontal
		{
			get
			{
				return _hCenter;
			}
			set
			{
				_hCenter = value;
			}
		}
		/// <summary>Gets or sets a value indicating whether to center the document vertically on the page.</summary>
		public bool CenterVertical
		{
			get
			{
				return _vCenter;
			}
			set
			{
				_vCenter = value;
			}
		}
		/// <summary>Gets or sets the left page margin (in inches).</summary>
		public double MarginLeft
		{
			get
			{
				return _marginLeft;
			}
			set
			{
				_marginLeft = value;
			}
		}
		/// <summary>Gets or sets the right page margin (in inches).</summary>
		public double MarginRight
		{
			get
			{
				return _marginRight;
			}
			set
			{
				_marginRight = value;
			}
		}
		/// <summary>Gets or sets the top page margin (in inches).</summary>
		public double MarginTop
		{
			get
			{
				return _marginTop;
			}
			set
			{
				_marginTop = value;
			}
		}
		/// <summary>Gets or sets the bottom page margin (in inches).</summary>
		public double MarginBottom
		{
			get
			{
				return _marginBottom;
			}
			set
			{
				_marginBottom = value;
			}
		}
		/// <summary>Gets or sets the page header margin (in inches).</summary>
		public double MarginHeader
		{
			get
			{
				return _marginHeader;
			}
			set
			{
				_marginHeader = value;
			}
		}
		/// <summary>Gets or sets the page footer margin (in inches).</summary>
		public double MarginFooter
		{
			get
			{
				return _marginFooter;
			}
			set
			{
				_marginFooter = value;
			}
		}
		/// <summary>Gets or sets a value indicating whether to print row and column headers on the page.</summary>
		public bool PrintHeaders
		{
			get
			{
				return _printHeaders;
			}
			set
			{
				_printHeaders = value;
			}
		}
		/// <summary>Gets or sets a value that determines whether to print gridlines on the page.</summary>
		public bool PrintGridlines
		{
			get
			{
				return _printGridlines;
			}
			set
			{
				_printGridlines = value;
			}
		}
		/// <summary>Gets or sets the paper size for printing the document.</summary>
		public PaperKind PaperKind
		{
			get
			{
				return (PaperKind)_paperSize;
			}
			set
			{
				_paperSize = (short)value;
				// Any nonzero paper size clears the UnInitialized bit in _options; setting zero
				// leaves that bit unchanged.
				if (_paperSize != 0)
					this.SetFlag(XLPrintFlags.UnInitialized, false);
			}
		}
		/// <summary>Gets or sets the percent scaling factor (ranging from 10 to 400) to apply when printing the document.</summary>
		public int ScalingFactor
		{
			get
			{
				// Zero or negative reads as 100, e.g. a SETUP record with scaling 0 reports 100,
				// and Write then stores 100.
				if (_scalingFactor <= 0)
					return 100;
				return _scalingFactor;
			}
			set
			{
				// Values outside the short range wrap on the cast, e.g. 70000 becomes 4464; any
				// result of 0 or more clears UnInitialized.
				_scalingFactor = (short)value;
				if (_scalingFactor >= 0)
					this.SetFlag(XLPrintFlags.UnInitialized, false);
			}
		}
		/// <summary>Gets or sets the start print page number.</summary>
		public int StartPage
		{
			get
			{
				// A start page of 0 or less reads as 1, which is also what Write stores.
				if (_startPage <= 0)
					return 1;
				return _startPage;
			}
			set
			{
				_startPage = (short)value;
			}
		}
		/// <summary>Gets or sets the total number of pages wide to print the document.</summary>
		public int FitPagesAcross
		{
			get
			{
				// Negative values read as 0, so Write stores 0 rather than the negative value.
				if (_pagesAcross < 0)
					return 0;
				return _pagesAcross;
			}
			set
			{
				_pagesAcross = (short)value;
			}
		}
		/// <summary>Gets or sets the total number of pages tall to print the document.</summary>
		public int FitPagesDown
		{
			get
			{
				if (_pagesDown < 0)
					return 0;
				return _pagesDown;
			}
			set
			{
				_pagesDown = (short)value;
			}
		}
		/// <summary>Gets or sets the number of printed copies.</summary>
		public int Copies
		{
			get
			{
				// Zero or negative reads as 1 copy, which Write stores.
				if (_copies <= 0)
					return 1;
				return _copies;
			}
			set
			{
				_copies = (short)value;
				if (_copies >= 0)
					this.SetFlag(XLPrintFlags.UnInitialized, false);
			}
		}
		/// <summary>Gets or sets a value that specifies how to print multipage documents.</summary>
		public bool PrintPagesInRows
		{
			get
			{
				return this.GetFlag(XLPrintFlags.PrintPagesInRows);
			}
			set
			{
				this.SetFlag(XLPrintFlags.PrintPagesInRows, value);
			}
		}
		/// <summary>Gets or sets a value that determines whether to print the document on the landscape or the portrait page orientation.</summary>
		public bool Landscape
		{
			get
			{
				// Landscape only when both the DefaultOrientation and Portrait bits are clear;
				// with the initial 0x44 this is false.
				return (!this.GetFlag(XLPrintFlags.DefaultOrientation))
					&& (!this.GetFlag(XLPrintFlags.Portrait));
			}
			set
			{
				// Either value makes the orientation explicit: Portrait takes the opposite of
				// value, and DefaultOrientation and UnInitialized are cleared, e.g. true turns
				// 0x44 into 0x00 and false turns it into 0x02.
				this.SetFlag(XLPrintFlags.Portrait, !value);
				this.SetFlag(XLPrintFlags.DefaultOrientation, false);
				this.SetFlag(XLPrintFlags.UnInitialized, false);
			}
		}
		/// <summary>Gets or sets a value indicating whether to convert all colors to black.</summary>
		public bool BlackAndWhite
		{
			get
			{
				return this.GetFlag(XLPrintFlags.BlackAndWhite);
			}
			set
			{
				this.SetFlag(XLPrintFlags.BlackAndWhite, value);
			}
		}
		/// <summary>Gets or sets a value indicating whether to print the draft.</summary>
		public bool DraftQuality
		{
			get
			{
				return this.GetFlag(XLPrintFlags.DraftQuality);
			}
			set
			{
				this.SetFlag(XLPrintFlags.DraftQuality, value);
			}
		}

		//--------------------------------------------------------------------
		// options flags
		[Flags]
		enum XLPrintFlags
		{
			PrintPagesInRows			= 0x0001,
			Portrait					= 0x0002,
			UnInitialized				= 0x0004,
			BlackAndWhite				= 0x0008,
			DraftQuality				= 0x0010,
			PrintCellNotes				= 0x0010,	// marked as reserved on MSDN, but actually used
			DefaultOrientation			= 0x0040
		}

		//--------------------------------------------------------------------
		internal void Read(BiffReader br)
		{
			// Record codes not listed leave the object unchanged.
			switch (br.Code)
			{
				case BiffCode.HEADER:
					_header = br.ReadString();
					break;
				case BiffCode.FOOTER:
					_footer = br.ReadString();
					break;
				case BiffCode.HCENTER:
					_hCenter = br.ReadInt16() != 0;
					break;
				case BiffCode.VCENTER:
					_vCenter = br.ReadInt16() != 0;
					break;
				case BiffCode.LEFTMARGIN:
					_marginLeft = br.ReadDouble();
					break;
				case BiffCode.RIGHTMARGIN:
					_marginRight = br.ReadDouble();
					break;
				case BiffCode.TOPMARGIN:
					_marginTop = br.ReadDouble();
					break;
				case BiffCode.BOTTOMMARGIN:
					_marginBottom = br.ReadDouble();
					break;
				case BiffCode.PRINTHEADERS:
					_printHeaders = br.ReadInt16() != 0;
					break;
				case BiffCode.PRINTGRIDLINES:
					_printGridlines = br.ReadInt16() != 0;
					break;
				case BiffCode.SETUP:
					// SETUP fields are read in the same order Write emits them; the two margins
					// are doubles and the rest are 16-bit values.
					_paperSize = br.ReadInt16();
					_scalingFactor = br.ReadInt16();
					_startPage = br.ReadInt16();
					_pagesAcross = br.ReadInt16();
					_pagesDown = br.ReadInt16();
					// Replaces every option bit, including UnInitialized and DefaultOrientation,
					// with the stored ones.
					_options = br.ReadUInt16();
					_dpiX = br.ReadInt16();
					_dpiY = br.ReadInt16();
					_marginHeader = br.ReadDouble();
					_marginFooter = br.ReadDouble();
					_copies = br.ReadInt16();
					break;
			}
		}
		//--------------------------------------------------------------------
		internal void Write(BiffWriter bw)
		{
			// order of the records does matter
			if (this.Header != null && this.Header.Length > 0)
			{
				// Header and footer records are written only for non-empty text; the centering
				// records follow only when true, with the value 1.
				bw.Open(BiffCode.HEADER);
				bw.Write(this.Header);
				bw.Close();
			}
			if (this.Footer != null && this.Footer.Length > 0)
			{
				bw.Open(BiffCode.FOOTER);
				bw.Write(this.Footer);
				bw.Close();
			}
			if (this.CenterHorizontal)
			{
				bw.Open(BiffCode.HCENTER);
				bw.Write((short)1);
				bw.Close();
			}
			if (this.CenterVertical)
			{
				bw.Open(BiffCode.VCENTER);
				bw.Write((short)1);
				bw.Close();
			}
			// A margin still at -1, never set or read, produces no record.
			if (this.MarginLeft >= 0)
			{
				bw.Open(BiffCode.LEFTMARGIN);
				bw.Write(this.MarginLeft);
				bw.Close();
			}
			if (this.MarginRight >= 0)
			{
				bw.Open(BiffCode.RIGHTMARGIN);
				bw.Write(this.MarginRight);
				bw.Close();
			}
			if (this.MarginTop >= 0)
			{
				bw.Open(BiffCode.TOPMARGIN);
				bw.Write(this.MarginTop);
				bw.Close();
			}
			if (this.MarginBottom >= 0)
			{
				bw.Open(BiffCode.BOTTOMMARGIN);
				bw.Write(this.MarginBottom);
				bw.Close();
			}

			// An unset header margin falls back to half the top margin, then to 0.5 if that is
			// negative too, e.g. MarginTop 1.0 gives 0.5, and MarginTop -1 gives -0.5 and so 0.5.
			// The footer margin is derived the same way from the bottom margin.
			double marginHeader = MarginHeader;
			if (marginHeader < 0) marginHeader = MarginTop/2; 
			if (marginHeader < 0) marginHeader = 0.5;

			double marginFooter = MarginFooter;
			if (marginFooter < 0) marginFooter = MarginBottom/2; 
			if (marginFooter < 0) marginFooter = 0.5;
  
			bw.Open(BiffCode.SETUP);
			// The getters are used so that the defaults (100 scaling, page 1, one copy) are
			// written instead of stored zeros.
			bw.Write((short)this.PaperKind);
			bw.Write((short)this.ScalingFactor);
			bw.Write((short)this.StartPage);
			bw.Write((short)this.FitPagesAcross);
			bw.Write((short)this.FitPagesDown);
			// The uint options are cut to 16 bits, matching the ReadUInt16 in Read.
			bw.Write((short)_options);				// options (orientation etc.)
			bw.Write((short)600);					// dpi X
			bw.Write((short)600);					// dpi Y
			bw.Write(marginHeader);
			bw.Write(marginFooter);
			bw.Write((short)this.Copies);
			bw.Close();
		}
		//--------------------------------------------------------------------
		private bool GetFlag(XLPrintFlags flag)
		{
			// True when any bit of flag is set in _options.
			return ((_options & (int)flag) != 0);
		}
		//--------------------------------------------------------------------
		private void SetFlag(XLPrintFlags flag, bool value)
		{
			// Only the bits of flag change; all other option bits are kept.
			if (value)
				_options |= (uint)flag;
			else
				_options &= ~(uint)flag;
		}
		//--------------------------------------------------------------------
	}
}
