/*
 * Carries one requested interface call for a channel: the method name, its argument array and
 * whether failures should throw. ChannelActivator fills in the method name and parameters, sets
 * ThrowException to false, and leaves ClientKey and ChannelKey unset.
 */
using System;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// 通道调用参数
    /// </summary>
    public class ChannelInvokeEventArgs:EventArgs
    {
        /// <summary>
        /// 调用者
        /// </summary>
        public string ClientKey
        {
            get;
            set;
        }

        /// <summary>
        /// 调用管道
        /// </summary>
        public string ChannelKey
        {
            get;
            set;
        }        

        /// <summary>
        /// 调用的接口方法名称
        /// </summary>
        public string InterfaceMethodName
        {
            get;
            set;
        }

        /// <summary>
        /// 接口是否抛出异常
        /// </summary>
        public bool ThrowException
        {
            get;
            set;
        }

        /// <summary>
        /// 接口参数
        /// </summary>
        public object[] InterfaceParameters
        {
            get;
            set;
        }
    }
}
