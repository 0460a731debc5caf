/*
 * Keeps a sheet's ordered list of columns, at most 256, and keeps every row's cell list aligned
 * with it. Inserting or removing a column inserts a null slot into, or removes the slot from, each
 * row's _cells at that position. The indexer and both Add overloads go through Insert(int,
 * XLColumn), which also attaches the column to the sheet and converts a width given before
 * attachment. Load turns COLINFO records read during the sheet load into column settings. Save
 * writes one COLINFO record for each column that differs from the defaults.
 */
using System;
using System.Collections;
using C1.Util.Localization;

namespace C1.C1Excel
{
	/// <summary>
	/// Represents a collection of <see cref="XLColumn"/> elements.
	/// </summary>
	public class XLColumnCollection : ICollection
	{
        #region Fields
        private XLSheet			_sheet;
        private ArrayList		_list;
        #endregion

        #region Constructor
        internal XLColumnCollection(XLSheet sheet)
        {
            _sheet = sheet;
            _list = new ArrayList();
        }
        #endregion

        #region Interface Members
        // ICollection
		int ICollection.Count { get { return _list.Count; } }
		bool ICollection.IsSynchronized { get { return _list.IsSynchronized; } }
		object ICollection.SyncRoot { get { return _list.SyncRoot; } }
		void ICollection.CopyTo(Array array, int index) { _list.CopyTo(array, index); }
 
