/*
 * Carries the client key and channel key of a channel-removal notification; ServiceChannel reads
 * only ClientKey from it, to drop the whole client entry.
 */
using System;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// 客户端通道的清空事件参数
    /// </summary>
    public class ChannelRemovedEventArgs : EventArgs
    {
        string clientKey;
        /// <summary>
        /// 客户端标识
        /// </summary>
        public string ClientKey
        {
            get { return clientKey; }
            set { clientKey = value; }
        }
        string channelKey;
        /// <summary>
        /// 通道标识
        /// </summary>
        public string ChannelKey
        {
            get { return channelKey; }
            set { channelKey = value; }
        }
        /// <summary>
        /// Both keys are stored exactly as given, without the lowercasing that ServiceChannel
        /// applies.
        /// </summary>
        public ChannelRemovedEventArgs(string clientKey, string channelKey)
        {
            this.ClientKey = clientKey;
            this.ChannelKey = channelKey;
        }
    }
}
