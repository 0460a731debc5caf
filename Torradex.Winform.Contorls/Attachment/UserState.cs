/*
 * Holds a pair of byte counts, the amount loaded so far and the total, both set at construction
 * and changeable later through internal setters.
 */
namespace Torradex.Winform.Contorls.Attachment
{
    class UserState
    {
        private long _totalBytesLength;
        private long _loadedBytesCount;
        /// <summary>
        /// Argument order is loaded count first, then total, the reverse of the property order
        /// below.
        /// </summary>
        internal UserState(long loadedBytesCount,long totalBytesLength)
        {
            TotalBytesLength = totalBytesLength;
            LoadedBytesCount = loadedBytesCount;
        }

        internal long TotalBytesLength
        {
            get
            {
                return _totalBytesLength;
            }
            set
            {
                _totalBytesLength = value;
            }
        }

        internal long LoadedBytesCount
        {
            get
            {
                return _loadedBytesCount;
            }
            set
            {
                _loadedBytesCount = value;
            }
        }
    }
}
