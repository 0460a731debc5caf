using System;
using System.Collections.Generic;
using Torradex.Platform.ImInterface.Entity;

namespace Torradex.Platform.ImInterface.Handler
{
    /// <summary>
    /// Opens direct (P2P) channels to other users and reports their state.
    /// </summary>
    public interface IImP2PController
    {
        event Action<ImP2PChannelState> P2PChannelClosed;
        event Action<ImP2PChannelState> P2PChannelOpened;
        /// <summary>Raised with the user ID a channel could not be opened to.</summary>
        event Action<string> P2PConnectFailed;

        ImP2PChannelMode P2PChannelMode { get; set; }
        bool PMTUDiscoveryEnabled { get; set; }

        Dictionary<string, ImP2PChannelState> GetP2PChannelState();
        ImP2PChannelState GetP2PChannelState(string destUserID);
        bool IsP2PChannelExist(string destUserID);
        /// <summary>Null when there is no channel to destUserID.</summary>
        bool? P2PChannelIsBusy(string destUserID);
        void P2PConnectAsyn(string destUserID);
    }
}
