using System;

namespace C1.C1Excel
{
	/// <summary>
	/// Represents a set of <see cref="C1.C1Excel.XLSheet"/> cells.
	/// </summary>
	public class XLCellRange ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="C:C1.C1Excel.XLCellRange"]/*'/>
	{
		private int _rowFrom = 0;
		private int _colFrom = 0;
		private int _rowTo = 0;
		private int _colTo = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.C1Excel.XLCellRange"/> class.
		/// </summary>
		public XLCellRange() ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="Ctor"]/*'/>
		{
			_rowFrom = 0;
			// The default range has rowTo and colTo at -1, so IsEmpty is true.
			_rowTo = -1;
			_colFrom = 0;
			_colTo = -1;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.C1Excel.XLCellRange"/> class.
		/// </summary>
		/// <param name="rowFrom">Starting 0-based row index</param>
		/// <param name="rowTo">Ending row 0-based index</param>
		/// <param name="colFrom">Starting 0-based column index</param>
		/// <param name="colTo">Ending column 0-based index</param>
		public XLCellRange(int rowFrom, int rowTo, int colFrom, int colTo) ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="Ctor(int, int, int, int)"]/*'/>
		{
			// Limits are 65536 rows and 256 columns; only the end indexes are checked, before
			// Adjust.
			if (rowTo >= 65536)
				throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("Maximum number of rows exceeded (65536)."));
			if (colTo >= 256)
				throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("Maximum number of columns exceeded (256)."));
			// ok
			_rowFrom = rowFrom;
			_rowTo = rowTo;
			_colFrom = colFrom;
			_colTo = colTo;
			// Negatives are clamped to 0 and reversed bounds swapped, so (5,2) becomes rows 2-5.
			Adjust();
		}
		
		/// <summary>
		/// Returns <B>True</B> if a cell range is empty; otherwise, returns <B>False</B>.
		/// </summary>
		public bool IsEmpty ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="IsEmpty"]/*'/>
		{
			get { return RowCount < 1 || ColumnCount < 1; }
		}

		/// <summary>
		/// Gets the first row.
		/// </summary>
		public int RowFrom ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="RowFrom"]/*'/>
		{
			get { return _rowFrom; }
		}

		/// <summary>
		/// Gets the first column.
		/// </summary>
		public int ColumnFrom ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="ColumnFrom"]/*'/>
		{
			get { return _colFrom; }
		}

		/// <summary>
		/// Gets the row count.
		/// </summary>
		public int RowCount ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="RowCount"]/*'/>
		{
			get { return _rowTo - _rowFrom + 1; }
		}

		/// <summary>
		/// Gets the column count.
		/// </summary>
		public int ColumnCount ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="ColumnCount"]/*'/>
		{
			get { return _colTo - _colFrom + 1; }
		}

		/// <summary>
		/// Gets or sets the last row.
		/// </summary>
		public int RowTo ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="RowTo"]/*'/>
		{
			get { return _rowTo; }
			set 
			{
				_rowTo = value;
				// Setting an end below the start swaps the two, so the start can change too.
				Adjust();
			}
		}

		/// <summary>
		/// Gets or sets the last column.
		/// </summary>
		public int ColumnTo ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="ColumnTo"]/*'/>
		{
			get { return _colTo; }
			set 
			{
				_colTo = value;
				Adjust();
			}
		}

		/// <summary>
		/// Determines whether this <see cref="C1.C1Excel.XLCellRange"/> contains specified row/column.
		/// </summary>
		/// <param name="row">Zero-based row to locate in this <see cref="C1.C1Excel.XLCellRange"/></param>
		/// <param name="col">Zero-based column index to locate in this <see cref="C1.C1Excel.XLCellRange"/></param>
		/// <returns><B>True</B> if row and column are within the <see cref="C1.C1Excel.XLCellRange"/>; 
		/// otherwise, <B>False</B>.</returns>
		public bool Contains(int row, int col) ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="Contains"]/*'/>
		{
			if (_rowFrom<=row && _rowTo>=row && _colFrom<=col && _colTo>=col)
				return true;
			return false;
		}

		/// <summary>
		/// Determines whether this <see cref="C1.C1Excel.XLCellRange"/> intersects specified <see cref="C1.C1Excel.XLCellRange"/>.
		/// </summary>
		/// <param name="cr">The <see cref="C1.C1Excel.XLCellRange"/> to be checked for intersection 
		/// with the current <see cref="C1.C1Excel.XLCellRange"/>.</param>
		/// <returns><B>True</B> if ranges intersect; otherwise, <B>False</B>.</returns>
		public bool Intersects(XLCellRange cr) ///<include file='Doc/XLCellRange.doc.xml' path='doc/member[@name="Intersects"]/*'/>
		{
			// Ranges that only touch at an edge row or column count as intersecting, since bounds
			// are inclusive.
			if (_rowFrom > cr.RowTo || _rowTo < cr.RowFrom)
				return false;

			if (_colFrom > cr.ColumnTo || _colTo < cr.ColumnFrom)
				return false;
			
			return true;
		}

		internal void Adjust()
		{
			if (_rowFrom < 0)
				_rowFrom = 0;
			// The ends are clamped to 0 rather than -1, so an adjusted range always has at least
			// one cell.
			if (_rowTo < 0)
				_rowTo = 0;
			if (_colFrom < 0)
				_colFrom = 0;
			if (_colTo < 0)
				_colTo = 0;
			if (_rowFrom > _rowTo)
			{
				int r = _rowTo;
				_rowTo = _rowFrom;
				_rowFrom = r;
			}
			if (_colFrom > _colTo)
			{
				int c = _colTo;
				_colTo = _colFrom;
				_colFrom = c;
			}
		}
	}
}
