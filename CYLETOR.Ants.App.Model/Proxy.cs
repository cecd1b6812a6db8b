using System;
using System.ServiceModel;
using System.Threading;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Model
{
    // <summary>
    // <see cref="Proxy"/>类代表一个系统中的可伸缩点。虽然具有类似名称，但它与LoS
    // <see cref="Channel">通道</see>相比（通常意味着一个自定义的外围接口扩展），
    // 这只是通讯框架中代表容器端到客户端的一个窗口。
    // 这些窗口对于通道来说是公开的，通道通过多次调用具有调用位置转移性质的
    // <see cref="Invoke"/>方法来与此窗口进行数据交换。通道的接口处理位置独立
    // 的触发。每一个独立的触发器均被注册并集合到此类所代理的调用通道中。
    // 当触发事件被实际发起时， {@link Channel#invoke(ChannelInvokeEventArgs)}方法是
    // 最终被执行的方法。它将调度一切所有的注册的事件检索器，并返回所有的被
    // 检索器返回的值。
    // </summary>
    public class Proxy : Channel
    {
        #region 委托类型

        ///<summary>
        ///服务端中为通道状态转移提供支持的委托类型
        ///</summary>
        ///<param name="sender">触发该处理方法的对象</param>
        ///<param name="args">事件参数</param>
        public delegate void ProxyStatusChangeHandler(object sender, ProxyEventArgs args);

        #endregion

        #region 字段

        //频道状态转移回调集合
        private ProxyStatusChangeHandler proxyStatusChangeHandler;

        //重连回调
        private ClientChannelEvents clientChannelEvents;

        #endregion

        #region 属性

        /// <summary>
        /// 状态查询器。用来获得通道相关联的连接（
        /// {@link #getChannelConnection()})的状态。
        /// </summary>       
        public ChannelStatus Status { get; private set; }

        /// <summary>
        /// 相关的事件状态转移机制。功能同
        ///  {@link ClientChannelEvents}。
        /// </summary>  
        public event ProxyStatusChangeHandler eventProxyStatusChangeHandler
        {
            add { proxyStatusChangeHandler += value; }
            remove { proxyStatusChangeHandler -= value; }
        }

        #endregion

        #region 构造函数

        ///  <summary>
        ///  该构造方法允许建立事件触发代理。
        ///  </summary>
        /// <param name="proxy"></param>
        /// <param name="contextKey">上下文建，范围是setContextKey和ClearContext</param>
        internal Proxy(object proxy, string contextKey, ClientChannelEvents reconnecthandler): this(proxy, contextKey)
        {
            this.clientChannelEvents = reconnecthandler;
        }
        /// <summary>
        /// 每个服务必备的定时器
        /// </summary>
        private Timer proxyTimer = null;
        private const long reconnectIntervalTime = 10000;
        public bool reconnectCanceled = false;

        ///  <summary>
        ///  该构造方法允许建立事件触发代理。CommunicationFailEventHandler , 
        ///  其出现表明该组件中存在一个固有的逻辑问题。
        ///  </summary>
        ///  <param name="targetObject">事件将要被传递到的目标对象，事件会以{@link Proxy#invoke(ProxyEventArgs)}
        ///  传递下去。目标对象的消息接受处理方法需要实现{@link EventRetriever}接口。
        ///  </param>
        ///  <param name="target">连接事件。当出现网络问题时连接会向{@link Proxy#triggerSpeechlessEvent(ProxyEventArgs)}
        ///  方法发送多个事件，该事件被指定发送到的目标对象。如果代理类在同一线程中工作，那么它会和连接共享一个相同的线程。
        ///  </param>
        internal Proxy(object proxy, string contextKey)
            : base(proxy, (ICommunicationObject)proxy, contextKey) //
        {
            this.ContextKey = contextKey;
            Status = ChannelStatus.Offline;
        }

        #endregion

        #region 方法
        /// <summary>
        /// 设置回调对象，因为回调对象是与一个Client相关，所以在Client生成后才能设置。
        /// </summary>
        /// <param name="proxy"></param>
        public void SetClient(object proxy)
        {
            this.CallbackInstance = proxy;
        }
        ///  <summary>
        ///  传递一个消息。该方法用来触发一个代理通道中发送一个事件到信息的服务端窗口（即实现{@link EventRetriever}接口的对象）。
        ///  </summary>
        ///  <param name="args">{@link ProxyEventArgs}的实例。
        ///  </param>
        ///  <param name="scope">为当前调用提供上下文支持的对象。
        ///  </param>
        ///  <return>
        ///  返回所有{@link EventRetriever}实现类返回的值的集合。
        ///  集合中的每个值的位置同该对象被加载进集合中的顺序一致。如果{@link EventRetriever}
        ///  的实现方法返回为<code>null</code>，那么返回集合中的值对应更改为一个{@link java.lang.reflect.UndefinedAttribute undefined}对象。
        ///  目前已经存在一个枚举类{@link ChannelInvokeEventArgs#CHANNEL_RESULT}用来处理此类没有明确返回对象的场景。
        ///  </return> 
        ///  <exception cref="CommunicationFailEventHandler">Should one of
        ///  objects referenced by {@link #orderedEventRetrievers
        ///  orderedEventRetrievers}
        ///  will not behave according to their contracts.</exception>
        /// <exception cref="CommunicationFailEventHandler">当 {@link #orderedEventRetrievers 
        ///  orderedEventRetrievers}字段注册的对象没有按照合同要求进行相应处理时会抛出该异常。
        ///  </exception>
        public object Invoke(ProxyEventArgs args)
        {
            args.ThrowException = true;
            return this.EventHandler.Invoke(this, args);
        }
        ///  <summary>
        ///  异步传递一个消息。 该方法用来触发一个代理通道中发送一个事件到信息的服务端窗口
        ///  （即实现{@link EventRetriever}接口的对象）。
        ///  </summary>
        ///  <param name="args">{@link ProxyEventArgs}的实例。
        ///  </param>
        ///  <param name="scope">为当前调用提供上下文支持的对象。
        ///  </param>
        ///  <param name="callback">用户处理异常的一般实现。
        ///  </param>
        ///  <return>
        ///  返回所有{@link EventRetriever}实现类返回的值的集合。
        ///  集合中的每个值的位置同该对象被加载进集合中的顺序一致。如果{@link EventRetriever}
        ///  的实现方法返回为<code>null</code>，那么返回集合中的值对应更改为一个{@link java.lang.reflect.UndefinedAttribute undefined}对象。
        ///  目前已经存在一个枚举类{@link ChannelInvokeEventArgs#CHANNEL_RESULT}用来处理此类没有明确返回对象的场景。
        ///  </return>  
        /// <exception cref="CommunicationFailEventHandler">当 {@link #orderedEventRetrievers 
        ///  orderedEventRetrievers}字段注册的对象没有按照合同要求进行相应处理时会抛出该异常。
        ///  </exception>
        public object BeginInvoke(ProxyEventArgs args, AsyncCallback callback)
        {
            args.ThrowException = true;
            return this.EventHandler.BeginInvoke(this, args, callback, null);
        }
        /// <summary>
        /// 中断当前Socket
        /// </summary>
        public void Abort()
        {
            ((ICommunicationObject)CallbackInstance).Abort();   
        }

        /// <summary>
        /// 关闭当前Socket
        /// </summary>
        public void Close()
        {
            ((ICommunicationObject)CallbackInstance).Close();  
        }
        /// <summary>
        /// 判断Proxy当前的状态是否被连接
        ///  </summary>
        public bool IsConnected
        {
            get
            {
                return Status == ChannelStatus.Online;
            }
        }
       
        /// <summary>
        /// <see cref="Proxy"/>的状态切换操作，传入需要修改的新状态，状态将被修改为新状态，
        /// 并会触发相应该的状态切换事件
        /// 
        /// </summary>
        /// <param name="newStatus">新状态</param>
        public void ChangeStatus(ChannelStatus newStatus)
        {
            ChangeStatus(newStatus, false);
        }

        /// <summary>
        /// 重载<see cref="Proxy"/>的状态切换操作，传入需要修改的新状态，状态将被修改为新状态，
        /// 并会触发相应该的状态切换事件
        /// 
        /// </summary>
        /// <param name="newStatus">新状态</param>
        /// <param name="reconnect">当连接不通过时，自动打开Timer进行连接尝试</param>
        public void ChangeStatus(ChannelStatus newStatus, bool reconnect)
        {
            //先保存现在的状态给事件传输过去
            ChannelStatus status = this.Status;
            //赋值新状态
            this.Status = newStatus;

            #region 状态切换事件，如果不同才会触发事件。

            try
            {
                if (newStatus != status)
                {
                    if (proxyStatusChangeHandler != null)
                    {
                        //触发状态切换事件
                        proxyStatusChangeHandler(this, new ProxyEventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex, "发布连接状态事件发生错误,{0}从状态{1}变化到{2}", ContextKey, status, newStatus);
            }
            #endregion

            //初始化重连事件
            if (proxyTimer == null)
            {
                TimerCallback tc = new TimerCallback(OnEventProxyTimer);
                proxyTimer = new Timer(tc, null, Timeout.Infinite, Timeout.Infinite);
            }
            if (newStatus == ChannelStatus.Offline)
            {
                PauseChannelActivator();
                //启动断线重连
                if (reconnect) this.proxyTimer.Change(reconnectIntervalTime, Timeout.Infinite);
            }
            else if (newStatus == ChannelStatus.Online)
            {
                ResetChannelActivator();
            }
            else if (newStatus == ChannelStatus.Connecting)
            {
                PauseChannelActivator();
            }
        }
        /// <summary>
        /// 停止自动重连
        /// </summary>
        public void CancelReconnect()
        {
            if (proxyTimer != null) proxyTimer.Change(Timeout.Infinite, Timeout.Infinite);
            reconnectCanceled = true;
        }
        /// <summary>
        /// 启动自动重连
        /// </summary>
        public void AutoReconnect()
        {
            reconnectCanceled = false;
            //检测当前时候连接已经失效
            if (Status == ChannelStatus.Offline)
            {
                //启动重连
                this.ResetProxyTimerToReconnectTimer();
            }
        }

        private void OnEventProxyTimer(object state)
        {
            if (Status == ChannelStatus.Offline)
            {
                if (reconnectCanceled) return;
                try
                {
                    DebugHelper.Write("调用重连操作");
                    clientChannelEvents.eventReconnectingHandler(state, null);
                }
                catch (Exception e)
                {
                    DebugHelper.Write("异步调用重连失败:{0}", e.Message);
                }
            }
        }
        /// <summary>
        /// 暂停定时器
        /// </summary>
        public void PauseProxyReconnectTimer()
        {
            if (proxyTimer != null) proxyTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }
        /// <summary>
        /// 完全停止定时器
        /// </summary>
        public void StopProxyReconnectTimer()
        {
            if (proxyTimer == null) return;
            proxyTimer.Change(Timeout.Infinite, Timeout.Infinite);
            proxyTimer.Dispose();
            proxyTimer = null;
        }
        /// <summary>
        /// 重启检测定时器
        /// </summary>
        public void ResetProxyTimerToReconnectTimer()
        {
            if (proxyTimer == null)
            {
                TimerCallback tc = OnEventProxyTimer;
                proxyTimer = new Timer(tc, null, Timeout.Infinite, Timeout.Infinite);
            }
            proxyTimer.Change(reconnectIntervalTime, Timeout.Infinite);
        }
        #endregion
    }
}
