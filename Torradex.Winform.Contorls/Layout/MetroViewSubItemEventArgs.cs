/*
 * Wraps one MetroViewSubItem as event data: the constructor stores it and SubItem returns it
 * read-only, with no way to replace it afterwards.
 */
using System;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.Design;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.Rendering;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Localization;

namespace Torradex.Winform.Contorls.Layout
{
    public class MetroViewSubItemEventArgs : EventArgs
    {
        MetroViewSubItem _subItem;

        /// <summary>
        /// A null sub item is stored and returned as is.
        /// </summary>
        public MetroViewSubItemEventArgs(MetroViewSubItem subItem)
        {
            _subItem = subItem;
        }

        public MetroViewSubItem SubItem
        {
            get { return _subItem; }
        }
    }
}
