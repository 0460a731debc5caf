/*
 * Presents the ESPlus RapidPassiveEngine through the IImClientEngine interface, and the
 * constructor creates the one engine that the properties and methods draw on. Initialize logs on
 * through the engine with an ImCustomizeHandler adapter. It then subscribes to the engine's
 * connection and relogon events and re-raises them on this class's own events, converting logon
 * responses with MyExtensions.Convert. Group broadcasts go to the customize handler passed to
 * Initialize, split by whether the sender is the server. The outter and P2P properties build a new
 * wrapper on each read over the engine's shared objects.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Text;
using Torradex.Platform.ImInterface;
using Torradex.Platform.ImInterface.Handler;
using ESFramework.Engine.Tcp.Passive;
using ESPlus.Application.Basic;
using Torradex.Platform.ImInterface.Outter;
using Torradex.Platform.ImImpl.Utils;
using Torradex.Platform.ImInterface.Entity;
using Torradex.Platform.ImImpl.Outter;
using Torradex.Platform.ImImpl.Handler;
using ESPlus.Rapid;

#endregion

namespace Torradex.Platform.ImImpl
{
    /// <summary>
    /// The ImCustomizeHandler and ImP2PController adapters this class builds are internal, so
    /// callers see them only as the interfaces exposed here.
    /// </summary>
    public class ImClientEngine : IImClientEngine
    {
        #region ctor

        /// <summary>
        /// Only the engine is created here; no logon happens and no engine events are hooked until
        /// Initialize runs.
        /// </summary>
        public ImClientEngine()
        {
            _rapidEngine = new ESPlus.Rapid.RapidPassiveEngine();
        }

        #endregion

        #region public evetns

        /// <summary>
        ///长连接通道中断事件
        /// </summary>
        private event Action _connectionInterrupted;
        /// <summary>
        /// The subscriber list is updated with the compare-and-swap loop explained inside add, and
        /// the four other events below repeat it on their own fields.
        /// </summary>
        public event System.Action ConnectionInterrupted
        {
            add
            {
                Action current = _connectionInterrupted;
                Action expected;
                do
                {
                    expected = current;
                    // Delegate.Combine returns a new multicast delegate and leaves expected
                    // untouched, so a failed swap can simply retry from the freshly read value.
                    Action updated = (Action)Delegate.Combine(expected, value);
                    // CompareExchange stores the new list only if the field still holds expected
                    // and returns what it really held; a mismatch means another thread changed it,
                    // so loop again.
                    current = System.Threading.Interlocked.CompareExchange<Action>(ref _connectionInterrupted, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                Action current = _connectionInterrupted;
                Action expected;
                do
                {
                    expected = current;
                    // Removing a handler that was never added returns the list unchanged. Removing
                    // the last one yields null, which the raising methods treat as no subscribers.
                    Action updated = (Action)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action>(ref _connectionInterrupted, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }

        /// <summary>
        ///重建通道失败事件
        /// </summary>
        private event Action _connectionRebuildFailure;
        public event System.Action ConnectionRebuildFailure
        {
            add
            {
                Action current = _connectionRebuildFailure;
                Action expected;
                do
                {
                    expected = current;
                    Action updated = (Action)Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action>(ref _connectionRebuildFailure, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                Action current = _connectionRebuildFailure;
                Action expected;
                do
                {
                    expected = current;
                    Action updated = (Action)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action>(ref _connectionRebuildFailure, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }

        /// <summary>
        ///启动重建长连接通道事件
        /// </summary>
        private event Action _connectionRebuildStart;
        public event System.Action ConnectionRebuildStart
        {
            add
            {
                Action current = _connectionRebuildStart;
                Action expected;
                do
                {
                    expected = current;
                    Action updated = (Action)Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action>(ref _connectionRebuildStart, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                Action current = _connectionRebuildStart;
                Action expected;
                do
                {
                    expected = current;
                    Action updated = (Action)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action>(ref _connectionRebuildStart, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }
        /// <summary>
        ///重建长连接通道成功事件
        /// </summary>
        private event Action _connectionRebuildSucceed;
        public event System.Action ConnectionRebuildSucceed
        {
            add
            {
                Action current = _connectionRebuildSucceed;
                Action expected;
                do
                {
                    expected = current;
                    Action updated = (Action)Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action>(ref _connectionRebuildSucceed, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                Action current = _connectionRebuildSucceed;
                Action expected;
                do
                {
                    expected = current;
                    Action updated = (Action)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action>(ref _connectionRebuildSucceed, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }
        /// <summary>
        ///自动重复登录完成事件
        /// </summary>
        private event Action<ImLogonResponse> _relogonCompleted;
        /// <summary>
        /// Unlike the four connection events, this one carries the converted logon result of the
        /// automatic relogon.
        /// </summary>
        public event Action<ImLogonResponse> RelogonCompleted
        {
            add
            {
                Action<ImLogonResponse> current = _relogonCompleted;
                Action<ImLogonResponse> expected;
                do
                {
                    expected = current;
                    Action<ImLogonResponse> updated = (Action<ImLogonResponse>)Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action<ImLogonResponse>>(ref _relogonCompleted, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                Action<ImLogonResponse> current = _relogonCompleted;
                Action<ImLogonResponse> expected;
                do
                {
                    expected = current;
                    Action<ImLogonResponse> updated = (Action<ImLogonResponse>)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action<ImLogonResponse>>(ref _relogonCompleted, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }
        #endregion

        #region IImClientEngine 成员


        /// <summary>
        ///是否显示与服务器之间的会话日志
        /// </summary>
        public bool LogEnabled
        {
            set
            {
                if (!value)
                {
                    _rapidEngine.LogFilePath = null;
                }
            }
        }
        /// <summary>
        ///发送短连接基本的数据消息功能接口
        /// </summary>
        public IImBasicOutter BasicOutter
        {
            // Each read returns a new ImBasicOutter combining the engine's basic, friends and
            // group outters, and all such instances share those engine objects.
            get { return new ImBasicOutter(_rapidEngine.BasicOutter,_rapidEngine.FriendsOutter,_rapidEngine.GroupOutter); }
        }
        /// <summary>
        ///发送定制数据消息是接口
        /// </summary>
        public IImCustomizeOutter CustomOuter
        {
            // This is also built fresh per read and combines the customize and group outters.
            get { return new ImCustomizeOutter(_rapidEngine.CustomizeOutter,_rapidEngine.GroupOutter); }
        }
        /// <summary>
        ///发送个人好友消息的接口
        /// </summary>
        public IImFriendOuter FriendOuter
        {
            // These are fresh wrappers per read, like BasicOutter. The friends and group outters
            // passed here are the same engine objects that BasicOutter also receives.
            get { return new ImFriendOuter(_rapidEngine.FriendsOutter); }
        }
        /// <summary>
        ///发送群组消息的接口
        /// </summary>
        public IImGroupOuter GroupOuter
        {
            get { return new ImGroupOuter(_rapidEngine.GroupOutter); }
        }
        /// <summary>
        ///发送文件的接口
        /// </summary>
        public IImFileOutter FileOuter
        {
            get { return new ImFileOuter(_rapidEngine.FileOutter); }
        }

        /// <summary>
        ///获得当前客户端的ID
        /// </summary>
        public string CurrentUserID
        {
            get { return _rapidEngine.CurrentUserID; }
        }
       /// <summary>
        ///长连接的心跳信号间隔。
       /// </summary>
        public int HeartBeatSpanInSecs
        {
            // The value is read and written directly on the engine, so a value set before
            // Initialize is already held by the engine when Initialize runs.
            get
            {
                return _rapidEngine.HeartBeatSpanInSecs;
            }
            set
            {
                _rapidEngine.HeartBeatSpanInSecs = value;
            }
        }
        /// <summary>
        ///返回P2P通讯控制器
        /// </summary>
        public IImP2PController P2PController
        {
            // Each read returns a new ImP2PController, and each one subscribes to the engine's P2P
            // controller in its constructor. Event handlers must therefore be attached to an
            // instance that is kept, not to a fresh read of this property.
            get { return new ImP2PController(_rapidEngine.P2PController); }
        }

        /// <summary>
        ///是否启用可靠UDP(如果打开，将导致P2P通讯缓慢，但是速度会很稳定)
        /// </summary>
        public bool ReliableUdpEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        /// <summary>
        ///返回Socket5代理信息
        /// </summary>
        public ImSocket5Proxy Sock5ProxyInfo
        {
            get 
            {
                // Null from the engine is returned as null without calling the converter.
                if (_rapidEngine.Sock5ProxyInfo != null)
                {
                    return MyExtensions.Convert<Sock5ProxyInfo, ImSocket5Proxy>(_rapidEngine.Sock5ProxyInfo);
                }
                return null;
            }
            set 
            {
                _rapidEngine.Sock5ProxyInfo=MyExtensions.Convert<ImSocket5Proxy, Sock5ProxyInfo>(value);
            }
        }
        /// <summary>
        ///返回与服务器安全会话的系统级令牌（登录成功之后产生）
        /// </summary>
        public string SystemToken
        {
            get
            {
                return _rapidEngine.SystemToken;
            }
            set
            {
                _rapidEngine.SystemToken = value;
            }
        }
       
        /// <summary>
        ///是否启用自动重新连接（默认启用）
        /// </summary>
        public bool AutoReconnect
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        ///返回是否处于连接状态
        /// </summary>
        public bool Connected
        {
            get { return _rapidEngine.Connected; }
        }
        /// <summary>
        ///设置重连接重试次数的最大值
        /// </summary>
        public int MaxRetryCount4AutoReconnect
        {
            get
            {
                return int.MaxValue;
            }
            set
            {
            }
        }

        /// <summary>
        ///设置发送数据队列的大小
        /// </summary>
        public int SizeOfSendingQueue
        {
            get 
            {
                return 1024000;
            }
            set
            {
            }
        }
        /// <summary>
        ///等待客户端响应的超时时间（以秒计）
        /// </summary>
        public int WaitResponseTimeoutInSecs
        {
            get
            {
                // The value is forwarded to the engine without any range check here.
                return _rapidEngine.WaitResponseTimeoutInSecs;
            }
            set
            {
                _rapidEngine.WaitResponseTimeoutInSecs = value;
            }
        }

        /// <summary>
        ///ESPlus通讯框架引擎初始化.
        /// </summary>
        /// <param name="userID">登录用户名。可以是注册用户ID，也可以是Termial Key</param>
        /// <param name="logonPassword">登录用户密码</param>
        /// <param name="serverIP">服务IP</param>
        /// <param name="serverPort">服务端口</param>
        /// <param name="customizeHandler">当双方建立长连接会话后，服务器上线的整个过程中都可能发送自定义业务数据给客户端。该对象就是提供处理常晚数据的功能</param>
        /// <returns></returns>
        public ImLogonResponse Initialize(string userID, string logonPassword, string serverIP, int serverPort, IImCustomizeHandler customizeHandler)
        {
            // The handler is stored before logon because the broadcast handler below reads it;
            // until Initialize runs, this field is null.
            _imCustomizeHandler = customizeHandler;
            // The adapter routes incoming custom information and queries to the same handler, so
            // one object serves both custom messages and broadcasts.
            ESPlus.Application.CustomizeInfo.ICustomizeHandler handler = new ImCustomizeHandler(customizeHandler);

            // The engine's logon result is kept and converted only after all subscriptions are in
            // place.
            LogonResponse logonResponse =_rapidEngine.Initialize(userID, logonPassword, serverIP, serverPort, handler);
            // Lifecycle handlers are attached after logon returns, so any such event raised while
            // the engine's Initialize is still running is not forwarded. Each call to this method
            // attaches them again, so calling it twice forwards every event twice.
            _rapidEngine.ConnectionInterrupted += new ESBasic.CbGeneric(_rapidEngine_ConnectionInterrupted);
            _rapidEngine.ConnectionRebuildStart += new ESBasic.CbGeneric(_rapidEngine_ConnectionRebuildStart);
            _rapidEngine.ConnectionRebuildSucceed += new ESBasic.CbGeneric(_rapidEngine_ConnectionRebuildSucceed);
            _rapidEngine.ConnectionRebuildFailure += new ESBasic.CbGeneric(_rapidEngine_ConnectionRebuildFailure);
            _rapidEngine.RelogonCompleted += new ESBasic.CbGeneric<LogonResponse>(_rapidEngine_RelogonCompleted);

           
            //广播处理一律转交到自定义的回调处理对象中
            _rapidEngine.GroupOutter.BroadcastReceived += new ESBasic.CbGeneric<string, string, int, byte[]>(_groupOutter_BroadcastReceived);

            // This converts the result of this logon; later automatic relogons report through
            // RelogonCompleted instead.
            return MyExtensions.Convert<LogonResponse, ImLogonResponse>(logonResponse);
        }

        /// <summary>
        /// This mirrors the sender rule of ImCustomizeHandler. A null or empty broadcasterID marks
        /// a server broadcast, which goes to HandleBroadcastFromServer without a sender. Any other
        /// ID goes to HandleBroadcast together with the group ID.
        /// </summary>
        void _groupOutter_BroadcastReceived(string broadcasterID, string groupID, int broadcastType, byte[] info)
        {
            if ((string.IsNullOrEmpty(broadcasterID)))
            {
                _imCustomizeHandler.HandleBroadcastFromServer(groupID, broadcastType, info);
            }
            else
            {
                _imCustomizeHandler.HandleBroadcast(broadcasterID, groupID, broadcastType, info);
            }
        }

        /// <summary>
        ///当监测到与服务器的会话已经中断，开发者可以主动调用该接口启动重连接过程
        /// </summary>
        /// <param name="retryCount">重试最大次数</param>
        /// <param name="retrySpanInMSecs">两次重试的间隔时间（毫秒）</param>
        public void Reconnect(int retryCount, int retrySpanInMSecs)
        {
            //不需要实现。静默重连无需开发者调用
        }
        /// <summary>
        ///关闭客户端，断开与服务的连接
        /// </summary>
        public void Close()
        {
             // Closes the engine created in the constructor; the subscriptions made by Initialize
             // stay attached to it.
             _rapidEngine.Close();
        }

        #endregion


        /// <summary>
        /// Each of these five handlers re-raises an engine event on this class's matching event,
        /// and the null check skips the call when no one has subscribed.
        /// </summary>
        void _rapidEngine_ConnectionRebuildSucceed()
        {
            
            if (this._connectionRebuildSucceed != null)
            {
                this._connectionRebuildSucceed();
            }
        }

        void _rapidEngine_ConnectionRebuildStart()
        {
            if (_connectionRebuildStart != null)
            {
                _connectionRebuildStart();
            }
        }

        void _rapidEngine_ConnectionRebuildFailure()
        {
            if (_connectionRebuildFailure != null)
            {
                _connectionRebuildFailure();
            }
        }

        void _rapidEngine_ConnectionInterrupted()
        {
            if (_connectionInterrupted != null)
            {
                _connectionInterrupted();
            }
        }

        /// <summary>
        /// The engine's LogonResponse is converted once per raise, so every RelogonCompleted
        /// subscriber gets that same converted object.
        /// </summary>
        void _rapidEngine_RelogonCompleted(LogonResponse logonResponse)
        {
            if (_relogonCompleted != null)
            {
                _relogonCompleted(MyExtensions.Convert<LogonResponse,ImLogonResponse>(logonResponse));
            }
        }

        #region privates

        /// <summary>
        /// This is the one engine behind the class, created in the constructor and never replaced;
        /// the wrappers returned by the properties all share it.
        /// </summary>
        private RapidPassiveEngine _rapidEngine = null;
        /// <summary>
        /// This is the handler given to Initialize; it receives both custom messages, through the
        /// adapter, and group broadcasts.
        /// </summary>
        private IImCustomizeHandler _imCustomizeHandler = null;

        #endregion 

    }
}
