/*
 * Holds one column's width, visibility and style. The width is kept in an internal unit that is
 * converted to characters through the owning book's TwipsPerChar. A width set while the column
 * belongs to no sheet is kept as given, and XLColumnCollection.Insert converts it once the column
 * is attached.
 */
using System;

namespace C1.C1Excel
{
	/// <summary>
	/// Represents a column of an Excel sheet.
	/// </summary>
    public class XLColumn
	{
        internal XLStyle	_style;
		internal XLSheet	_sheet = null;
        /// <summary>
        /// In the internal unit (value*256/TwipsPerChar) once the column has a book, raw characters
        /// before then, and -1 for the default width. Column load and save read and write this
        /// field directly, bypassing the conversion.
        /// </summary>
        internal int _width = -1;
        internal bool _hidden = false;
        internal int _ixfe = 0;

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the XLColumn class.
		/// </summary>
        public XLColumn()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the column is visible.
        /// </summary>
        public bool Visible
        {
            get { return !_hidden; }
            set { _hidden = !value; }
        }
        /// <summary>
        /// Gets or sets the column width, measured in characters.
        /// Use a value of -1 to represent the default width.
        /// </summary>
        public int Width
        {
            // until the column is in a sheet, _width holds the value as given
            get 
            {
                // Converts back to characters with Math.Round. For example, with a TwipsPerChar of
                // 120, a stored 21 gives 21*120/256 = 9.84, which reads as 10.
                return ((_width >= 0) && (Book != null)) 
                    ? (int)Math.Round(_width * Book.TwipsPerChar / 256.0F, 0)
                    : _width;
            }
            set 
            {
                // Any negative value collapses to -1. With a TwipsPerChar of 120, setting 10
                // stores round(10*256/120) = round(21.33) = 21.
                _width = (value < 0) ? -1 : (Book == null) ? value : (int)Math.Round(value * 256.0F / Book.TwipsPerChar, 0);
            }
        }

        /// <summary>
        /// Gets or sets the style applied to this column as a whole 
        /// </summary>
        /// <remarks>Only formatting controls set for this specific
        ///  column object will be set.  In other words, if you 
        ///  create a new XLColumn, set its style to be Arial 10
        ///  point bold, then apply this column to the sheets
        ///  column collection, only the bold format settings
        ///  will apply to the column itself. (i.e. only the 
        ///  non-zero format settings in the style will be applied
        ///  to the object).</remarks>
        public XLStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>
        /// Gets the XLSheet that contains this column.
        /// </summary>
        public XLSheet Sheet
        {
            get { return _sheet; }
        }

        /// <summary>
        /// Gets the C1XLBook that contains this column.
        /// </summary>
        public C1XLBook Book
        {
            // Null while the column is in no sheet, which is what makes Width skip the unit
            // conversion.
            get { return (_sheet != null) ? _sheet.Book : null; }
        }
        #endregion
    }
}
