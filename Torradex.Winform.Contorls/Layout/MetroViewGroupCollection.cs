/*
 * Keeps an ordered list of MetroViewGroup objects and reports changes to it through one
 * CollectionChanged event. Each insert, removal or replacement passes through the CollectionBase
 * completion hooks, which attach or detach the handler on that group's Changed event and raise
 * Add, Remove or Refresh. BeginUpdate and EndUpdate share a nesting counter that silences notices
 * while it is above zero, so a bulk operation ends with one Refresh.
 */
namespace Torradex.Winform.Contorls.Layout
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;

    [ListBindable(false)]
    public class MetroViewGroupCollection : CollectionBase
    {
        private CollectionChangeEventHandler collectionChanged;

        public event CollectionChangeEventHandler CollectionChanged
        {
            // Subscribes without a lock: the combined delegate is stored only if the field still
            // holds the value read, otherwise the loop retries with the newer value, so a
            // concurrent add or remove is not lost.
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
            remove
            {
                CollectionChangeEventHandler expected;
                CollectionChangeEventHandler current = this.collectionChanged;
                do
                {
                    expected = current;
                    CollectionChangeEventHandler updated = (CollectionChangeEventHandler)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<CollectionChangeEventHandler>(ref this.collectionChanged, updated, expected);
                }
                while (current != expected);
            }
        }

        [Description("获取或设置组")]
        public MetroViewGroup this[int index]
        {
            get
            {
                return (base.List[index] as MetroViewGroup);
            }
            set
            {
                base.List[index] = value;
            }
        }

        /// <summary>
        /// Nesting depth of BeginUpdate calls; each BeginUpdate needs exactly one EndUpdate, since
        /// any nonzero value blocks every notice, including a negative value left by an extra
        /// EndUpdate.
        /// </summary>
        private int lockUpdate = 0;

        public MetroViewGroupCollection() {
            this.lockUpdate = 0;
        }

        public virtual void Add(MetroViewGroup item) {
            base.List.Add(item);
        }

        /// <summary>
        /// Runs the loop inside an update block so subscribers get one Refresh instead of one Add
        /// per group; the finally block restores the counter even if an Add throws partway.
        /// </summary>
        public virtual void AddRange(MetroViewGroup[] items) {
            this.BeginUpdate();
            try {
                foreach (MetroViewGroup group in items) {
                    this.Add(group);
                }
            }
            finally {
                this.EndUpdate();
            }
        }

        public virtual void BeginUpdate() {
            this.lockUpdate++;
        }

        /// <summary>
        /// Only the call that brings the counter back to zero raises Refresh: after two BeginUpdate
        /// calls, the first EndUpdate leaves 1 and stays silent, and the second reaches 0 and
        /// notifies.
        /// </summary>
        public virtual void EndUpdate() {
            this.lockUpdate--;
            if (this.lockUpdate == 0) {
                this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            }
        }

        public int IndexOf(MetroViewGroup item) {
            return base.List.IndexOf(item);
        }

        public virtual void Insert(int index, MetroViewGroup item) {
            base.List.Insert(index, item);
        }

        /// <summary>
        /// Runs before the inner list is emptied; removing each group through RemoveAt makes
        /// OnRemoveComplete detach its Changed handler, while the update block holds back the
        /// per-item Remove notices.
        /// </summary>
        protected override void OnClear() {
            if (base.Count != 0) {
                this.BeginUpdate();
                try {
                    // Walking down from the last index means no removal shifts an element that the
                    // loop has yet to visit.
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

        /// <summary>
        /// Items must be non-null MetroViewGroup instances, because the cast result is dereferenced
        /// to subscribe to Changed.
        /// </summary>
        protected override void OnInsertComplete(int index, object value) {
            MetroViewGroup group = value as MetroViewGroup;
            group.Changed += new EventHandler(this.OnItemChanged);
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
        }

        protected virtual void OnItemChanged(object sender, EventArgs e) {
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, sender));
        }

        protected override void OnRemoveComplete(int index, object value) {
            MetroViewGroup group = value as MetroViewGroup;
            group.Changed -= new EventHandler(this.OnItemChanged);
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
        }

        /// <summary>
        /// Moves the Changed subscription from the replaced group to the new one, so only groups
        /// still in the list feed OnItemChanged.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue) {
            MetroViewGroup group = oldValue as MetroViewGroup;
            group.Changed -= new EventHandler(this.OnItemChanged);
            group = newValue as MetroViewGroup;
            group.Changed += new EventHandler(this.OnItemChanged);
            this.RaiseCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, newValue));
        }

        protected virtual void RaiseCollectionChanged(CollectionChangeEventArgs e) {
            if (this.lockUpdate == 0) {
                if (this.collectionChanged != null) {
                    this.collectionChanged(this, e);
                }
            }
        }


        public virtual void Remove(MetroViewGroup item) {
            base.List.Remove(item);
        }
    }
}
