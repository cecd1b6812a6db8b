/*
 * Keeps the channels of one client in a dictionary keyed by channel key, with the client key
 * stored lower-cased. Public AddChannel creates the channel's activator with this client key, then
 * stores the channel, stopping the activator of any channel it replaces. Remove stops a channel's
 * activator before dropping it and raises AllChannelRemoved when the last one goes. Close also
 * closes the channel itself in a way that suppresses its RemoteFailure event. Channel keys are
 * compared case-sensitively, unlike the client key.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace CYLETOR.Ants.App.Model
{
    public class ChannelsManagement
    {
        /// <summary>
        /// 通道数为0时触发
        /// </summary>
        public event AllChannelRemovedEventHandler AllChannelRemoved;

        /// <summary>
        /// 所有通道的唯一编码
        /// </summary>
        public string ClientKey
        {
            // The value is lowered again on read, so ClientKey is lower-case even though the
            // setter already lowers it; null and empty pass through unchanged.
            get
            {
                if (!string.IsNullOrEmpty(clientKey))
                {
                    return clientKey.ToLower();
                }
                else
                {
                    return clientKey;
                }
            }
            private set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    clientKey = value.ToLower();
                }
                else
                {
                    clientKey = value;
                }
            }
        }


        /// <summary>
        /// 成员变量
        /// </summary>
        private string clientKey = string.Empty;
        /// <summary>
        /// Keyed with the default string comparer, so "A" and "a" are different channels;
        /// AddChannel also copies the key to Channel.ChannelKey.
        /// </summary>
        protected Dictionary<string, Channel> Channels { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="clientKey"></param>
        internal ChannelsManagement(string clientKey)
        {
            // Lowering here and in the setter gives the same result; e.g. "ABC" is stored and
            // returned as "abc".
            if (!string.IsNullOrEmpty(clientKey))
            {
                clientKey = clientKey.ToLower();
            }
            ClientKey = clientKey;
            Channels = new Dictionary<string, Channel>();
        }

        /// <summary>
        /// 添加一个通道
        /// </summary>
        /// <param name="key"></param>
        /// <param name="channel"></param>
        protected void AddChannel(string key, Channel channel)
        {
            // A channel already under this key, of this session or another, is stopped and replaced
            // in place: removing it first would raise AllChannelRemoved for a client that keeps it.
            if (Contains(key))
            {
                Channels[key].StopChannelActivator();
            }
            // Written to the channel so it holds the key it is stored under; its log messages use
            // it.
            channel.ChannelKey = key;
            Channels[key] = channel;
        }

        /// <summary>
        /// 转换为ClientKey
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string ToClientKey(string key)
        {
            // Applies the same lower-casing as ClientKey, so a raw key can be compared with it;
            // e.g. "Client01" gives "client01".
            if (!string.IsNullOrEmpty(key))
            {
                return key.ToLower();
            }
            return key;
        }
       
        /// <summary>
        /// 公共添加方法
        /// </summary>
        /// <param name="key"></param>
        /// <param name="channel"></param>
        /// <param name="activateMethodName"></param>
        /// <param name="activeMethodParamsCallback"></param>
        public void AddChannel(string key, Channel channel, string activateMethodName, GetParamsCallback activeMethodParamsCallback)
        {
            // The activator is created before the channel is stored, using this manager's
            // lower-cased ClientKey and the channel key as given.
            channel.CreateActivator(this.ClientKey, key, activateMethodName, activeMethodParamsCallback);
            AddChannel(key, channel);
        }

        public void AddChannel(string key, Channel channel, string activateMethodName, int maxIdleTimeInterval, GetParamsCallback activeMethodParamsCallback)
        {
            // Same as the overload above, but also gives the activator its maximum idle interval.
            channel.CreateActivator(this.ClientKey, key, activateMethodName, maxIdleTimeInterval, activeMethodParamsCallback);
            AddChannel(key, channel);
        }

        /// <summary>
        /// 重新执行激活器
        /// </summary>
        /// <param name="channelKey"></param>
        public void ResetChannelActivator(string channelKey)
        {
            // Unknown keys are ignored rather than throwing.
            if (Contains(channelKey))
            {
                Channels[channelKey].ResetChannelActivator();
            }
        }

        /// <summary>
        /// 判断是否存在通道
        /// </summary>
        /// <param name="channelKey"></param>
        /// <returns></returns>
        public bool Contains(string channelKey)
        {
            // A null channelKey makes Dictionary.ContainsKey throw ArgumentNullException, and
            // every method that calls Contains passes that on.
            return Channels.ContainsKey(channelKey);
        }

        /// <summary>
        /// 根据上下文判断是否存在通道
        /// </summary>
        /// <param name="channelKey"></param>
        /// <param name="contextKey"></param>
        /// <returns></returns>
        public bool Contains(string channelKey, string contextKey)
        {
            if (!Contains(channelKey))
            {
                return false;
            }
            // Both keys must match. A channel stored under channelKey but opened by another
            // context returns false, so the two-argument Remove leaves it in place.
            return this.Channels[channelKey].ContextKey == contextKey;
        }

        /// <summary>
        /// 移除通道
        /// </summary>
        /// <param name="channelKey"></param>
        public void Remove(string channelKey)
        {
            if (Contains(channelKey))
            {
                // Stopped before removal, since afterwards this manager holds no reference through
                // which to stop it.
                Channels[channelKey].StopChannelActivator();
                Channels.Remove(channelKey);
                // AllChannelRemoved fires only when a removal brings the count to zero, and it
                // carries the key of the channel removed last. Replacing a channel through
                // AddChannel does not fire it.
                if (ChannelCount == 0)
                {
                    if (AllChannelRemoved != null)
                    {
                        AllChannelRemoved(this, new ChannelRemovedEventArgs(this.ClientKey, channelKey));
                    }
                }
            }
        }

        public void Remove(string channelKey, string sessionId)
        {
            // The second argument is matched against the channel's ContextKey; e.g. if channel "x"
            // is held by context "s1", Remove("x", "s2") does nothing.
            if (Contains(channelKey, sessionId))
            {
                Channels[channelKey].StopChannelActivator();
                Channels.Remove(channelKey);
                if (ChannelCount == 0)
                {
                    if (AllChannelRemoved != null)
                    {
                        AllChannelRemoved(this, new ChannelRemovedEventArgs(this.ClientKey, channelKey));
                    }
                }
            }
        }

        /// <summary>
        /// 关闭通道
        /// </summary>
        /// <param name="channelKey"></param>
        public void Close(string channelKey)
        {
            if (Contains(channelKey))
            {
                // Channel.Close runs first, so the closure it causes does not raise RemoteFailure.
                // Remove then stops the activator and may raise AllChannelRemoved.
                Channels[channelKey].Close();
                Remove(channelKey);
            }
        }

        /// <summary>
        /// 获取所有通道的标识
        /// </summary>
        /// <returns></returns>
        public List<string> GetChannleKeys()
        {
            // A copy of the keys, so the caller can remove channels while iterating over the
            // result.
            List<string> keys = new List<string>();
            foreach (string key in Channels.Keys)
            {
                keys.Add(key);
            }
            return keys;
        }

        /// <summary>
        /// 获取通道
        /// </summary>
        /// <param name="channelKey"></param>
        /// <returns></returns>
        public Channel Get(string channelKey)
        {
            return this[channelKey];
        }

        /// <summary>
        /// 根据上下文Key获取通道
        /// </summary>
        /// <param name="contextKey"></param>
        /// <returns></returns>
        public Channel GetByContextKey(string contextKey)
        {
            // Linear scan that returns the first channel whose ContextKey matches, in dictionary
            // enumeration order, or null if none does.
            foreach (Channel channel in this.Channels.Values)
            {
                if (channel.ContextKey == contextKey)
                    return channel;
            }
            return null;
        }

        /// <summary>
        /// 通道索引器
        /// </summary>
        /// <param name="channelKey"></param>
        /// <returns></returns>
        public Channel this[string channelKey]
        {
            // Get throws KeyNotFoundException for an unknown key. Set stores directly, without
            // setting ChannelKey or stopping the activator of a replaced channel as AddChannel
            // does.
            get { return Channels[channelKey]; }
            set { Channels[channelKey] = value; }
        }

        /// <summary>
        /// 通道数目
        /// </summary>
        public int ChannelCount
        {
            get { return Channels.Count; }
        }
    }
}
