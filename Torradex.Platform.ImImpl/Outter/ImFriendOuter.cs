/*
 * Relays friend online and offline notifications from the ESPlus friends outter as Action<string>
 * events of IImFriendOuter. The constructor subscribes to both ESPlus events, and each handler
 * re-raises the matching event with the same friend ID.
 */
using System;
using ESPlus.Application.Friends.Passive;
using Torradex.Platform.ImInterface.Outter;

namespace Torradex.Platform.ImImpl.Outter
{
    class ImFriendOuter : IImFriendOuter
    { 
        /// <summary>
        /// This is the private backing event, and the public event's add and remove accessors only
        /// combine handlers into it.
        /// </summary>
        event Action<string> _FriendConnected; 
        public event Action<string> FriendConnected
        {
            add { _FriendConnected += value; }
            remove { _FriendConnected -= value; }
        }


        event Action<string> _FriendOffline;
        public event Action<string> FriendOffline
        {
            add { _FriendOffline += value; }
            remove { _FriendOffline -= value; }
        } 

        private IFriendsOutter _friendsOutter = null;
        internal ImFriendOuter(IFriendsOutter friendsOutter) 
        {
            _friendsOutter = friendsOutter;

            _friendsOutter.FriendConnected += new ESBasic.CbGeneric<string>(_friendsOutter_FriendConnected);
            _friendsOutter.FriendOffline += new ESBasic.CbGeneric<string>(_friendsOutter_FriendOffline);
        }

        /// <summary>
        /// The null check skips raising when nothing has subscribed, because invoking a null
        /// delegate would throw.
        /// </summary>
        private void _friendsOutter_FriendOffline(string friendID)
        {
            if (_FriendOffline != null)
            {
                _FriendOffline(friendID);
            }
        }

        private void _friendsOutter_FriendConnected(string friendID)
        {
            if (_FriendConnected != null)
            {
                _FriendConnected(friendID);
            }
        }

    }
}
