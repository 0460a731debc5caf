/*
 * Holds MetroViewSubItem entries in order and publishes each insert, removal, replacement and item
 * change as a CollectionChanged notice. The CollectionBase completion hooks keep the Changed event
 * of each stored item wired to OnItemChanged. All notices pass through RaiseCollectionChanged,
 * which stays silent while the update counter is nonzero, so AddRange and Clear each end with a
 * single Refresh.
 */
namespace Torradex.Winform.Contorls.Layout
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;

    [ListBindable(false)]
    public class MetroViewSubItemCollection : CollectionBase
    {
        private CollectionChangeEventHandler collectionChanged;

        public event CollectionChangeEventHandler CollectionChanged
        {
            add
            {
                CollectionChangeEventHandler expected;
                CollectionChangeEventHandler current = this.collectionChanged;
                do
                {
                    expected = current;
                    CollectionChangeEventHandler updated = (CollectionChangeEventHandler) Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<CollectionChangeEventHandler>(ref this.collectionChanged, updated, expected);
                }
                while (current != expected);
            }
            // Uses the same compare-and-swap loop as add: Delegate.Remove runs on the value just
            // read, and the store retries whenever another thread has replaced the field in the
            // meantime.
            remove
            {
                CollectionChangeEventHandler expected;
                CollectionChangeEventHandler current = this.collectionChanged;
                do
                {
                    expected = current;
                    CollectionChangeEventHandler updated = (CollectionChangeEventHandler) Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<CollectionChangeEventHandler>(ref this.collectionChanged, updated, expected);
                }
                while (current != expected);
            }
        }

        [Description("获取或设置项")]
        public MetroViewSubItem this[int index]
        {
            get
            {
                // An element of another type, placed through the non-generic IList interface,
                // comes back as null here.
                return (base.List[index] as MetroViewSubItem);
            }
            set
            {
                base.List[index] = value;
            }
        }

        private int lockUpdate = 0;

        public MetroViewSubItemCollection() {
            this.lockUpdate = 0;
        }

        public virtual void Add(MetroViewSubItem item) {
            base.List.Add(item);
        }

        /// <summary>
        /// The sequence is enumerated inside the update block, so an exception it throws still
        /// reaches the finally block, which rebalances the counter and sends one Refresh.
        /// </summary>
        public virtual void AddRange(IEnumerable<MetroViewSubItem> items) {
            this.BeginUpdate();
            try {
                foreach (MetroViewSubItem item in items) {
                    this.Add(item);
                }
            }
            finally {
                this.EndUpdate();
            }
        }

        public virtual void BeginUpdate() {
            this.lockUpdate++;
        }

        public virtual void EndUpdate() {
            this.lockUpdate--;
            if (this.lockUpdate == 0) {
                this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            }
        }

        public int IndexOf(MetroViewSubItem item) {
            return base.List.IndexOf(item);
        }

        public virtual void Insert(int index, MetroViewSubItem item) {
            base.List.Insert(index, item);
        }

        /// <summary>
        /// Empties the list item by item from the end so each removed item loses its Changed
        /// handler through OnRemoveComplete; the surrounding update block holds back the Remove
        /// notices and ends with a single Refresh.
        /// </summary>
        protected override void OnClear() {
            if (base.Count != 0) {
                this.BeginUpdate();
                try {
                    for (int i = base.Count - 1; i >= 0; i--) {
                        this.RemoveAt(i);
                    }
                }
                finally {
                    this.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Raised after CollectionBase has cleared the inner list, so subscribers get a Refresh
        /// once the list is empty, even when it was already empty.
        /// </summary>
        protected override void OnClearComplete() {
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        /// <summary>
        /// A null item makes this subscription throw, so stored items must be non-null.
        /// </summary>
        protected override void OnInsertComplete(int index, object value) {
            MetroViewSubItem item = value as MetroViewSubItem;
            item.Changed += new EventHandler(this.OnItemChanged);
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
        }

        /// <summary>
        /// Item edits do not change membership, so they are reported as Refresh with the edited
        /// item as the element.
        /// </summary>
        protected virtual void OnItemChanged(object sender, EventArgs e) {
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, sender));
        }

        /// <summary>
        /// Detaching here stops an item that has left the list from raising further notices through
        /// this collection.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value) {
            MetroViewSubItem item = value as MetroViewSubItem;
            item.Changed -= new EventHandler(this.OnItemChanged);
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
        }

        /// <summary>
        /// Replacement through the indexer detaches the outgoing item, attaches the incoming one
        /// and reports Refresh with the new item.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue) {
            MetroViewSubItem item = oldValue as MetroViewSubItem;
            item.Changed -= new EventHandler(this.OnItemChanged);
            item = newValue as MetroViewSubItem;
            item.Changed += new EventHandler(this.OnItemChanged);
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, newValue));
        }

        protected virtual void RaiseCollectionChanged(CollectionChangeEventArgs e) {
            if (this.lockUpdate == 0) {
                if (this.collectionChanged != null) {
                    this.collectionChanged(this, e);
                }
            }
        }


        public virtual void Remove(MetroViewSubItem item) {
            base.List.Remove(item);
        }

        public virtual bool Contains(MetroViewSubItem item) {
            return base.List.Contains(item);
        }
    }
}
