/*
 * Keeps a sheet's rows in an ordered ArrayList and moves their attributes to and from ROWINFO
 * records. Every insertion goes through Insert(int, XLRow), which enforces the row limit, refuses
 * a row already held by this or another sheet, and sets the row's owner. The indexer grows the
 * list with empty rows on demand, and Load relies on it to create a row for any index found in a
 * record. Save walks the rows in index order and writes one record for each row that qualifies.
 */
using System;
using System.Collections;

namespace C1.C1Excel
{
	/// <summary>Represents a collection of <see cref="XLRow"/> objects.</summary>
	public class XLRowCollection : ICollection
	{
		/// <summary>
		/// The owning sheet supplies the default row height, the column count and, through its
		/// book, the style list used by Load and Save.
		/// </summary>
		XLSheet				_sheet;
		ArrayList			_list;

		//--------------------------------------------------------------------
		internal XLRowCollection(XLSheet sheet)
		{
			_sheet = sheet;
			_list = new ArrayList();
		}

		//--------------------------------------------------------------------
		// ** ICollection implementation
		int ICollection.Count { get { return	_list.Count; } }
		bool ICollection.IsSynchronized { get { return _list.IsSynchronized;  } }
		object ICollection.SyncRoot { get { return _list.SyncRoot; } }
		void ICollection.CopyTo(Array array, int index) { _list.CopyTo(array, index); }
		IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }

