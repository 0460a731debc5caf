/*
 * Wraps an array of MetroViewItem in a read-only collection with a typed indexer and a typed
 * CopyTo. The items are added once in the constructor, and this class offers no way to change them
 * afterwards.
 */
using System;
using System.Collections;

namespace Torradex.Winform.Contorls.Layout
{
    public class MetroViewGroupItemsCollection : System.Collections.ReadOnlyCollectionBase
    {
        public MetroViewGroupItemsCollection(MetroViewItem[] items)
        {
            base.InnerList.AddRange(items);
        }

        public virtual MetroViewItem this[int index]
        {
            get
            {
                return (MetroViewItem)(base.InnerList[index]);
            }
        }

        public void CopyTo(MetroViewItem[] items, int index)
        {
            base.InnerList.CopyTo(items, index);
        }
    }
}