		// IEnumerable
		IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); } 
        #endregion

        #region Public properties
		/// <summary>
		/// Gets the number of columns stored in the collection.
		/// </summary>
		public int Count { get { return _list.Count; } }

        /// <summary>
        /// Gets the <see cref="C1XLBook"/> instance that contains this collection.
        /// </summary>
		public C1XLBook Book { get { return _sheet.Book; } }

        /// <summary>
        /// Gets the XLSheet instance that contains this collection.
        /// </summary>
        public XLSheet Sheet { get { return _sheet; } }

        /// <summary>
        /// Gets the column at the given index.
        /// </summary>
        public XLColumn this[int index]
        {
            // Reading past the end creates columns up to index, so reading index 5 of an empty
            // collection adds six columns. Reading index 256 or more throws from Insert once the
            // 257th column is attempted.
            get
            {
                // Add if needed
                while (Count <= index)
                    Add();
                //
                return (XLColumn)_list[index];
            }
        }
		#endregion

        #region Public methods
        /// <summary>
        /// Removes all elements from the collection.
        /// Also removes the cells of these columns.
        /// </summary>
        public void Clear()
        {
            //Remove all cells
            foreach (XLRow row in _sheet.Rows)
                row._cells = null;
            // Record that columns does not exists anymore
            _list.Clear();
        }
        /// <summary>
        /// Adds a column at the end of the collection. 
        /// </summary>
        public XLColumn Add()
        {
            // Passing Count as the index appends; only rows whose cell list reaches past Count
            // would be shifted.
            return Insert(Count);
        }
        /// <summary>
        /// Adds a column at the end of the collection. 
        /// </summary>
        public XLColumn Add(XLColumn col)
        {
            return Insert(Count, col);
        }
        /// <summary>
        /// Inserts a column at the given index. 
        /// </summary>
        /// <param name="index">the index (0 based) where to insert the new column in the collection.</param>
        /// <remarks>Column instances are added to the sheet by changing the values 
        ///  in individual cells of a particular column.  Simply adding a column
        ///  object to the sheet's column collection is not sufficient to add
        ///  that column object to the associated sheet.</remarks>
        public XLColumn Insert(int index)
        {
            return Insert(index, new XLColumn());
        }
		/// <summary>
		/// Determines whether a column is in the collection.
		/// </summary>
		/// <param name="col">The column to search for in the collection.</param>
		/// <returns><b>true</b> if column is found in the collection; otherwise, <b>false</b>.</returns>
        public bool Contains(XLColumn col)
        {
            return _list.Contains(col);
        }
		/// <summary>
		/// Returns the index of the column.
		/// </summary>
		/// <param name="col">The column to evaluate.</param>
		/// <returns>The index of the column.</returns>
        public int IndexOf(XLColumn col)
        {
            return _list.IndexOf(col);
        }
		/// <summary>
		/// Removes the column at the specified index.
		/// </summary>
		/// <param name="index">The index of the column to remove.</param>
		/// <returns>The column that was removed.</returns>
        public XLColumn RemoveAt(int index)
        {
            // An index outside 0..Count-1 throws from the ArrayList indexer; otherwise the work,
            // including dropping that position's cells, is done by Remove.
            return Remove((XLColumn)_list[index]);
        }
		/// <summary>
		/// Insert a column at the given index. 
		/// </summary>
		/// <param name="index">The index (0 based) where to insert the new column in the collection</param>
		/// <param name="col">Column instance to insert in the collection</param>
        /// <remarks>Column instances are added to the sheet by changing the values 
        ///  in individual cells of a particular column.  Simply adding a column
        ///  object to the sheet's column collection is not sufficient to add
        ///  that column object to the associated sheet.</remarks>
		public XLColumn Insert(int index, XLColumn col)
		{
			// Check limits
			if (Count >= 256)
				throw new System.ArgumentException(C1Localizer.GetString("Maximum number of columns exceeded (256)."));
			//
			if (_list.Contains(col))
				throw new System.ArgumentException(C1Localizer.GetString("Column is already in the sheet."));
			// Check for column being a member of a different colleciton
            if ((col._sheet != null) && (col._sheet.Columns.Contains(col)))
				throw new System.ArgumentException(C1Localizer.GetString("Column is already a member of a different sheet."));
			// Make space for new column
			ArrayList cells;
			// Only rows whose cell list reaches index get a null inserted, which shifts the cells
			// at and after index one slot right so they stay under their columns. Shorter lists
			// have nothing to move.
			foreach (XLRow row in _sheet.Rows)
			{
				cells = row._cells;
                if ((cells != null) && (index < cells.Count))
                    cells.Insert(index, null);
			}
			// Add it; a width set before the column had a book is converted now
			bool loose = col.Book == null;
			// A column that had no book holds its width as raw characters. Once _sheet is set, the
			// Width setter can reach TwipsPerChar, so reassigning _width converts it into the
			// internal unit, while -1 stays -1. A column that already had a book is not converted
			// again.
			col._sheet = _sheet;
			if (loose) col.Width = col._width;
			_list.Insert(index, col);
			return col;
		}
		/// <summary>
		/// Removes a column from the collection.
		/// </summary>
		/// <param name="col">column to remove from the collection.</param>
        /// <returns>Returns the removed column.</returns>
        public XLColumn Remove(XLColumn col)
		{
            // Get index of the column to remove
			int index = IndexOf(col);
			// Remove any references to this column
			ArrayList cells;
            // Each row's cell at the removed position is dropped so later cells shift one slot
            // left; rows whose list ends before index are left untouched.
            foreach (XLRow row in _sheet.Rows)
			{
				cells = row._cells;
                if ((cells != null) && (index < cells.Count))
                    cells.RemoveAt(index);
			}
			// Remove from the sheet
			_list.Remove(col);
			return col;
		}
        #endregion

        #region Loading and Saving
        // read COLINFO record
        internal void Load(BiffReader br)
        {
            // get values
            int first = br.ReadUInt16();
            // Record fields are read in order: first and last column, width in the internal unit,
            // style index, option flags, and a reserved word.
            int last = br.ReadUInt16();
            int width = br.ReadUInt16();
            int xf = br.ReadIXFE();
            int options = br.ReadUInt16();
            br.ReadUInt16(); // reserved

            // validate
            if (last > byte.MaxValue)
                return;
            // Records reaching past column 255 are ignored, as is a record that matches exactly
            // this combination of last column, first column, options and style index.
            if (last == 255 && first < 100 && options == 0 && xf == 15)
                return;

            // apply values
            XLStyle style = _sheet.Book._styles[xf] as XLStyle;
            // Indexing Columns creates any missing columns, so a record for columns 3 to 5 on an
            // empty sheet yields six columns. The width is stored as read, bit 0x01 of options
            // sets hidden, and the style is null when the entry at xf is not an XLStyle.
            for (int i = first; i <= last; i++)
            {
                XLColumn col = _sheet.Columns[i];
                col._width = width;
                col._hidden = ((options & 0x01) != 0);
                col.Style = style;
            }
        }
        // Write COLINFO records
        internal void Save(BiffWriter bw)
        {
            // A column with default width, visible, and no style gets no record; every other
            // column gets its own COLINFO record with first and last both set to i.
            for (int i = 0; i < Count; i++)
            {
                XLColumn col = this[i];
                if (col.Width >= 0 || !col.Visible || col.Style != null)
                {
                    // A default width is written as the sheet's _defColWidth, clamped to 65535.
                    // Option bit 0x01 marks a hidden column and 0x02 an explicit width.
                    int width = (col._width < 0) ? _sheet._defColWidth : col._width;
                    if (width > ushort.MaxValue)
                        width = ushort.MaxValue;
                    int options = (col._hidden ? 0x01 : 0x00) | (col._width >= 0 ? 0x02 : 0x00);
                    bw.Open(BiffCode.COLINFO);
                    bw.Write((ushort)i);
                    bw.Write((ushort)i);
                    bw.Write((ushort)width);
                    // The style is written through the _ixfe index, not derived from the Style
                    // object.
                    bw.Write((ushort)col._ixfe);
                    bw.Write((ushort)options);
                    bw.Write((ushort)0);
                    bw.Close();
                }
            }
        }
        #endregion

	}
}
