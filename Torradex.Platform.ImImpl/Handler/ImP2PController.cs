/*
 * Wraps an ESPlus IP2PController so callers work with IM-level types. Queries and commands are
 * passed straight through, and channel states are turned into ImP2PChannelState with
 * MyExtensions.Convert on the way out. The constructor subscribes to the wrapped controller's
 * closed, opened and connect-failed events, and the private handlers at the end re-raise them
 * through this class's own events, converting the state. A connection attempt starts with
 * P2PConnectAsyn, and its outcome arrives later only through P2PChannelOpened or P2PConnectFailed
 * on the wrapper that subscribed.
 */
#region usingdirectives

using System;
using System.Collections.Generic;
using System.Text;
using ESPlus.Application.P2PSession.Passive;
using Torradex.Platform.ImImpl.Utils;
using Torradex.Platform.ImInterface.Handler;
using Torradex.Platform.ImInterface.Entity;

#endregion

namespace Torradex.Platform.ImImpl.Handler
{
    /// <summary>
    ///人员点对点通讯控制器
    /// </summary>
    internal class ImP2PController : IImP2PController
    {
        #region public evetns

        /// <summary>
        ///P2PChannel被关闭的回调事件
        /// </summary>
        private event Action<ImP2PChannelState> _p2pChannelClosed;
        /// <summary>
        /// These custom accessors keep the subscriber list without a lock. Each add or remove
        /// builds a new delegate from the value last read and publishes it with
        /// Interlocked.CompareExchange. If another thread swapped the list in between, it retries,
        /// so concurrent subscriptions are never lost.
        /// </summary>
        public event System.Action<ImP2PChannelState> P2PChannelClosed
        {
            add
            {
                Action<ImP2PChannelState> current = _p2pChannelClosed;
                Action<ImP2PChannelState> expected;
                do
                {
                    expected = current;
                    // Delegate.Combine with a null list returns just value, so the first
                    // subscriber needs no special case.
                    Action<ImP2PChannelState> updated = (Action<ImP2PChannelState>)Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action<ImP2PChannelState>>(ref _p2pChannelClosed, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                Action<ImP2PChannelState> current = _p2pChannelClosed;
                Action<ImP2PChannelState> expected;
                do
                {
                    expected = current;
                    // Delegate.Remove drops the last matching entry and yields null when the list
                    // becomes empty, which is what the null checks in the raising handlers test
                    // for.
                    Action<ImP2PChannelState> updated = (Action<ImP2PChannelState>)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action<ImP2PChannelState>>(ref _p2pChannelClosed, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }

        /// <summary>
        ///P2PChannel被打开的回调事件
        /// </summary>
        private event Action<ImP2PChannelState> _p2pChannelOpened;
        /// <summary>
        /// This is the same lock-free add/remove scheme as P2PChannelClosed, applied to the
        /// opened-channel list.
        /// </summary>
        public event System.Action<ImP2PChannelState> P2PChannelOpened
        {
            add
            {
                Action<ImP2PChannelState> current = _p2pChannelOpened;
                Action<ImP2PChannelState> expected;
                do
                {
                    expected = current;
                    Action<ImP2PChannelState> updated = (Action<ImP2PChannelState>)Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action<ImP2PChannelState>>(ref _p2pChannelOpened, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                Action<ImP2PChannelState> current = _p2pChannelOpened;
                Action<ImP2PChannelState> expected;
                do
                {
                    expected = current;
                    Action<ImP2PChannelState> updated = (Action<ImP2PChannelState>)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action<ImP2PChannelState>>(ref _p2pChannelOpened, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }

        /// <summary>
        ///P2PChannel打开失败时的回调事件
        /// </summary>
        private event Action<string> _p2pConnectFailed;
        /// <summary>
        /// This uses the same scheme again; this event carries only the destination user ID, not a
        /// channel state.
        /// </summary>
        public event System.Action<string> P2PConnectFailed
        {
            add
            {
                Action<string> current = _p2pConnectFailed;
                Action<string> expected;
                do
                {
                    expected = current;
                    Action<string> updated = (Action<string>)Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action<string>>(ref _p2pConnectFailed, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                Action<string> current = _p2pConnectFailed;
                Action<string> expected;
                do
                {
                    expected = current;
                    Action<string> updated = (Action<string>)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action<string>>(ref _p2pConnectFailed, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }
        #endregion

        #region ctor

        /// <summary>
        /// The wrapper subscribes to the controller immediately, so events can fire on it as soon
        /// as construction ends. Nothing here unsubscribes, so the wrapped controller keeps a
        /// reference to this instance.
        /// </summary>
        internal ImP2PController(IP2PController controller)
        {
            _controller = controller;
            _controller.P2PChannelClosed += new ESBasic.CbGeneric<P2PChannelState>(_controller_P2PChannelClosed);
            _controller.P2PChannelOpened += new ESBasic.CbGeneric<P2PChannelState>(_controller_P2PChannelOpened);
            controller.P2PConnectFailed += new ESBasic.CbGeneric<string>(_controller_P2PConnectFailed);
        }

        #endregion

        #region IImP2PController 成员

        /// <summary>
        ///P2P通道连接方式（TCP,UDP,尝试顺序）
        /// </summary>
        public ImP2PChannelMode P2PChannelMode
        {
            get
            {
               return _controller.P2PChannelMode;
            }
            set
            {
                _controller.P2PChannelMode = value;
            }
        }
        /// <summary>
        ///是否开启最大传输单元探索
        /// </summary>
        public bool PMTUDiscoveryEnabled
        {
            get
            {
                return false;
            }
            set
            {
               
            }
        }
        /// <summary>
        ///返回所有P2P通道的状态
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, ImP2PChannelState> GetP2PChannelState()
        {
            // This builds a fresh dictionary keyed by the same user IDs, so changing the result
            // never alters the wrapped controller's own map. An empty source gives an empty
            // result, and Add cannot meet a duplicate because the keys come from another
            // dictionary.
            Dictionary<string, ImP2PChannelState> result = new Dictionary<string, ImP2PChannelState>();

            Dictionary<string, P2PChannelState> states = _controller.GetP2PChannelState();
            foreach (string key in states.Keys)
            {
                result.Add(key,MyExtensions.Convert<P2PChannelState, ImP2PChannelState>(states[key]));
            }
            return result;
        }
        /// <summary>
        ///获得与某个人通讯的P2PChannel的状态
        /// </summary>
        /// <param name="destUserID"></param>
        /// <returns></returns>
        public ImP2PChannelState GetP2PChannelState(string destUserID)
        {
            // Converts the state the wrapped controller reports for destUserID into the IM-level
            // type.
            return MyExtensions.Convert<P2PChannelState, ImP2PChannelState>(_controller.GetP2PChannelState(destUserID));
        }
        /// <summary>
        ///检查是否已经存在与某人的P2PChannel
        /// </summary>
        public bool IsP2PChannelExist(string destUserID)
        {
            return _controller.IsP2PChannelExist(destUserID);
        }
        /// <summary>
        ///P2P通道处于忙状态。此时一般请求不应该再发往目标用户（死锁很久的话，考虑关闭后重开）
        /// </summary>
        public bool? P2PChannelIsBusy(string destUserID)
        {
            // The nullable result passes through as is, so callers must handle null as a third
            // answer besides busy and not busy.
            return _controller.P2PChannelIsBusy(destUserID);
        }

        /// <summary>
        ///异步建立点对点会话（建立成功和失败的回调由后续的两个事件提供）
        /// </summary>
        /// <param name="destUserID"></param>
        public void P2PConnectAsyn(string destUserID)
        {
            // Returns at once; the outcome is reported later through P2PChannelOpened on success
            // or P2PConnectFailed, with the destination user ID, on failure.
            _controller.P2PConnectAsyn(destUserID);
        }

        #endregion

        /// <summary>
        /// This is the wrapped ESPlus controller, set once in the constructor; every member of this
        /// class delegates to it.
        /// </summary>
        private IP2PController _controller;
        /// <summary>
        /// Raised by the wrapped controller when a connection attempt fails. It is forwarded
        /// unchanged because the payload is just the user ID string.
        /// </summary>
        void _controller_P2PConnectFailed(string destUserID)
        {
            if (_p2pConnectFailed != null)
            {
                _p2pConnectFailed(destUserID);
            }

        }

        void _controller_P2PChannelOpened(P2PChannelState state)
        {
            if (_p2pChannelOpened != null)
            {
                // The state is converted once per raise, so every subscriber receives the same
                // ImP2PChannelState object.
                _p2pChannelOpened(MyExtensions.Convert<P2PChannelState, ImP2PChannelState>(state));
            }
        }

        void _controller_P2PChannelClosed(P2PChannelState state)
        {
            if (_p2pChannelClosed != null)
            {
                // The null check skips the conversion entirely when nobody is subscribed.
                _p2pChannelClosed(MyExtensions.Convert<P2PChannelState, ImP2PChannelState>(state));
            }
        }
    }
}
