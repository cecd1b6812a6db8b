/*
 * Describes a communication failure: the ICommunicationObject involved, an optional callback
 * context key and the exception raised.
 */
using System;
using System.ServiceModel;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// 通信错误事件参数 
    /// </summary>
    public class CommunicationExceptionEventArgs : EventArgs
    {
        string contextKey;
        /// <summary>
        /// 回调通道标识（可能为空）
        /// </summary>
        public string ContextKey
        {
            get { return contextKey; }
            // Only ContextKey can be changed after construction; Context and Exception have
            // private setters.
            set { contextKey = value; }
        }
        ICommunicationObject context;
        /// <summary>
        /// 通信对象通道 
        /// </summary>
        public ICommunicationObject Context
        {
            get { return context; }
            private set { context = value; }
        }

        Exception exception;
        /// <summary>
        /// 异常
        /// </summary>
        public Exception Exception
        {
            get { return exception; }
            private set { exception = value; }
        }

        /// <summary>
        /// Chains to the two-argument constructor for the context and key, then stores the
        /// exception; when only the two-argument constructor is used, Exception stays null.
        /// </summary>
        public CommunicationExceptionEventArgs(ICommunicationObject context, string contextKey, Exception exception)
            : this(context, contextKey)
        {
            this.Exception = exception;
        }
        public CommunicationExceptionEventArgs(ICommunicationObject context, string contextKey)
        {
            this.ContextKey = contextKey;
            this.Context = context;
        }
    }
}
