/*
 * Carries one message command to IMainExeSrv.HandleMsgCmd as a data contract. MsgCmd holds a
 * MsgCmdEnums value, and the remaining members carry friend and group data.
 */
using System;
using System.Runtime.Serialization;

namespace Torradex.Platform.ImMonitor.Interface.Entity
{
    [Serializable]
    [DataContract]
    public class MsgCmdVo
    {
        private MsgCmdEnums _msgCmd;
        private string _friendId;
        private string _groupId;
        /// <summary>
        /// An array member that stays null unless a caller sets it.
        /// </summary>
        private string[] _gpUserIds;
        private string _gpName;
     
        [DataMember]
        public string FriendId
        {
            set { _friendId = value; }
            get { return _friendId; }
        }
        [DataMember]
        public MsgCmdEnums MsgCmd
        {
            set { _msgCmd = value; }
            get { return _msgCmd; }
        }
        [DataMember]
        public string GroupId
        {
            set { _groupId = value; }
            get { return _groupId; }
        }
        [DataMember]
        public string[] GpUserIds
        {
            set { _gpUserIds = value; }
            get { return _gpUserIds; }
        }
        [DataMember]
        public string GpName
        {
            set { _gpName = value; }
            get { return _gpName; }
        }
    }

    /// <summary>
    /// The values are fixed at 0 and 1, and an unset MsgCmd defaults to 0, PerMsg, because new
    /// fields start zeroed.
    /// </summary>
    public enum MsgCmdEnums
        {
            PerMsg = 0,
            GroupMsg = 1
        }
}
