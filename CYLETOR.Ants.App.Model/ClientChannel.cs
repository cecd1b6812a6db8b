/*
 * Keeps one process-wide registry of Proxy channels keyed by string, held in a static
 * ChannelsManagement built once by the static constructor. AddClientChannel wraps a raw
 * communication object in a Proxy, shuts down any proxy already under that key, and registers the
 * new one with the shared detection interval. The other static methods look a proxy up through
 * Get, then abort it, forward an event to it, or change its status. In Proxy, a status change also
 * pauses or resets channel activation and may arm the reconnect timer. Each status method does
 * nothing when the key is not registered.
 */
using System;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// <see cref="ClientChannel"/>类中注册了固定的代理通道对象以及一个容量可选的容器，用来根据设定时间断定连接是否是活动的。
    /// </summary>
    public class ClientChannel
    {
        #region 字段

        /// <summary>
        /// 客户端的通道集合
        /// </summary>
        public static ChannelsManagement Client;

        ///<summary>
        ///检测通道的时间周期
        ///</summary>
        public static int detectingIntervalTime;

        /// 线程锁
        public static object SyncObj;

        #endregion

        #region 构造函数     

        //静态类构造函数，初始化各种通道
        static ClientChannel()
        {            
            // This value is copied into each channel when it is registered, so changing the field
            // later affects only channels added afterwards.
            detectingIntervalTime = 20000;
            SyncObj = new object();

            Client = new ChannelsManagement("_self");
        }

        #endregion

        #region 方法

        ///  <summary>
        ///  添加一个客户端通道。该方法加载了一个{@link Proxy}对象到一个通道容器中。
        ///  加载过来的{@link Proxy}对象将由该方法负责，包括初始化，分发给其他代理等。
        ///  </summary>
        ///  <param name="key">事件通道的标识，支持一个事件发布多个通道</param>
        ///  <param name="proxy">一个真正的代理类，例如Socket连接</param>
        ///  <param name="contextKey">发送数据包的上下文。如果通道需要发送数据包的会话类实例被保存在这个上下文中。这个上下文是公有的，
        ///  能被多个通道共享。
        ///  </param>
        ///  <param name="reconnecthandler">状态转移处理器。定义了实现者可能关心的状态转移情况。
        ///  </param>
        ///  <param name="activeMethod">调度器调用的连接监测方法</param>
        public static Channel AddClientChannel(string key, Object proxy, string contextKey, ClientChannelEvents reconnecthandler, string activateMethodName, GetParamsCallback activeMethodParamsCallback)
        {
            // The Proxy keeps the reconnect events and its timer calls them only while the proxy
            // is Offline.
            Proxy proxyChannel = new Proxy(proxy, contextKey, reconnecthandler);
            //采用重连方式
       
            // 移除代理之前已经被使用的代理
            if (Contains(key))
            {
                // Remove stops and disposes the old proxy's reconnect timer and closes it, so a
                // replaced proxy's timer cannot keep firing.
                Remove(key);
            }
            Client.AddChannel(key, proxyChannel, activateMethodName, detectingIntervalTime, activeMethodParamsCallback);

            return proxyChannel;
        }

        ///  <summary>
        ///  查询通道当前是否已经存在。
        ///  </summary>
        ///  <param name="proxyKey">要查询通道的标识。</param>
        ///  <returns>
        ///  如果存在返回<code>true</code>。
        ///  </returns>
        public static bool Contains(string proxyKey)
        {
            return Client.Contains(proxyKey);
        }

        /// <summary>
        /// 移除一个指定键的连接，并在移除之前关闭该连接
        /// </summary>
        /// <param name="proxyKey">连接使用的键</param>
        public static void Remove(string proxyKey)
        {
            Proxy proxy = Get(proxyKey);
            // A key whose entry is missing or is not a Proxy skips the shutdown steps but is still
            // passed to Client.Remove.
            if (proxy != null)
            {
                proxy.StopProxyReconnectTimer();
                ((Channel)proxy).Close();
            }
            Client.Remove(proxyKey);
        }

        ///  <summary>
        ///  根据指定键去检索一个代理通道。
        ///  </summary>
        ///  <param name="proxyKey">要检索代理通道的键。</param>
        ///  <returns>如果通道存在则返回待请求的通道，否则返回<code>null</code>。
        ///  </returns>
        public static Proxy Get(string proxyKey)
        {
            // Checking Contains first makes a missing key give null, and the as cast also gives
            // null for an entry that is not a Proxy.
            if (!Client.Contains(proxyKey))
                return null;
            else
                return Client[proxyKey] as Proxy;
        }

        /// <summary>
        ///  根据指定键取得频道
        ///  </summary>
        ///  <param name="proxyKey">频道名</param>
        /// <returns>返回频道对象</returns>
        public Proxy this[string proxyKey]
        {
            get
            {
                // Unlike Get, there is no Contains check here, so a missing key gets whatever the
                // ChannelsManagement indexer does; every instance reads the same static registry.
                return Client[proxyKey] as Proxy;
            }
        }

        ///  <summary>
        ///  在一个特定通道调用具有转移位置的事件。 
        ///  </summary>
        ///  <param name="proxyKey">代理通道的键。
        ///  </param>
        ///  <param name="scope">通化通道的移动性范围。
        ///  </param>
        ///  <see cref="Proxy.Invoke(ProxyEventArgs)">更多信息，请参阅参见</see>
        ///  <return>所有非空的通道回调句柄。如果句柄为空，那么使用{@link ProxyEventArgs#CHANNEL_RESULT}
        ///  替代。</return>
        ///  <exception cref="CommunicationFailEventHandler">Should an event delivery experience
        ///  failure.</exception>
        /// <exception cref="CommunicationFailEventHandler">当事件未被正确传递时，该异常会被抛出。
        ///  </exception>
        public static object Invoke(string proxyKey, object scope, ProxyEventArgs args)
        {
            Proxy proxy = Get(proxyKey);
            if (proxy == null)
            {
                // A missing proxy is only logged, so the null return looks the same as a handler
                // that returned null.
                DebugHelper.Write("代理不存在：" + proxyKey);
                return null;
            }
            else
            {
              // Proxy.Invoke sets ThrowException on args before it calls the event handler.
              return proxy.Invoke(args);
            }
        }
        /// <summary>
        /// 关闭并标记连接为被关闭状态
        /// </summary>
        /// <param name="proxyKey">连接使用的唯一键。</param>
        public static void Dirty(string proxyKey)
        {
            DebugHelper.Write("关闭通道 {0}",proxyKey);
            Proxy channel = Get(proxyKey);
            if (channel != null)
            {
                // Abort comes first; ChangeStatus(Offline) without a reconnect flag then pauses
                // channel activation and does not arm the reconnect timer.
                channel.Abort();
                channel.ChangeStatus(ChannelStatus.Offline);
            }
        }
        /// <summary>
        /// 停止检测通道状态
        /// </summary>
        /// <param name="proxyKey">要停止的通道</param>
        /// <param name="reconnect">停止后是否重连</param>
        public static void Dirty(string proxyKey, bool reconnect)
        {
            Proxy channel = Get(proxyKey);
            if (channel != null)
            {
                channel.Abort();
                // With reconnect true, the proxy's one-shot timer fires after 10000 ms and calls
                // the reconnect handler, but only if the proxy is still Offline and reconnect was
                // not cancelled.
                channel.ChangeStatus(ChannelStatus.Offline, reconnect);
                //暂停通道检测
                channel.PauseChannelActivator();
            }
        }
        /// <summary>
        /// 关闭并标记连接为被关闭状态
        /// </summary>
        /// <param name="proxyKey">连接使用的唯一键。</param>
        public static void Close(string proxyKey)
        {
            Proxy channel = Get(proxyKey);
            if (channel != null)
            {
                channel.Abort();
                channel.ChangeStatus(ChannelStatus.Offline);
                channel.PauseChannelActivator();
                // This clears only the local reference; the proxy stays in the registry until
                // Remove is called.
                channel = null;
            }
        }
        /// <summary>
        /// 标记连接为已连接状态
        /// </summary>
        /// <param name="proxyKey">连接使用的唯一键。</param>
        public static void Connected(string proxyKey)
        {
            Proxy channel = Get(proxyKey);
            if (channel != null)
            {
                // Online is the one status for which ChangeStatus resets channel activation; the
                // status-change event fires only when the status actually differs.
                channel.ChangeStatus(ChannelStatus.Online);
            }
        }
        /// <summary>
        /// 设置为连接中状态
        /// </summary>
        /// <param name="proxyKey">连接使用的唯一键。</param>
        public static void Connecting(string proxyKey)
        {
            Proxy channel = Get(proxyKey);
            if (channel != null)
            {
                // Connecting pauses channel activation until the proxy is marked Online.
                channel.ChangeStatus(ChannelStatus.Connecting);
            }
        }
        
        #endregion

    }
}
