namespace C1.C1Excel
{
	/// <summary>
	/// Record codes of the BIFF8 (Excel 97) file format.
	/// </summary>
	internal enum BiffCode : ushort
	{
		// workbook globals
		BOF				= 0x0809,
		EOF				= 0x000A,
		CONTINUE		= 0x003C,
		WRITEACCESS		= 0x005C,
		WINDOW1			= 0x003D,
		FONT			= 0x0031,
		FORMAT			= 0x041E,
		XF				= 0x00E0,
		STYLE			= 0x0293,
		SST				= 0x00FC,
		BOUNDSHEET		= 0x0085,

		// sheet layout
		DIMENSIONS		= 0x0200,
		DEFROWHEIGHT	= 0x0225,
		DEFCOLWIDTH		= 0x0055,
		STANDARDWIDTH	= 0x0099,
		COLINFO			= 0x007D,
		ROWINFO			= 0x0208,
		WINDOW2			= 0x023E,
		MERGEDCELLS		= 0x00E5,
		HLINK			= 0x01B8,
		PROTECT			= 0x0012,

		// cells
		BLANK			= 0x0201,
		NUMBER			= 0x0203,
		LABEL			= 0x0204,
		BOOLERR			= 0x0205,
		FORMULA			= 0x0006,
		STRINGRESULT	= 0x0207,
		LABELSST		= 0x00FD,
		RK				= 0x027E,
		MULRK			= 0x00BD,
		MULBLANK		= 0x00BE,
		DBCELL			= 0x00D7,

		// print settings
		LEFTMARGIN		= 0x0026,
		RIGHTMARGIN		= 0x0027,
		TOPMARGIN		= 0x0028,
		BOTTOMMARGIN	= 0x0029,
		PRINTHEADERS	= 0x002A,
		PRINTGRIDLINES	= 0x002B,
		HEADER			= 0x0014,
		FOOTER			= 0x0015,
		HCENTER			= 0x0083,
		VCENTER			= 0x0084,
		SETUP			= 0x00A1,
	}

	/// <summary>
	/// Substream types in a BOF record.
	/// </summary>
	internal enum StreamType : ushort
	{
		GLOBALS			= 0x0005,
		SHEET			= 0x0010,
	}
}
