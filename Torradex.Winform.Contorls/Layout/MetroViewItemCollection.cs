namespace Torradex.Winform.Contorls.Layout
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// MetroView 项集合，与子项集合同一约定：项在集合中时监听其 Changed，更新批次打开时不发通知。
    /// </summary>
    [ListBindable(false)]
    public class MetroViewItemCollection : CollectionBase, IEnumerable<MetroViewItem>
    {
        private int lockUpdate = 0;

        public event CollectionChangeEventHandler CollectionChanged;

        [Description("获取或设置项")]
        public MetroViewItem this[int index]
        {
            get { return (base.List[index] as MetroViewItem); }
            set { base.List[index] = value; }
        }

        public virtual void Add(MetroViewItem item) {
            base.List.Add(item);
        }

        public virtual void AddRange(IEnumerable<MetroViewItem> items) {
            this.BeginUpdate();
            // The finally closes the batch even if enumeration or Add throws, so later events are
            // not muted for good.
            try {
                foreach (MetroViewItem item in items) {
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
            // Only the outermost EndUpdate notifies. After two BeginUpdate calls, the first
            // EndUpdate leaves the count at 1. The Refresh is sent even if nothing changed.
            if (this.lockUpdate == 0) {
                this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            }
        }

        IEnumerator<MetroViewItem> IEnumerable<MetroViewItem>.GetEnumerator() {
            foreach (object item in base.InnerList) {
                yield return (MetroViewItem)item;
            }
        }

        protected override void OnClear() {
            if (base.Count != 0) {
                // The batch mutes the per-item Remove events. EndUpdate then sends one Refresh,
                // and OnClearComplete sends another.
                this.BeginUpdate();
                try {
                    // Removing one by one through RemoveAt runs OnRemoveComplete, which unhooks
                    // each item's Changed handler. Going from the end keeps the remaining indexes
                    // valid.
                    for (int i = base.Count - 1; i >= 0; i--) {
                        this.RemoveAt(i);
                    }
                }
                finally {
                    this.EndUpdate();
                }
            }
        }

        protected override void OnClearComplete() {
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        protected override void OnInsertComplete(int index, object value) {
            ((MetroViewItem)value).Changed += new EventHandler(this.OnItemChanged);
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
        }

        protected virtual void OnItemChanged(object sender, EventArgs e) {
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, sender));
        }

        protected override void OnRemoveComplete(int index, object value) {
            ((MetroViewItem)value).Changed -= new EventHandler(this.OnItemChanged);
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
        }

        /// <summary>
        /// Moves the Changed subscription from the replaced item to the new one.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue) {
            ((MetroViewItem)oldValue).Changed -= new EventHandler(this.OnItemChanged);
            ((MetroViewItem)newValue).Changed += new EventHandler(this.OnItemChanged);
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, newValue));
        }

        protected virtual void RaiseCollectionChanged(CollectionChangeEventArgs e) {
            // Events raised while a batch is open are dropped, not queued. The closing Refresh
            // stands in for them.
            if (this.lockUpdate == 0 && this.CollectionChanged != null) {
                this.CollectionChanged(this, e);
            }
        }
    }
}
