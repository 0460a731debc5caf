using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.Localization;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Popup;
using DevExpress.Utils.Drawing;
namespace Torradex.Winform.Contorls.Guide
{
    /// <summary>
    /// Represents an item in the TipStep.Buttons Collection.
    /// </summary>
    public class TipButton : ICollectionItem, System.IComparable<TipButton>
    {
        int _index = 0;
        string _text = string.Empty;
        string _command = string.Empty;
        public TipButton(string text)
        {
            this._text = text;
        }
        /// <summary>
        /// Gets or sets the string representation of the TipButton.
        /// </summary>
         [System.ComponentModel.DefaultValue("")]
        public string Text
        {
            get { return _text; }
            set {
                // Uses string equality, so assigning the same text again raises no Changed event.
                if (_text != value) {
                    _text = value;
                    ItemChanged();
                }
            }
        }
         [System.ComponentModel.DefaultValue("")]
        public string Command
        {
            get { return _command; }
            set
            {
                if (_command != value)
                {
                    _command = value;
                    ItemChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets an index of the TipButton in the TipStep.Buttons collection.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    // A new Index raises Changed but does not reorder the collection itself.
                    _index = value;
                    ItemChanged();
                }
            }
        }
        /// <summary>
        /// Occurs after any TipButton's property value has been changed.
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// Occurs when the TipButton is clicked.
        /// </summary>
        public event EventHandler Click;

        Rectangle bounds;

        /// <summary>
        /// Set by layout code, not by users; changing it raises no Changed event, unlike Text,
        /// Command and Index.
        /// </summary>
        internal Rectangle Bounds {
            get { return bounds; }
            set { bounds = value; }
        }
        object tag;
        /// <summary>
        /// Gets or sets an object that contains data to associate with the object.
        /// </summary>
        [TypeConverter(typeof(StringConverter))]
        public object Tag {
            get { return tag; }
            set { tag = value; }
        }
        /// <summary>
        /// Fires the Click event.
        /// </summary>
        protected internal virtual void OnClick(EventArgs e)
        {
            // With no handler attached, a click does nothing.
            if (Click != null)
            {
                Click(this, e);
            }
        }
        /// <summary>
        /// Raised only when a property actually changes, since setters skip equal values; the
        /// constructor sets the text without raising it.
        /// </summary>
        protected virtual void ItemChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
        /// <summary>
        /// Orders buttons by ascending Index; throws if other is null, and Index values far apart
        /// in sign can overflow the subtraction.
        /// </summary>
        public int CompareTo(TipButton other)
        {
            return this.Index - other.Index;
        }
    }
}
