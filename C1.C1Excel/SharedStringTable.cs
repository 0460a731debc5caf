/*
 * Keeps each distinct cell string once, in first-seen order, with a hashtable mapping each string
 * to its list position for fast lookup. Load rebuilds both the list and the lookup from a reader,
 * and Save writes the total and distinct counts followed by the strings into one SST record.
 */
using System;
using System.Collections;

namespace C1.C1Excel
{
	/// <summary>
	/// Table of unique strings shared by the cells of a book.
	/// </summary>
	internal class SharedStringTable : ArrayList 
	{
        #region Fields
        /// <summary>
        /// Counts every Add call, duplicates included, so it can exceed Count.
        /// </summary>
        private int _total = 0;
        private Hashtable _indexes = new Hashtable();
        #endregion

        #region Public Methods
		public override void Clear()
        {
            _total = 0;
            base.Clear();
            _indexes.Clear();
        }

        public void Add(string value)
        {
            _total++;
            if (!_indexes.Contains(value))
            {
                // Count before base.Add is the new string's position; for example, the third
                // distinct string gets index 2.
                _indexes.Add(value, Count);
                base.Add(value);
            }
        }

        public override int IndexOf(object value)
        {
            object index = _indexes[value];
            return index == null ? -1 : (int)index;
        }
        #endregion

        #region Load and Save
        internal void Load(BiffReader br)
        {
            // empty list
            Clear();

            // load and create list
            _total = br.ReadInt32();
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string s = br.ReadString();
                // Assigning through the indexer means a string repeated in the stream maps to its
                // last position instead of throwing.
                _indexes[s] = Count;
                base.Add(s);
            }
        }

        internal void Save(BiffWriter bw)
        {
            bw.Open(BiffCode.SST);
            bw.Write(_total);
            bw.Write(Count);
            for (int i = 0; i < Count; i++)
            {
                bw.Write((string)this[i]);
            }
            bw.Close();
        }
        #endregion
    }
}
