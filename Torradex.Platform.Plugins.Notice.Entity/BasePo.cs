/*
 * Serves as the shared base for the notice entities. It holds the enterprise id, the id and
 * version pair, and who created and last updated a record and when. Each property only wraps a
 * field, so nothing here validates or stamps values. CheckData is the hook that subclasses
 * override to throw on bad data. The static Col* properties return column names equal to the
 * property names, and ID packs Id and Version into one value.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torradex.Platform.Plugins.Notice.Entity
{
    [DataContract]
    public abstract class BasePo
    {

        private int _id = 0;
        private int _version = 0;
        private int _orgVersion = 0;
        private String _createdBy = String.Empty;
        /// <summary>
        /// Both timestamps default to the local time at construction. DataContractSerializer does
        /// not run field initializers, so a deserialized object keeps only what the payload
        /// carries.
        /// </summary>
        private DateTime _createdTime = DateTime.Now;
        private String _updatedBy = String.Empty;
        private DateTime _updatedTime = DateTime.Now;

        private int _entId;

        #region Properties

        [DisplayName("企业Id")]
        [DataMember()]
        public int EntId
        {
            get
            {
                return this._entId;
            }
            set
            {
                _entId = value;
            }
        }

        [ReadOnly(true), DisplayName("标识")]
        [DataMember()]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }


        [ReadOnly(true), DisplayName("版本")]
        [DataMember()]
        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Has no DataMember, so it is left out of the data contract, and a deserialized object
        /// reads 0 here.
        /// </summary>
        [Browsable(false)]
        public int OrgVersion
        {
            get { return _orgVersion; }
            set { _orgVersion = value; }
        }



        [ReadOnly(true), DisplayName("创建人")]
        [DataMember()]
        public string CreatedBy
        {
            get { return _createdBy; }
            set { _createdBy = value; }
        }



        [ReadOnly(true), DisplayName("创建时间")]
        [DataMember()]
        public DateTime CreatedTime
        {
            get { return _createdTime; }
            set { _createdTime = value; }
        }

        [ReadOnly(true), DisplayName("更新人")]
        [DataMember()]
        public string UpdatedBy
        {
            get { return _updatedBy; }
            set { _updatedBy = value; }
        }



        [ReadOnly(true), DisplayName("更新时间")]
        [DataMember()]
        public DateTime UpdatedTime
        {
            get { return _updatedTime; }
            set { _updatedTime = value; }
        }


        /// <summary>
        /// Returns a fresh ID on every get, so changing the returned object does not touch this
        /// entity. Setting copies both numbers in, and a null value throws NullReferenceException.
        /// </summary>
        [DataMember()]
        [Browsable(false)]
        public ID ID
        {
            get { return new ID(_id, _version); }
            set { _id = value.Id; _version = value.Version; }
        }

        #endregion

        #region ColumnName
        public static string ColEntId
        {
            get { return "EntId"; }
        }

        public static string ColId
        {
            get { return "Id"; }
        }

        public static string ColVersion
        {
            get { return "Version"; }
        }


        public static string ColCreatedBy
        {
            get { return "CreatedBy"; }
        }


        public static string ColCreatedTime
        {
            get { return "CreatedTime"; }
        }


        public static string ColUpdatedBy
        {
            get { return "UpdatedBy"; }
        }


        public static string ColUpdatedTime
        {
            get { return "UpdatedTime"; }
        }


        #endregion ColumnName

       

        /// <summary>
        /// Empty here; the overrides call it first and then throw on their own rules.
        /// </summary>
        public virtual void CheckData()
        {
        }

        
    }
}
