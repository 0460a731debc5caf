/*
 * Puts three library outters (basic, friends and group) behind one interface. Query and command
 * methods each pass straight to the library object that owns that operation. The library's
 * kick-out and push-out callbacks are re-raised to handlers attached on the public events. All
 * three outters are supplied once, at construction, and kept for the object's lifetime.
 */
using Torradex.Platform.ImInterface.Outter;
using ESPlus.Application.Basic.Passive;
using System.Collections.Generic;
using ESPlus.Application.Friends.Passive;
using ESPlus.Application.Group.Passive;
using System.Net;
using ESPlus.Application.Basic; 
using Torradex.Platform.ImInterface.Entity;
using Torradex.Platform.ImImpl.Utils;
using System;

namespace Torradex.Platform.ImImpl.Outter
{
    /// <summary>
    /// Adapts the library's basic outter and exposes kick-out and push-out notices; HadLogon and
    /// TimeoutOffline are never raised by this class.
    /// </summary>
    class ImBasicOutter : IImBasicOutter
    {
        /// <summary>
        /// Private backing delegate: the public add and remove accessors store subscribers here,
        /// and only _basicOuter_BeingKickedOut invokes it.
        /// </summary>
        event Action _BeingKickedOut;
        public event Action BeingKickedOut
        {
            add { _BeingKickedOut += value; }
            remove { _BeingKickedOut -= value; }
        }

        event Action _BeingPushedOut;
        public event Action BeingPushedOut
        {
            add { _BeingPushedOut += value; }
            remove { _BeingPushedOut -= value; }
        }

        event Action _HadLogon;
        public event Action HadLogon
        {
            add { _HadLogon += value; }
            remove { _HadLogon -= value; }
        } 

        event Action _TimeoutOffline;
        public event Action TimeoutOffline
        {
            add { _TimeoutOffline += value; }
            remove { _TimeoutOffline -= value; }
        } 

        /// <summary>
        /// Set once in the constructor. Each online-user lookup goes to the outter that owns its
        /// list: friends, group or basic.
        /// </summary>
        private IBasicOutter _basicOuter = null;
        private IFriendsOutter _friendOutter = null;
        private IGroupOutter _groupOutter = null;


        /// <summary>
        /// No argument is checked: a null basicOuter throws NullReferenceException at the first
        /// subscription, while null friends or group outters fail only when their methods are
        /// called.
        /// </summary>
        internal ImBasicOutter(IBasicOutter basicOuter, IFriendsOutter friendsOutter, IGroupOutter groupOutter)
        {
            _basicOuter = basicOuter;
            _friendOutter = friendsOutter;
            _groupOutter = groupOutter;

            // Only kick-out and push-out are forwarded from the library.
            _basicOuter.BeingKickedOut += new ESBasic.CbGeneric(_basicOuter_BeingKickedOut);
            _basicOuter.BeingPushedOut += new ESBasic.CbGeneric(_basicOuter_BeingPushedOut);
        }

        /// <summary>
        /// The null check skips raising when no handler is attached, since invoking a null delegate
        /// would throw NullReferenceException.
        /// </summary>
        private void _basicOuter_BeingPushedOut()
        {
            if (this._BeingPushedOut != null)
            {
                _BeingPushedOut();
            }
        }

        /// <summary>
        /// Same pattern as the push-out handler: it is raised with no arguments and only if a
        /// subscriber exists.
        /// </summary>
        private void _basicOuter_BeingKickedOut()
        {
            if (this._BeingKickedOut != null)
            {
                _BeingKickedOut();
            }
        }

        #region IImBasicOutter 成员

        /// <summary>
        /// Online friends come from the friends outter, not the basic one.
        /// </summary>
        List<string> IImBasicOutter.GetAllOnlineFriends()
        {
            return _friendOutter.GetAllOnlineFriends();
        }

        /// <summary>
        /// Online groupmates come from the group outter.
        /// </summary>
        List<string> IImBasicOutter.GetAllOnlineGroupmates()
        {
            return _groupOutter.GetAllOnlineGroupmates();
        }

        /// <summary>
        /// All online users come from the basic outter, so this list is not limited to friends or
        /// groupmates.
        /// </summary>
        List<string> IImBasicOutter.GetAllOnlineUsers()
        {
            return _basicOuter.GetAllOnlineUsers();
        }

        List<string> IImBasicOutter.GetFriends()
        {
            return _friendOutter.GetFriends();
        }

        /// <summary>
        /// Returns whatever endpoint the library reports for this client, without adjustment.
        /// </summary>
        IPEndPoint IImBasicOutter.GetMyIPE()
        {
            return _basicOuter.GetMyIPE();
        }

        bool IImBasicOutter.IsUserOnline(string userID)
        {
            return _basicOuter.IsUserOnline(userID);
        }

        void IImBasicOutter.KickOut(string targetUserID)
        {
            _basicOuter.KickOut(targetUserID);
        }

        ImLogonResponse IImBasicOutter.Logon(string systemToken, string password)
        {
           // The library response is copied by property name, so only fields named the same on
           // ImLogonResponse survive.
           ESPlus.Application.Basic.LogonResponse response = _basicOuter.Logon(systemToken, password);
           // Convert returns default for a null source, so a null library response becomes a null
           // ImLogonResponse. ImLogonResponse must have a public parameterless constructor, or
           // Activator throws.
           return response.Convert<LogonResponse, ImLogonResponse>(); 
           
          
        }

        /// <summary>
        /// Without a target, this is the library's plain Ping, and its int result is returned
        /// unchanged.
        /// </summary>
        int IImBasicOutter.Ping()
        {
            return _basicOuter.Ping();
        }

        /// <summary>
        /// Pinging a user goes through the server, not P2P; use PingByP2PChannel for the direct
        /// path.
        /// </summary>
        int IImBasicOutter.Ping(string targetUserID)
        {
            return _basicOuter.PingByServer(targetUserID);
        }

        /// <summary>
        /// Takes the direct P2P route, as opposed to the server-relayed Ping(string) above.
        /// </summary>
        int IImBasicOutter.PingByP2PChannel(string targetUserID)
        {
            return _basicOuter.PingByP2PChannel(targetUserID);
        }

        /// <summary>
        /// A heartbeat is sent only when the caller invokes this method; this class has no timer of
        /// its own.
        /// </summary>
        void IImBasicOutter.SendHeartBeatMessage()
        {
            _basicOuter.SendHeartBeatMessage();
        }
        #endregion
    }
}
