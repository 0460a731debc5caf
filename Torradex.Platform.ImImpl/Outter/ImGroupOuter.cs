/*
 * Relays groupmate online and offline notifications from the ESPlus group outter as Action<string>
 * events of IImGroupOuter, and also exposes group broadcast. The constructor subscribes to both
 * ESPlus events once, and each handler re-raises the matching event with the groupmate ID
 * unchanged.
 */
using System;
using Torradex.Platform.ImInterface.Outter;
using ESPlus.Application.Group.Passive;  

namespace Torradex.Platform.ImImpl.Outter { 
    class ImGroupOuter : IImGroupOuter
    {
        event Action<string> _GroupmateConnected;
        public event Action<string> GroupmateConnected
        {
            add { _GroupmateConnected += value; }
            remove { _GroupmateConnected -= value; }
        }


        event Action<string> _GroupmateOffline;
        public event Action<string> GroupmateOffline
        {
            add { _GroupmateOffline += value; }
            remove { _GroupmateOffline -= value; }
        }

        private IGroupOutter _groupOutter = null;
        /// <summary>
        /// The handlers are attached here, so notifications the group outter raises before this
        /// constructor runs are not relayed.
        /// </summary>
        internal ImGroupOuter(IGroupOutter groupOuter)
        {
            _groupOutter = groupOuter;

            _groupOutter.GroupmateConnected += new ESBasic.CbGeneric<string>(_groupOutter_GroupmateConnected);
            _groupOutter.GroupmateOffline += new ESBasic.CbGeneric<string>(_groupOutter_GroupmateOffline);
        }

        private void _groupOutter_GroupmateOffline(string groupmateID)
        {
            if (this._GroupmateOffline != null)
            {
                _GroupmateOffline(groupmateID);
            }
        }

        /// <summary>
        /// With no subscribers the backing event is null, and this check prevents a
        /// NullReferenceException.
        /// </summary>
        private void _groupOutter_GroupmateConnected(string groupmateID)
        {
            if (this._GroupmateConnected != null)
            {
                _GroupmateConnected(groupmateID);
            }
        }


        #region IImGroupOuter 成员

        /// <summary>
        /// Payloads are broadcast with Discard as the busy-channel action, and callers reach this
        /// method only through the interface.
        /// </summary>
        void IImGroupOuter.Broadcast(string groupID, int informationType, byte[] info)
        {
            _groupOutter.Broadcast(groupID,informationType,info, ESFramework.ActionTypeOnChannelIsBusy.Discard);
        }

        #endregion
    }
}
