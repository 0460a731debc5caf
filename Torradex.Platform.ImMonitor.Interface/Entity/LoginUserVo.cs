/*
 * Holds a user's id, name and IpcAdress as a data contract, so WCF can carry it as the argument of
 * IMonitorRegSrv.Register.
 */
using System;
using System.Runtime.Serialization;

namespace Torradex.Platform.ImMonitor.Interface.Entity
{
    /// <summary>
    /// LoginUserVo
    /// </summary>
    [Serializable]
    [DataContract]
    public class LoginUserVo
    {
        private string _userId;
        private string _userName;
        private string _ipcAdress;

        /// <summary>
        /// Under DataContract the marked properties, not the fields, are what gets serialized, so
        /// values pass through these getters and setters.
        /// </summary>
        [DataMember]
        public string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        [DataMember]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        [DataMember]
        public string IpcAdress
        {
            get { return _ipcAdress; }
            set { _ipcAdress = value; }
        }
    }
}
