using System;
using System.Collections;
using C1.Util.Localization;

namespace C1.C1Excel
{
	/// <summary>
	/// Represents a collection of <see cref="XLSheet"/> elements.
	/// </summary>
	public class XLSheetCollection : ICollection
	{
        #region Fields
        private C1XLBook  _book;
        private ArrayList _list;
        private int _selectedIndex;
        #endregion
        
        #region Constructor
        internal XLSheetCollection(C1XLBook book)
        {
            _book = book;
            _list = new ArrayList();
            // Selection starts at 0 even before any sheet is added.
            _selectedIndex = 0;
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

        #region Public Properties
        /// <summary>
        /// Gets the <see cref="C1XLBook"/> instance that contains this collection.
        /// </summary>
		public C1XLBook Book { get { return _book; } }

        /// <summary>
        /// Gets the number of sheets defined in the collection.
        /// </summary>
		public int Count { get { return _list.Count; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add a sheet at the end of the collection
        /// </summary>
        public XLSheet Add()
        {
            // Appending goes through Insert, so the book, duplicate and name checks also apply
            // here.
            return Insert(Count);
        }
        /// <summary>
        /// Add a sheet at the end of the collection
        /// </summary>
        public XLSheet Add(XLSheet sheet)
        {
            return Insert(Count, sheet);
        }
        /// <summary>
        /// Insert a new sheet at the given index
        /// </summary>
        /// <param name="index">the index (0 based) where to insert the sheet in the collection.</param>
        public XLSheet Insert(int index)
        {
            return Insert(index, new XLSheet(Book));
        }
		/// <summary>
		/// Determines whether a sheet is in the collection.
		/// </summary>
		/// <param name="sheet">The sheet to search for in the collection.</param>
		/// <returns>True if sheet is found in the collection; otherwise, false.</returns>
        public bool Contains(XLSheet sheet)
        {
            return _list.Contains(sheet);
        }
		/// <summary>
		/// Determines whether a sheet name exists.
		/// </summary>
		/// <param name="sheetName">The sheet name to search for in the collection.</param>
		/// <returns>True if a sheet name is found in the collection; otherwise, false.</returns>
        public bool Contains(string sheetName)
        {
            return IndexOf(sheetName) > -1;
        }
		/// <summary>
		/// Returns the index of the sheet.
		/// </summary>
		/// <param name="sheet">The sheet to evaluate.</param>
		/// <returns>The index of the sheet.</returns>
		public int IndexOf(XLSheet sheet)
        {
            return _list.IndexOf(sheet);
        }
		/// <summary>
		/// Removes a sheet from the collection.
		/// </summary>
		/// <param name="sheet">The sheet to remove from the collection.</param>
        public void Remove(XLSheet sheet)
        {
            _list.Remove(sheet);
            UpdateSelectedIndex();
        }
		/// <summary>
		/// Removes a sheet at the specified index.
		/// </summary>
		/// <param name="index">The index of the sheet to be removed from the collection.</param>
        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
            UpdateSelectedIndex();
        }
		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
        public void Clear()
        {
            _list.Clear();
            UpdateSelectedIndex();
        }
        // Add new sheet with specified name
        /// <summary>
        /// Adds a sheet to the collection informing the name.
        /// </summary>
        /// <param name="name">the name of the sheet.</param>
        public XLSheet Add(string name)
        {
            // The name is assigned before Add so the uniqueness check sees it. A clashing name
            // throws and the sheet is discarded.
            XLSheet sheet = new XLSheet(_book);
            sheet.Name = name;
            return Add(sheet);
        }
        // Remove a sheet by name
        /// <summary>
        /// Removes a sheet by name.
        /// </summary>
        /// <param name="name">the sheet name to remove from the collection.</param>
        public void Remove(string name)
        {
            int index = IndexOf(name);
            // A missing name throws IndexOutOfRangeException, not ArgumentException. The string
            // indexer does the same.
            if (index < 0)
                throw new IndexOutOfRangeException(string.Format("Sheet '{0}' not found.", name));
            RemoveAt(index);
            UpdateSelectedIndex();
        }
        /// <summary>
        /// Inserts a sheet at the specified index.
        /// </summary>
        /// <param name="index">The position where to insert the new sheet.</param>
        /// <param name="sheet">the sheet to be added in the collection.</param>
        public XLSheet Insert(int index, XLSheet sheet)
        {
            // check book
            if (sheet.Book != this.Book)
                throw new ArgumentException(C1Localizer.GetString("Sheet does not belong to this book."));
            // check name
            if (Contains(sheet))
                throw new ArgumentException(C1Localizer.GetString("Sheet is already in the book."));
            // Because the name lookup ignores case, a sheet whose name differs from an existing
            // one only by case is rejected.
            if (Contains(sheet.Name))
                throw new ArgumentException(C1Localizer.GetString("Sheet names must be unique."));
            // add sheet
            _list.Insert(index, sheet);
            // All checks run before the list is changed, so a rejected sheet leaves the collection
            // and the selection untouched.
            UpdateSelectedIndex();
            return sheet;
        }
        /// <summary>
        /// Returns the index of an sheet given its name.
        /// </summary>
        /// <param name="name">the name of the sheet to search for.</param>
        /// <returns>The index of the sheet, or -1 if no sheet has that name.</returns>
        public int IndexOf(string name)
        {
            foreach (XLSheet sheet in _list)
            {
                // The match ignores case, so "Sheet1" and "SHEET1" count as the same name. The
                // first match in list order wins.
                if (string.Compare(sheet.Name, name, true) == 0)
                    return _list.IndexOf(sheet);
            }
            return -1;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the index of the currently selected sheet.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set 
            { 
                // Invalid values are not rejected. They are stored and then reset to 0 by
                // UpdateSelectedIndex.
                _selectedIndex = value;
                UpdateSelectedIndex();
            }
        }
        /// <summary>
        /// An out-of-range selection resets to 0 rather than clamping to the last sheet. With three
        /// sheets and index 2 selected, removing any sheet leaves Count 2, so the selection jumps
        /// to 0. Removing an earlier sheet does not shift the index, so the selection can silently
        /// point at a different sheet.
        /// </summary>
        private void UpdateSelectedIndex()
        {
            // update index
            if (_selectedIndex < 0 || _selectedIndex > Count - 1)
            {
                // On an empty collection Count - 1 is -1, so the index is forced to 0 even though
                // no sheet exists there.
                _selectedIndex = 0;
            }
        }
        /// <summary>
        /// Returns a collection element by ordinal position (zero based).
        /// </summary>
        public XLSheet this[int index]
        {
            // An out-of-range index throws from the underlying ArrayList.
            get{ return (XLSheet)_list[index]; }
        }
        // Return sheet by name
        /// <summary>
        /// Returns a collection element by name.
        /// </summary>
        public XLSheet this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index < 0)
                    throw new IndexOutOfRangeException(string.Format("Sheet '{0}' not found.", name));
                return (XLSheet)_list[index];
            }
        }
        #endregion
    }
}
