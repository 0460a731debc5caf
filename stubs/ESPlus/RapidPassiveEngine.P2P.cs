// Stand-in for the ESPlus client engine's P2P controller: a channel joins two engines of the same hub directly.
// Written from ImImpl's calls only.
using System.Collections.Generic;
using System.Threading;
using ESBasic;
using ESPlus.Application.P2PSession.Passive;
using Torradex.Platform.ImInterface.Entity;

namespace ESPlus.Rapid
{
    public partial class RapidPassiveEngine
    {
        readonly Dictionary<string, P2PChannelState> channels = new Dictionary<string, P2PChannelState>();

        public event CbGeneric<P2PChannelState> P2PChannelClosed;
        public event CbGeneric<P2PChannelState> P2PChannelOpened;
        public event CbGeneric<string> P2PConnectFailed;
        /// <summary>Kept for the caller; engines in one process need no protocol.</summary>
        public ImP2PChannelMode P2PChannelMode { get; set; } = ImP2PChannelMode.TcpFirst;

        public Dictionary<string, P2PChannelState> GetP2PChannelState()
        {
            lock (channels)
            {
                return new Dictionary<string, P2PChannelState>(channels);
            }
        }

        public P2PChannelState GetP2PChannelState(string destUserID)
        {
            lock (channels)
            {
                P2PChannelState state;
                channels.TryGetValue(destUserID ?? "", out state);
                return state;
            }
        }

        public bool IsP2PChannelExist(string destUserID)
        {
            return GetP2PChannelState(destUserID) != null;
        }

        public bool? P2PChannelIsBusy(string destUserID)
        {
            return GetP2PChannelState(destUserID)?.Busy;
        }

        /// <summary>Opens a channel on a worker thread: P2PChannelOpened on both sides, or P2PConnectFailed here.</summary>
        public void P2PConnectAsyn(string destUserID)
        {
            ServerHub server = Hub;
            // The channel exists as soon as the peer is found online on the same hub; no network
            // connection is attempted.
            ThreadPool.QueueUserWorkItem(delegate
            {
                RapidPassiveEngine peer = destUserID == CurrentUserID ? null : server.Online(destUserID);
                if (peer == null)
                {
                    P2PConnectFailed?.Invoke(destUserID);
                    return;
                }
                P2PChannelState mine = Open(peer), theirs = peer.Open(this);
                P2PChannelOpened?.Invoke(mine);
                peer.P2PChannelOpened?.Invoke(theirs);
            });
        }

        P2PChannelState Open(RapidPassiveEngine peer)
        {
            P2PChannelState state = new P2PChannelState { DestUserID = peer.CurrentUserID, Peer = peer };
            lock (channels)
            {
                channels[peer.CurrentUserID] = state;
            }
            return state;
        }

        /// <summary>Closes every channel of this engine, on both sides.</summary>
        internal void CloseChannels()
        {
            foreach (P2PChannelState state in GetP2PChannelState().Values)
            {
                ChannelClosed(state.DestUserID);
                state.Peer.ChannelClosed(CurrentUserID);
            }
        }

        void ChannelClosed(string destUserID)
        {
            P2PChannelState state;
            lock (channels)
            {
                if (!channels.TryGetValue(destUserID, out state))
                {
                    return;
                }
                channels.Remove(destUserID);
            }
            P2PChannelClosed?.Invoke(state);
        }
    }
}
