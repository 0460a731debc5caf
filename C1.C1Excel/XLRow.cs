using System.Collections;

namespace C1.C1Excel
{
	/// <summary>
	/// Represents a row of an Excel sheet.
	/// </summary>
    public class XLRow
	{
        internal XLStyle		 _style;
        internal ArrayList	_cells;
        internal XLSheet _sheet = null;
        internal int _height = -1;
        internal bool _hidden = false;
        internal int _ixfe = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="XLRow"/> class.
        /// </summary>
		public XLRow()
        {
        }

		/// <summary>
		/// Gets or sets a value indicating whether the row is visible.
		/// </summary>
		public bool Visible
		{
			get { return !_hidden; }
			set { _hidden = !value; }
		}
		/// <summary>
		/// Gets or sets the row height, in twips (1/20 of a point).
		/// </summary>
		public int Height
		{
			get
            {
                // Any negative stored value reads back as -1, which stands for no explicit row
                // height.
                return (_height >= 0) ? _height : -1;
			}
			set
			{
				// All negative inputs collapse to -1, so callers can reset the height by passing
				// any negative number.
				_height = (value < 0) ? -1 : value;
			}
		}

        /// <summary>
        /// Gets or sets the style applied to this row as a whole.
        /// </summary>
        public XLStyle Style
		{
            get { return _style; }
            set { _style = value; }
		}

        /// <summary>
        /// Gets the XLSheet that contains this row.
        /// </summary>
        public XLSheet Sheet
		{
            get { return _sheet; }
		}

        /// <summary>
        /// Gets the C1XLBook that contains this row.
        /// </summary>
        public C1XLBook Book
        {
            // A row not attached to a sheet has no book and returns null.
            get { return (_sheet != null) ? _sheet.Book : null; }
        }
    }
}
