/*
 * Wraps one communication object and a callback instance so that remote calls can be made by
 * method name through the EventHandler delegate, which looks up the named method on
 * CallbackInstance by reflection and invokes it with the given arguments. Each successful call
 * resets the optional ChannelActivator. A failure found in the exception chain marks the activator
 * failed, pauses it and may raise RemoteFailure. The Faulted and Closed events of the
 * communication object are hooked in the constructor and both lead into FireClosedEvent. The
 * closedByEvent flag, shared by Close, Channel_Faulted and FireClosedEvent, decides whether a
 * given closure raises RemoteFailure.
 */
using System;
using System.ServiceModel;
using System.Reflection;

using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Model
{
    public class Channel
    {
        /// <summary>
        /// Signature of EventHandler; the returned object is whatever the reflected callback method
        /// returned, or null when the call failed and the error was not rethrown.
        /// </summary>
        public delegate object ChannelEventHandler(object sender, ChannelInvokeEventArgs e);

        ChannelActivator activator = null;
        /// <summary>
        /// True unless Close is in progress; FireClosedEvent raises RemoteFailure only while it is
        /// true and then sets it back to true, so only the closure started by Close is silent.
        /// </summary>
        bool closedByEvent = true;

        /// <summary>
        /// 异常关闭系统事件句柄
        /// </summary>
        public event CommunicationFailEventHandler RemoteFailure;

        /// <summary>
        /// 回调函数对象
        /// </summary>
        protected object CallbackInstance { get; set; }

        /// <summary>
        /// 执行事件
        /// </summary>
        public ChannelEventHandler EventHandler { get; private set; }

        ///通讯对象
        public ICommunicationObject CurrentOperationContext { get; protected set; }

        ///通讯上下文的Key值
        public string ContextKey { get; set; }

        ///通道Key值
        public string ChannelKey { get; internal set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="callbackInstance"></param>
        /// <param name="context"></param>
        internal Channel(object callbackInstance, ICommunicationObject context, string contextKey)
            : this(callbackInstance)
        {
            CurrentOperationContext = context;
            ContextKey = contextKey;
            // Subscribing here means a fault or close of the context reaches FireClosedEvent even
            // when no call is in flight.
            context.Faulted += new EventHandler(Channel_Faulted);
            context.Closed += new EventHandler(Channel_Closed);
        }

        protected Channel(object callbackInstance)
        {
            CallbackInstance = callbackInstance;
            EventHandler = new ChannelEventHandler(DoEventHandler);
        }

        /// <summary>
        /// 创建激活器
        /// </summary>
        /// <param name="clientKey"></param>
        /// <param name="channelKey"></param>
        /// <param name="activateMethodName"></param>
        /// <param name="activeMethodParamsCallback"></param>
        public void CreateActivator(string clientKey, string channelKey, string activateMethodName, GetParamsCallback activeMethodParamsCallback)
        {
            // Reset is called right after construction, so the activator is active as soon as it
            // exists.
            activator = new ChannelActivator(clientKey, channelKey, this, activateMethodName, activeMethodParamsCallback);
            activator.Reset();
        }
        
        public void CreateActivator(string clientKey, string channelKey, string activateMethodName, int maxIdleTimeInterval, GetParamsCallback activeMethodParamsCallback)
        {
            activator = new ChannelActivator(clientKey, channelKey, this, activateMethodName, activeMethodParamsCallback);
            // Set before Reset, so the first Reset already sees this interval.
            activator.MaxIdleTimeInterval = maxIdleTimeInterval;
            activator.Reset();
        }

        /// <summary>
        /// 重置激活器
        /// </summary>
        public void ResetChannelActivator()
        {
            // The three activator helpers do nothing when no activator was created, so a channel
            // without CreateActivator still works.
            if (activator != null)
            {
                activator.Reset();
            }
        }
        
        public void StopChannelActivator()
        {
            if (activator != null)
            {
                activator.Stop();
            }
        }

        public void PauseChannelActivator()
        {
            if (activator != null)
            {
                activator.Pause();
            }
        }

        /// <summary>
        /// 回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        protected virtual object DoEventHandler(object sender, ChannelInvokeEventArgs args)
        {
            object returnValue = null;
            
            try
            {
                if (CurrentOperationContext != null)
                {
                    // A call is refused before reflection when the context exists and
                    // FireClosedEvent has marked the activator failed. This exception lands in the
                    // catch below with no inner exception, so with ThrowException set it is
                    // rethrown as is.
                    if (activator != null && activator.CommucationFailed)
                    {
                        DebugHelper.Write("{0}通道已关闭{1}", args.ClientKey, args.ChannelKey);
                        throw new CommunicationException("服务器无法连接");
                    }
                }
                // Lookup is by name only: an overloaded name makes GetMethod throw
                // AmbiguousMatchException, and a missing one yields null. Both end in the catch
                // below.
                MethodInfo method = CallbackInstance.GetType().GetMethod(args.InterfaceMethodName);
                returnValue = method.Invoke(CallbackInstance, args.InterfaceParameters);

                // A successful call counts as activity, so the activator is reset unless it is
                // already in the failed state.
                if (activator == null || !activator.CommucationFailed)
                {
                    ResetChannelActivator();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex, "{0}通道{1}执行错误：{2}.", args.ClientKey, args.ChannelKey,ex.Message);

                // MethodInfo.Invoke wraps exceptions thrown by the callback in
                // TargetInvocationException, so the cause is searched for in the inner-exception
                // chain. exception ends up as the first matching type, or as the innermost
                // exception when none matches.
                Exception inexception = ex.InnerException;
                Exception exception = inexception;

                while (inexception != null)
                {
                    exception = inexception;

                    // FaultException is tested before CommunicationException because it derives
                    // from it. A fault returned by the service leaves the channel open, while
                    // other communication errors, including EndpointNotFoundException, trigger the
                    // closed handling.
                    if (inexception is FaultException)
                        break;
                    else if (inexception is TimeoutException)
                    {
                        // A timeout aborts the context; Abort raises Closed, which reaches
                        // FireClosedEvent through Channel_Closed.
                        CurrentOperationContext.Abort();
                        break;
                    }
                    else if (inexception is EndpointNotFoundException)
                    {
                        FireClosedEvent();
                        break;
                    }
                    else if (inexception is CommunicationException)
                    {
                        FireClosedEvent();
                        break;
                    }
                    inexception = inexception.InnerException;
                }

                // Without ThrowException the error is only logged and null is returned. With it,
                // the cause found above is thrown instead of the wrapper, or the original
                // exception when there was no inner one.
                if (args.ThrowException)
                {
                    if (exception == null)
                        throw;
                    else
                        throw exception;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 程序异常关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void Channel_Faulted(object sender, EventArgs e)
        {
            try
            {
                DebugHelper.Write("{0}通道异常事件被触发", this.ChannelKey);
                // Marks the fault as an unexpected closure, so the Closed event raised by the
                // Abort below leads to RemoteFailure.
                closedByEvent = true;
                CurrentOperationContext.Abort();
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex);
            }
        }

        /// <summary>
        /// 主动关闭通道事件，将不触发CommunicationFailEventHandler事件
        /// </summary>
        public void Close()
        {
            // Cleared before Abort so that the Closed event it raises runs FireClosedEvent without
            // raising RemoteFailure; FireClosedEvent then restores the flag.
            closedByEvent = false;
            this.CurrentOperationContext.Abort();
        }

        /// <summary>
        /// 程序正常关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Channel_Closed(object sender, EventArgs e)
        {
            try
            {
                DebugHelper.Write("{0}通道关闭事件被触发", ChannelKey);
                FireClosedEvent();
            }
            catch (Exception ex)
            {
                DebugHelper.Write(ex);
            }
        }
        
        private void FireClosedEvent()
        {
            DebugHelper.Write("{0}通道关闭执行",this.ChannelKey);
            // Marking the activator failed makes later DoEventHandler calls throw at once and
            // keeps them from resetting the activator.
            if (activator != null) activator.CommucationFailed = true;
            PauseChannelActivator();
            if (RemoteFailure != null && closedByEvent)
            {
                CommunicationExceptionEventArgs eventArgs
                    = new CommunicationExceptionEventArgs(
                    CurrentOperationContext, ContextKey);
                RemoteFailure(this, eventArgs);
            }
            closedByEvent = true;
        }
    }
}
