using System;
using System.Collections;

namespace C1.C1Excel
{
	/// <summary>
	/// Represents a collection of <see cref="C1.C1Excel.XLCellRange"/> objects
	/// that belong to the <see cref="C1.C1Excel.XLSheet"/>.
	/// </summary>
	public class XLCellRangeCollection : ICollection
	{

		#region Private Data

		/// <summary>
		/// Private data.
		/// </summary>
		private XLSheet _sheet      = null;
		/// <summary>
		/// Private data.
		/// </summary>
		private ArrayList _list = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="XLCellRangeCollection"/> class.
		/// </summary>
		/// <param name="sheet">The <see cref="C1.C1Excel.XLSheet"/> which contains new collection.</param>
		internal XLCellRangeCollection(XLSheet sheet)
		{
			_list = new ArrayList();
			_sheet = sheet;
		}

		int ICollection.Count
		{
			get { return _list.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return _list.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return _list.SyncRoot; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			_list.CopyTo(array, index);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		/// <summary>
		/// Gets the number of elements contained in the <see cref="C1.C1Excel.XLCellRange"/>.
		/// </summary>
		public int Count ///<include file='Doc/XLCellRangeCollection.doc.xml' path='doc/member[@name="Count"]/*'/>
		{
			get { return _list.Count; }
		}

		/// <summary>
		/// Removes all elements from the <see cref="C1.C1Excel.XLCellRangeCollection"/>.
		/// </summary>
		public void Clear() ///<include file='Doc/XLCellRangeCollection.doc.xml' path='doc/member[@name="Clear"]/*'/>
		{
			_list.Clear();
		}

		/// <summary>
		/// Determines whether an element is in the <see cref="C1.C1Excel.XLCellRangeCollection"/>.
		/// </summary>
		/// <param name="cr">The <see cref="C1.C1Excel.XLCellRange"/> to locate in the 
		/// <see cref="C1.C1Excel.XLCellRangeCollection"/>.</param>
		/// <returns><B>True</B> if item is found in the <see cref="C1.C1Excel.XLCellRangeCollection"/>; 
		/// otherwise, false.</returns>
		public bool Contains(XLCellRange cr) ///<include file='Doc/XLCellRangeCollection.doc.xml' path='doc/member[@name="Contains"]/*'/>
		{
			return _list.Contains(cr);
		}

		/// <summary>
		/// Returns zero-based index of the specified element.
		/// </summary>
		/// <param name="cr">The <see cref="C1.C1Excel.XLCellRange"/> to locate in the 
		/// <see cref="C1.C1Excel.XLCellRangeCollection"/>.</param>
		/// <returns>The zero-based index of the first occurrence of item within the entire 
		/// <see cref="C1.C1Excel.XLCellRangeCollection"/>, if found; otherwise, -1.</returns>
		public int IndexOf(XLCellRange cr) ///<include file='Doc/XLCellRangeCollection.doc.xml' path='doc/member[@name="IndexOf"]/*'/>
		{
			return _list.IndexOf(cr);
		}

		/// <summary>
		/// Removes the specified element.
		/// </summary>
		/// <param name="cr">The <see cref="C1.C1Excel.XLCellRange"/> to be removed from the 
		/// <see cref="C1.C1Excel.XLCellRangeCollection"/>.</param>
		public void Remove(XLCellRange cr) ///<include file='Doc/XLCellRangeCollection.doc.xml' path='doc/member[@name="Remove"]/*'/>
		{
			_list.Remove(cr);
		}

		/// <summary>
		/// Removes the <see cref="C1.C1Excel.XLCellRange"/> at specified zero-based index.
		/// </summary>
		/// <param name="index">Zero-based index of the element to remove.</param>
		public void RemoveAt(int index) ///<include file='Doc/XLCellRangeCollection.doc.xml' path='doc/member[@name="RemoveAt"]/*'/>
		{
			_list.RemoveAt(index);
		}

		/// <summary>
		///  Adds a <see cref="C1.C1Excel.XLCellRange"/> to the end of the <see cref="C1.C1Excel.XLCellRangeCollection"/>.
		/// </summary>
		/// <param name="cr">The <see cref="C1.C1Excel.XLCellRange"/> to be added to the end of the <see cref="C1.C1Excel.XLCellRangeCollection"/>.</param>
		/// <returns>The <see cref="C1.C1Excel.XLCellRange"/> that was added, if succeeded; otherwise, null.</returns>
		public XLCellRange Add(XLCellRange cr) ///<include file='Doc/XLCellRangeCollection.doc.xml' path='doc/member[@name="Add(XLCellRange)"]/*'/>
		{
			return Insert(Count, cr);
		}

		/// <summary>
		/// Gets the <see cref="C1.C1Excel.XLCellRange"/> at specified zero-based index.
		/// </summary>
		/// <value><see cref="C1.C1Excel.XLCellRange"/> item</value>
		public XLCellRange this[int index] ///<include file='Doc/XLCellRangeCollection.doc.xml' path='doc/member[@name="Item"]/*'/>
		{
			get { return (XLCellRange)_list[index]; }
		}

		/// <summary>
		/// Gets the <see cref="C1.C1Excel.XLSheet"/> which contains this 
		/// <see cref="C1.C1Excel.XLCellRangeCollection"/>.
		/// </summary>
		public XLSheet Sheet ///<include file='Doc/XLCellRangeCollection.doc.xml' path='doc/member[@name="Sheet"]/*'/>
		{
			get { return _sheet; }
		}

		/// <summary>
		/// Add cell range from specified point of spreadsheet
		/// </summary>
		/// <param name="rowIndex">0-based row index to start range from</param>
		/// <param name="colIndex">0-based column index to start range from</param>
		/// <param name="rowCount">Number of rows</param>
		/// <param name="colCount">Number of columns</param>
		/// <returns>A XLCellRange added or null</returns>
		public XLCellRange Add(int rowIndex, int colIndex, int rowCount, int colCount)
		{
			// Non-positive counts add nothing; a 2x3 block at (5,1) becomes rows 5-6, columns 1-3.
			if (rowCount <= 0 || colCount <= 0) return null;
			return Add(new XLCellRange(rowIndex, rowIndex+rowCount-1, colIndex, colIndex+colCount-1));
		}

		/// <summary>
		/// Insert a <see cref="C1.C1Excel.XLCellRange"/> object into the collection at 
		/// specified zero-based index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="cr">The C1XLSheetCellRangeCollection to insert into the collection at the specified index.</param>
		/// <returns>The <see cref="C1.C1Excel.XLCellRange"/> that was added, if succeeded; otherwise, null.</returns>
		public XLCellRange Insert(int index, XLCellRange cr)
		{
			// Empty ranges are rejected and return null.
			if(cr.IsEmpty) return null;
			
			// ignore cr if it intersects merged ranges
			for(int i=0; i < _sheet.MergedCells.Count; i++)
			{
				// Every cell of cr is tested against every merged range, so cost is ranges x rows
				// x columns.
				for(int r=cr.RowFrom; r <= cr.RowTo; r++)
				{for(int c=cr.ColumnFrom; c <= cr.ColumnTo; c++)
				 {
					 // Any overlap with a merged range rejects the insert and returns null.
					 if(_sheet.MergedCells[i].Contains(r,c))
						 return null;
				 }
				}
			}
			_list.Insert(index, cr);
			return cr;
		}

		#endregion

	}
}
