/*
 * Carries an entity's id and version as one serializable pair. BasePo.ID builds a new one from its
 * own fields on each read and copies both numbers back on write.
 */
using System.Runtime.Serialization;

namespace Torradex.Platform.Plugins.Notice.Entity
{
    [DataContract]
    public class ID
    {

        private int _id;

        private int _version;

        //标识
        [DataMember()]
        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                _id = value;
            }
        }
        //版本
        [DataMember()]
        public int Version
        {
            get
            {
                return this._version;
            }
            set
            {
                _version = value;
            }
        }


        /// <summary>
        /// Only constructor, so code must always supply both numbers.
        /// </summary>
        public ID(int id, int version)
        {
            _id = id;
            _version = version;
        }

        
    }
}
