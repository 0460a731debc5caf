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
        private int _total = 0;
        private Hashtable _ht = new Hashtable();
        #endregion

        #region Public Methods
		public override void Clear()
        {
            _total = 0;
            base.Clear();
            _ht.Clear();
        }

        public void Add(string value)
        {
            _total++;
            if (!_ht.Contains(value))
            {
                _ht.Add(value, Count);
                base.Add(value);
            }
        }

        public override int IndexOf(object value)
        {
            object index = _ht[value];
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
                _ht[s] = Count;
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
