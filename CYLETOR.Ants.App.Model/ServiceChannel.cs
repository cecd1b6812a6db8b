/*
 * Keeps a static, process-wide registry of client callback channels, one ChannelsManagement per
 * client, keyed by the client key after Contains(ref) has lowercased it. Add creates a client's
 * entry on first use and subscribes to its AllChannelRemoved event, so that event drops the entry.
 * Remove and Close go through a client's channel keys one by one before dropping the client. Get,
 * Contains and Exists find entries by client, channel, session or callback context key. Callback
 * and CallbackSync stamp event arguments and invoke one named channel of one client. Every method
 * that takes a client key normalizes it before indexing the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYLETOR.Ants.App.Helper;
using System.ServiceModel;
namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// 服务端通道管理
    /// </summary>
    public class ServiceChannel
    {
        /// <summary>
        /// 同步对象
        /// </summary>
        public static object SyncObj = new object();
        /// <summary>
        /// 客户端通道集合
        /// </summary>
        static Dictionary<string, ChannelsManagement> clientChannels = new Dictionary<string, ChannelsManagement>();
        /// <summary>
        /// 移除指定客户端上的通道
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        public static void Remove(string clientKey)
        {
            // Contains(ref) lowercases clientKey in place, so the indexing below uses the same
            // key form that Add stored.
            if (Contains(ref clientKey))
            {
                // The channel keys are fetched as a list, and each is removed through
                // ChannelsManagement before the client entry itself is dropped; an
                // unregistered client leaves the registry unchanged.
                List<string> channelKeys = clientChannels[clientKey].GetChannleKeys();
                foreach (string channelKey in channelKeys)
                {
                    clientChannels[clientKey].Remove(channelKey);
                }
                clientChannels.Remove(clientKey);
            }
        }
        /// <summary>
        /// 移除指定客户端上指定的通道
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        /// <param name="channelKey">通道标识</param>
        /// <returns>成功返回1，失败返回0</returns>
        public static int Remove(string clientKey, string channelKey)
        {
            // The result reflects only whether the client is registered: 1 once the client
            // exists, whatever the channel key, and 0 when the client is unknown.
            if (Contains(ref clientKey))
            {
                clientChannels[clientKey].Remove(channelKey);
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// 与指定客户端的指定通道断开连接
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        /// <param name="channelKey">通道标识</param>
        /// <returns>成功返回1，失败返回0</returns>
        public static int Close(string clientKey, string channelKey)
        {
            // The same 1/0 rule as the two-key Remove applies here, and the client entry stays
            // registered after one of its channels is closed.
            if (Contains(ref clientKey))
            {
                clientChannels[clientKey].Close(channelKey);
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// 与客户端断开连接
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        /// <returns>关闭通道的数量</returns>
        public static int Close(string clientKey)
        {
            int count = 0;
            // The count is taken before closing. A client with three channel keys returns 3
            // and is then removed from the registry, and an unknown client returns 0.
            if (Contains(ref clientKey))
            {
                List<string> channelKeys = clientChannels[clientKey].GetChannleKeys();
                count = channelKeys.Count;
                foreach (string channelKey in channelKeys)
                {
                    clientChannels[clientKey].Close(channelKey);
                }
                clientChannels.Remove(clientKey);
            }
            return count;
        }
        /// <summary>
        /// 处理通道类的通道的清空事件
        /// </summary>
        /// <param name="sender">主题对象</param>
        /// <param name="args">事件参数</param>
        static void channelEvent_AllChannelRemoved(object sender, ChannelRemovedEventArgs args)
        {
            // Reached through the subscription made in Add; the event's ClientKey is passed to
            // Remove, which lowercases it again and drops the whole client entry along with any
            // channels still listed.
            Remove(args.ClientKey);
        }
        /// <summary>
        /// 向通道中增加一个回调通道
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        /// <param name="channelKey">通道标识</param>
        /// <param name="context">服务端回调通道</param>
        /// <param name="contextKey">回调通道标识</param>
        /// <param name="callbackInstance">回调通道承载实例</param>
        /// <param name="activateMethodName">激活方法名称</param>
        /// <param name="activeMethodParamsCallback">激活方法参数回调方法</param>
        /// <returns></returns>
        public static Channel Add(string clientKey, string channelKey, ICommunicationObject context, string contextKey, object callbackInstance, string activateMethodName, GetParamsCallback activeMethodParamsCallback)
        {
            ChannelsManagement channelManagement = null;
            // An existing entry is reused, so channels added later for the same client collect
            // in one ChannelsManagement; a new entry is subscribed to AllChannelRemoved before
            // it is stored under the already lowercased key.
            if (Contains(ref clientKey))
            {
                channelManagement = Get(clientKey);
            }
            else
            {
                channelManagement = new ChannelsManagement(clientKey);
                channelManagement.AllChannelRemoved += channelEvent_AllChannelRemoved;
                clientChannels.Add(clientKey, channelManagement);
            }
            // Each call wraps the callback instance, communication object and context key in a
            // new Channel and registers it under channelKey with the activation method name
            // and parameter callback; that same Channel is returned.
            Channel callback = new Channel(callbackInstance, context, contextKey);
            channelManagement.AddChannel(channelKey, callback, activateMethodName, activeMethodParamsCallback);
            return callback;

        }
        /// <summary>
        /// 获取指定客户端的的通道类
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        /// <returns>通道管理类</returns>
        public static ChannelsManagement Get(string clientKey)
        {
            // Returns null rather than throwing for an unknown client; Callback and CallbackSync
            // test for that null.
            if (!Contains(ref clientKey))
                return null;
            return clientChannels[clientKey];
        }
        /// <summary>
        /// Searches every client in dictionary order and returns the first ChannelsManagement whose
        /// GetByContextKey finds a channel, with that channel in callback; when nothing matches,
        /// both the result and callback are null.
        /// </summary>
        public static ChannelsManagement Get(string contextKey, out Channel callback)
        {
            callback = null;
            for (var i = 0; i < clientChannels.Values.Count; i++)
            {
                if (i >= clientChannels.Values.Count)
                    break;
                // The values are copied to an array on each pass so the i-th entry can be reached
                // by position, since Dictionary.ValueCollection has no indexer.
                ChannelsManagement channelsManagement = clientChannels.Values.ToArray()[i];
                callback = channelsManagement.GetByContextKey(contextKey);
                if (callback != null)
                    return channelsManagement;
            }
            return null;
        }
        /// <summary>
        /// 是否包含指定客户端的通道类
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        /// <returns>包含返回true，否则返回false</returns>
        public static bool Contains(string clientKey)
        {
            // Passes a copy of the key to the ref overload, so the caller's variable keeps its
            // original casing.
            return Contains(ref clientKey);
        }
        public static bool Contains(ref string clientKey)
        {
            // Null and empty keys skip lowercasing. An empty key is then looked up as it is, while
            // a null key makes Dictionary.ContainsKey throw ArgumentNullException. Any other key
            // is overwritten in the caller's variable, e.g. "PC-01" becomes "pc-01".
            if (!string.IsNullOrEmpty(clientKey))
            {
                clientKey = clientKey.ToLower();
            }
            return clientChannels.ContainsKey(clientKey);
        }
        /// <summary>
        /// 是否包含指定客户端的指定通道
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        /// <param name="channelKey">通道标识</param>
        /// <returns>包含返回true,否则返回false</returns>
        public static bool Contains(string clientKey, string channelKey)
        {
            if (Contains(ref clientKey))
            {

                return clientChannels[clientKey].Contains(channelKey);
            }
            return false;
        }
        /// <summary>
        /// 是否包含指定客户端的指定通道
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        /// <param name="channelKey">通道标识</param>
        /// <returns>包含返回true,否则返回false</returns>
        public static bool Contains(string clientKey, string channelKey, string sessionId)
        {
            if (Contains(ref clientKey))
            {

                // Only the client key is normalized here; the match on channel key and session is
                // left to ChannelsManagement, and an unknown client gives false.
                return clientChannels[clientKey].Contains(channelKey, sessionId);
            }
            return false;
        }

        /// <summary>
        /// 查找指定的客户端回调通道是否存在
        /// </summary>
        /// <param name="channelKey">回调通道</param>
        /// <param name="sessionId">客户端会话标识</param>
        /// <param name="clientKey">返回客户端标识</param>
        /// <returns>存在返回true，否则返回false</returns>
        public static bool Exists(string channelKey, string sessionId, out string clientKey)
        {
            // clientKey stays an empty string, not null, when nothing matches; otherwise it is the
            // ClientKey of the first client, in dictionary order, that holds a channel with both
            // this channelKey and sessionId.
            clientKey = string.Empty;
            foreach (ChannelsManagement channel in clientChannels.Values)
            {
                if (channel.Contains(channelKey, sessionId))
                {
                    clientKey = channel.ClientKey;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 获取客户端中的通道集合
        /// </summary>
        public static Dictionary<string, ChannelsManagement> List
        {
            // Returns the dictionary itself, so entries added through it skip the lowercasing and
            // event subscription that Add performs.
            get { return clientChannels; }
        }
        /// <summary>
        /// 获取所有客户端指定的回调通道数量
        /// </summary>
        /// <param name="channelKey">回调通道名字</param>
        /// <returns>代表数量大于等于0的整数</returns>
        public static int GetCount(string channelKey)
        {
            int count = 0;
            if (Count == 0)
                return count;
            foreach (ChannelsManagement channelsManagement in clientChannels.Values)
            {
                foreach (var key in channelsManagement.GetChannleKeys())
                {
                    // The comparison is ordinal and case-sensitive, and channel keys are not
                    // lowercased. For example, two clients each holding "alarm" give 2 for "alarm"
                    // and 0 for "Alarm".
                    if (key == channelKey)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// 获取客户端通道数量
        /// </summary>
        public static int Count
        {
            get
            {
                if (clientChannels == null)
                    return 0;
                // Counts registered clients, not channels; GetCount counts the channels with one
                // key.
                return clientChannels.Keys.Count;
            }
        }


        #region 回调通道调用

        /// <summary>
        /// 回调执行引用方法
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        /// <param name="channelKey">回调通道标识</param>
        /// <param name="scope">第一个参数</param>
        /// <param name="args">第二个参数 ChannelInvokeEventArgs 的类型或子类型</param>
        public static void Callback(string clientKey, string channelKey, object scope, ChannelInvokeEventArgs args)
        {
            // Get lowercases only its own copy of the key, so args.ClientKey below receives the
            // caller's original casing.
            ChannelsManagement clientChannel = Get(clientKey);
            if (clientChannel == null)
            {
                DebugHelper.Write("回调通道不存在，可能是用户没有正常登录, clientKey: {0}, channelKey: {1}", clientKey, channelKey);
                return;
            }
            if (clientChannel.Contains(channelKey))
            {
                args.ClientKey = clientKey;
                args.ChannelKey = channelKey;
                // ThrowException is set to false on every call, overriding any value the caller
                // put on args.
                args.ThrowException = false;

                clientChannel[channelKey].EventHandler.BeginInvoke(scope, args, EndAsync, null);
            }
            else
            {
                // An unknown channel key is only logged and nothing is thrown; an unknown client
                // is handled the same way above.
                DebugHelper.Write("回调事件类型不存在：" + channelKey);
            }
        }

        /// <summary>
        /// 回调任务完成后的操作处理
        /// </summary>
        /// <param name="ar">异步任务的信息</param>
        private static void EndAsync(IAsyncResult ar)
        {
            Channel.ChannelEventHandler handler = null;
            // Completion callback for a BeginInvoke on a Channel.ChannelEventHandler. The
            // IAsyncResult is cast to the remoting AsyncResult to get the delegate back, and
            // EndInvoke then raises any exception the handler threw, which is logged and not
            // rethrown.
            try
            {
                System.Runtime.Remoting.Messaging.AsyncResult result = (System.Runtime.Remoting.Messaging.AsyncResult)ar;
                handler = (Channel.ChannelEventHandler)result.AsyncDelegate;
                handler.EndInvoke(ar);
            }
            catch (Exception exc)
            {
                DebugHelper.Write(exc, "回调错误");
            }
        }
        /// <summary>
        /// 同步回调执行引用方法
        /// </summary>
        /// <param name="clientKey">客户端标识</param>
        /// <param name="channelKey">回调通道标识</param>
        /// <param name="scope">第一个参数</param>
        /// <param name="args">第二个参数 ChannelInvokeEventArgs 的类型或子类型</param>
        public static void CallbackSync(string clientKey, string channelKey, object scope, ChannelInvokeEventArgs args)
        {
            // Performs the same lookup, argument stamping and handler invocation as Callback, with
            // the same logging for an unknown client or channel, but runs the handler on the
            // calling thread instead of through BeginInvoke and EndAsync.
            ChannelsManagement clientChannel = Get(clientKey);
            if (clientChannel == null)
            {
                DebugHelper.Write("回调通道不存在，可能是用户没有正常登录, clientKey: {0}, channelKey: {1}", clientKey, channelKey);
                return;
            }
            if (clientChannel.Contains(channelKey))
            {
                args.ClientKey = clientKey;
                args.ChannelKey = channelKey;
                args.ThrowException = false;

                clientChannel[channelKey].EventHandler(scope, args);
            }
            else
            {
                DebugHelper.Write("回调事件类型不存在：" + channelKey);
            }
        }
        #endregion
    }
}
