using System;

namespace C1.C1Excel
{
	/// <summary>
	/// Horizontal alignment of a cell; the values are the three alignment bits of the XF record.
	/// </summary>
	public enum XLAlignHorzEnum
	{
		General = 0,
		Left = 1,
		Center = 2,
		Right = 3,
		Fill = 4,
		Justify = 5,
		CenterAcrossSelection = 6,
		/// <summary>No alignment set (outside the three bits).</summary>
		Undefined = 0xFF
	}

	/// <summary>
	/// Vertical alignment of a cell; the values are the two vertical alignment bits of the XF record.
	/// </summary>
	public enum XLAlignVertEnum
	{
		Top = 0,
		Center = 1,
		Bottom = 2,
		Justify = 3,
		/// <summary>No alignment set (outside the two bits).</summary>
		Undefined = 0xFF
	}

	/// <summary>
	/// Line style of a cell border; the values are the four bits each border has in the XF record.
	/// </summary>
	public enum XLLineStyleEnum
	{
		None = 0,
		Thin = 1,
		Medium = 2,
		Dashed = 3,
		Dotted = 4,
		Thick = 5,
		Double = 6,
		Hair = 7,
		MediumDashed = 8,
		ThinDashDotted = 9,
		MediumDashDotted = 10,
		ThinDashDotDotted = 11,
		MediumDashDotDotted = 12,
		SlantedMediumDashDotted = 13
	}

	/// <summary>
	/// Fill pattern of a cell background; the values are the six pattern bits of the XF record.
	/// </summary>
	public enum XLPatternEnum
	{
		None = 0,
		Solid = 1,
		Gray50 = 2,
		Gray75 = 3,
		Gray25 = 4,
		HorizontalStripe = 5,
		VerticalStripe = 6,
		ReverseDiagonalStripe = 7,
		DiagonalStripe = 8,
		DiagonalCrosshatch = 9,
		ThickDiagonalCrosshatch = 10,
		ThinHorizontalStripe = 11,
		ThinVerticalStripe = 12,
		ThinReverseDiagonalStripe = 13,
		ThinDiagonalStripe = 14,
		ThinHorizontalCrosshatch = 15,
		ThinDiagonalCrosshatch = 16,
		Gray12 = 17,
		Gray6 = 18
	}

	/// <summary>
	/// Diagonal borders of a cell; the values are the two diagonal bits of the XF record.
	/// </summary>
	[Flags]
	public enum XLDiagonalFlags
	{
		None = 0,
		/// <summary>From upper-left to lower-right (backslash).</summary>
		Backward = 1,
		/// <summary>From lower-left to upper-right (slash).</summary>
		Forward = 2,
		/// <summary>Both diagonals (X).</summary>
		Both = 3
	}
}
