/*
 * Adapts the ESPlus custom-information and group outters to the platform's IImCustomizeOutter
 * interface, so callers can send, query and broadcast raw byte payloads without using ESPlus
 * types. Every member is an explicit interface implementation that forwards its arguments to one
 * of the two wrapped outters. Where the ESPlus call needs more parameters, the member supplies
 * fixed values. The internal constructor receives both outters once, and the object keeps them for
 * its lifetime.
 */
using Torradex.Platform.ImInterface.Outter;
using Torradex.Platform.ImInterface.Entity;
using ESPlus.Application.CustomizeInfo.Passive;
using ESPlus.Application.Group.Passive;

namespace Torradex.Platform.ImImpl.Outter { 
    class ImCustomizeOutter :IImCustomizeOutter
    {
        private ICustomizeOutter _customOutter = null;
        private IGroupOutter _groupOutter = null;
        internal ImCustomizeOutter(ICustomizeOutter customOutter, IGroupOutter groupOutter)
        {
            _customOutter = customOutter;
            _groupOutter = groupOutter;
        }

        #region IImCustomizeOutter 成员

        byte[] IImCustomizeOutter.Query(int informationType, byte[] info)
        {
            return _customOutter.Query(informationType, info);
        }

        byte[] IImCustomizeOutter.Query(string targetUserID, int informationType, byte[] info)
        {
            return _customOutter.Query(targetUserID, informationType, info);
        }

        void IImCustomizeOutter.Send(int informationType, byte[] info)
        {
            _customOutter.Send(informationType, info);
        }

        void IImCustomizeOutter.Send(string targetUserID, int informationType, byte[] info)
        {
            _customOutter.Send(targetUserID, informationType, info);
        }

        /// <summary>
        /// The two extra ESPlus arguments are fixed here, true and Discard for a busy channel, so
        /// interface callers cannot set them.
        /// </summary>
        void IImCustomizeOutter.SendByP2PChannel(string targetUserID, int informationType, byte[] info, Torradex.Platform.ImInterface.Entity.ImActionTypeOnNoP2PChannel actionType)
        {
            _customOutter.SendByP2PChannel(targetUserID, informationType, info, actionType, true, ESFramework.ActionTypeOnChannelIsBusy.Discard);
        }

        void IImCustomizeOutter.SendCertainly(int informationType, byte[] info)
        {
            // The no-target overload passes null as the target user ID to the same ESPlus method
            // that the targeted overload uses.
            _customOutter.SendCertainly(null, informationType, info);
        }

        void IImCustomizeOutter.SendCertainly(string targetUserID, int informationType, byte[] info)
        {
            _customOutter.SendCertainly(targetUserID, informationType, info);
        }
         
        void IImCustomizeOutter.TransferByServer(string targetUserID, int informationType, byte[] info)
        {
            _customOutter.TransferByServer(targetUserID, informationType, info);
        }

        #endregion

        #region IImCustomizeOutter 成员 群相关

        /// <summary>
        /// Group broadcasts go through the group outter rather than the custom one, and again
        /// discard the message when the channel is busy.
        /// </summary>
        void IImCustomizeOutter.BroadcastInGroup(string groupID, int informationType, byte[] info)
        {
            _groupOutter.Broadcast(groupID, informationType, info, ESFramework.ActionTypeOnChannelIsBusy.Discard);
        }

        #endregion
    }
}