		// ** object model
		/// <summary>Gets the number of elements contained in the <see cref="XLRowCollection"/>.</summary>
		public int Count
		{
			get { return _list.Count; }
		}
		/// <summary>Gets the <see cref="C1XLBook"/> object that owns this 
		/// <see cref="XLRowCollection"/>.</summary>
		public C1XLBook		Book
		{
			get { return _sheet.Book; }
		}
		/// <summary>Gets the <see cref="XLSheet"/> object that owns this <see cref="XLRowCollection"/>.</summary>
		public XLSheet		Sheet
		{
			get { return _sheet; }
		}
		/// <summary>Removes all rows from the <see cref="XLRowCollection"/>.</summary>
		public void Clear()
		{
			_list.Clear();
		}
		/// <summary>Adds a new empty <see cref="XLRow"/> object to the end of the <see cref="XLRowCollection"/>.</summary>
		/// <returns>The <see cref="XLRow"/> that was added.</returns>
		public XLRow Add()
		{
			return Insert(this.Count);
		}
		/// <summary>Adds an existing row to the end of the <see cref="XLRowCollection"/>.</summary>
		/// <param name="row">The <see cref="XLRow"/> to add at the end of the collection.</param>
		/// <returns>The <see cref="XLRow"/> that was added.</returns>
		public XLRow Add(XLRow row)
		{
			return Insert(this.Count, row);
		}
		/// <summary>Inserts an empty <see cref="XLRow"/> into the <see cref="XLRowCollection"/> at the specified index.</summary>
		/// <param name="index">The zero-based index at which <see cref="XLRow"/> should be inserted. </param>
		/// <returns>The <see cref="XLRow"/> that was inserted.</returns>
		public XLRow Insert(int index)
		{
			return Insert(index, new XLRow());
		}
		/// <summary>Determines whether an element is in the <see cref="XLRowCollection"/>.</summary>
		/// <param name="row">The <see cref="XLRow"/> to locate in the <see cref="XLRowCollection"/>. The element to locate can be a null reference (Nothing in Visual Basic).</param>
		/// <returns>true if the item is found in the <see cref="XLRowCollection"/>; otherwise, false.</returns>
		public bool Contains(XLRow row)
		{
			return _list.Contains(row);
		}
		/// <summary>Gets the index of the specified <see cref="XLRow"/>.</summary>
		/// <param name="row">An existing <see cref="XLRow"/> in the collection.</param>
		/// <returns>The index of the specified <see cref="XLRow"/> if it is found in the collection; otherwise, -1.</returns>
		public int IndexOf(XLRow row)
		{
			return _list.IndexOf(row);
		}
		/// <summary>Removes the <see cref="XLRow"/> at the specified index.</summary>
		/// <param name="index">The zero-based index of the row to remove.</param>
		/// <returns>The <see cref="XLRow"/> that was removed.</returns>
		public XLRow RemoveAt(int index)
		{
			// Goes through Remove; an index outside the list throws from the ArrayList indexer.
			return Remove((XLRow)_list[index]);
		}
		/// <summary>Inserts a row into the <see cref="XLRowCollection"/> at the specified index.</summary>
		/// <param name="index">The zero-based index at which <see cref="XLRow"/> should be inserted.</param>
		/// <param name="row">The <see cref="XLRow"/> to insert. The row cannot be a null reference (Nothing in Visual Basic).</param>
		public XLRow Insert(int index, XLRow row)
		{
			// Checked before adding, so the list holds at most 65536 rows and the 65537th insert
			// throws.
			if (this.Count >= 65536)
				throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString(
					"Maximum number of rows exceeded (65536)."));
			// A row with an owner is refused if it sits in this list or in its owner's list. A row
			// removed from its sheet keeps _sheet but passes both checks, so it can be inserted
			// again.
			if (row._sheet != null)
			{
				if (_list.Contains(row))
					throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString(
						"Row is already a member of this sheet."));
				if (row._sheet.Rows.Contains(row))
					throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString(
						"Row is already a member of a different sheet."));
			}
			// An index equal to Count appends; a larger or negative index throws from
			// ArrayList.Insert after _sheet has already been set.
			row._sheet = _sheet;
			_list.Insert(index, row);
			return row;
		}
		/// <summary>Removes the first occurrence of a specific <see cref="XLRow"/> from the <see cref="XLRowCollection"/>.</summary>
		/// <param name="row">The <see cref="XLRow"/> to remove from the <see cref="XLRowCollection"/>. The row cannot be a null reference (Nothing in Visual Basic).</param>
		/// <returns>The <see cref="XLRow"/> that was removed.</returns>
		public XLRow Remove(XLRow row)
		{
			// The row keeps its _sheet reference; a row not in the list is left alone and still
			// returned.
			_list.Remove(row);
			return row;
		}
		// shortcut
		/// <summary>Gets the <see cref="XLRow"/> at the specified index with indexes relative to current rows.</summary>
		public XLRow this[int index]
		{
			get
			{
				while (this.Count <= index) Add();
				// Reading past the end appends empty rows up to index, e.g. index 5 on an empty
				// collection adds six rows; a negative index throws.
				return (XLRow)_list[index];
			}
		}
		
		//--------------------------------------------------------------------
		internal void Load(BiffReader br)
		{
			// get row attributes from the record 
			int row	 = br.ReadUInt16();	// index to row (0-based)
			br.ReadUInt16();		// offset of the first cell in the row (irrelevant)
			br.ReadUInt16();		// unknown/unused
			int h = br.ReadUInt16();	// height of the row
			br.ReadUInt16();		// unknown/unused
			br.ReadUInt16();		// unknown/unused
			int options = br.ReadUInt16();	//flags
			// The row is then created through the indexer if missing. Height is applied only when
			// bit 0x8000 is clear and it differs from the sheet default, e.g. 300 with a default
			// of 255 sets Height to 300. Bit 0x20 hides the row. Bit 0x80 applies a style only for
			// an index from 1 to the style count minus 1.
			int ixfe = br.ReadIXFE();	// XFINDEX (as in cell's), index to cell style/formatting

			// create/update row
			XLRow r = _sheet.Rows[row];

			// apply heigth option
			if ((h & 0x8000) == 0 && h != _sheet.DefaultRowHeight)
				r.Height = h;

			// apply hidden option
			if ((options & 0x0020) != 0) 
				r.Visible = false;

			// apply style option (index to 15 builtin style XF, or proper XF)
			if ((options & 0x0080) != 0 && 
				(ixfe > 0 && ixfe < _sheet.Book._styles.Count))
				r.Style = _sheet.Book._styles[ixfe] as XLStyle;

			// we don't need the OUTLINE related fields for row "outlining"
		}
		//--------------------------------------------------------------------
		internal void Save(BiffWriter bw)
		{
			// save row definitions with non-default properties
			for (int row = 0; row < this.Count; row++)
			{
				// get row
				XLRow r = _sheet.Rows[row];

				// not needed unless style, height or visibility are set
				int cols = _sheet.Columns.Count;
				// When the sheet has any columns every row gets a record; otherwise a record goes
				// only to rows with a style, an explicit height of 0 or more, or hidden.
				if (
					cols > 0 || 
					r.Style != null ||
					r.Height >= 0 ||
					r.Visible == false)
				{
					// height:	0x80FF = h must be that of the defaultHeigth
					//			0x8000 = h is the default height (unless custom defaultHeight is set)
					//			other = relevant height
					int h = _sheet._defRowHeight | 0x8000;
					// Without an explicit height the field carries the sheet default with bit
					// 0x8000 set, e.g. a default of 255 gives 0x80FF; an explicit height is masked
					// to 15 bits, so 300 stays 300.
					if (r._height >= 0)
						h = r._height & 0x7FFF;

					// options
					int options = 0x100;

					// is row hidden?
					if (r._hidden)				// hidden
						options |= (1 << 5);

					// use custom height?
					if (r._height >= 0)			// explicit height is specified
						options |= (1 << 6);

					// use custom style?
					if (r._style != null)		// non-default cell formatting (style)
						options |= (1 << 7);

					// add the row info (*and style*)
					bw.Open(BiffCode.ROWINFO);

					// clearly, the ROWINFO changed with respect to the XLWorksheetRow at some point
					bw.Write((ushort)row);	// index of the row (0-based)
					// Field positions match those Load reads, so height, options and the format
					// index round-trip; the third word carries the sheet's column count.
					bw.Write((ushort)0);	// offset in bytes to the first cell in the row
					bw.Write((ushort)cols);	// number of cells in the row
					bw.Write((ushort)h);	// height (thirds of a point) and options (flags)
					bw.Write((ushort)0);	// unused/unknown
					bw.Write((ushort)0);	// unused/unknown
					// Bit 5 (hidden) and bit 7 (style) are the 0x20 and 0x80 that Load checks, bit
					// 6 marks a custom height, and 0x100 is always set.
					bw.Write((ushort)options); // options: flags inc. visibility, height..
					// Written whether or not the style bit is set.
					bw.Write((ushort)r._ixfe); // apply custom formatting/style

					// done
					bw.Close();
				}
			}
		}
	}
}
