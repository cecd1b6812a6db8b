/*
 * Keeps a service channel from idling by invoking a chosen interface method once the channel has
 * been quiet for MaxIdleTimeInterval. A one-shot timer starts disarmed: Reset arms it for one
 * interval, Pause disarms it, and Stop disposes it. When the timer fires, the handler passes the
 * method name and the callback's parameters to the channel's EventHandler. If no method name is
 * set, it closes the channel instead.
 */
using System;
using System.Threading;
using System.ServiceModel;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Model
{
    internal class ChannelActivator
    {
        DateTime lastEndTime;
        Timer activateTimer = null;
        GetParamsCallback activateParamsCallback;

        public string ClientKey
        {
            get; private set;
        }

        public string ChannelKey
        {
            get; private set;
        }

        public Channel Channel
        {
            get;
            set;
        }

        public string ActivateMethodName
        {
            get; private set;
        }

        public int MaxIdleTimeInterval
        {
            get;
            set;
        }

        /// <summary>
        /// 通信是否失败过
        /// <para>确保Reset()方法在通信失败后不会再重置定时器</para>
        /// </summary>
        public bool CommucationFailed
        {
            get;
            set;
        }

        public ChannelActivator(string clientKey,string channelKey,Channel channel,string activateMethodName, GetParamsCallback activateParamsCallback)
        {
            // Defaults to 30 000 ms. A change only takes effect at the next Reset, which reads the
            // value when it arms the timer.
            this.MaxIdleTimeInterval = 1000 * 30;
            TimerCallback timerCallback = new TimerCallback(ActivateHandler);
            activateTimer = new Timer(timerCallback, null, Timeout.Infinite, Timeout.Infinite);

            this.ClientKey = clientKey;
            this.ChannelKey = channelKey;
            this.Channel = channel;
            this.ActivateMethodName = activateMethodName;
            this.activateParamsCallback = activateParamsCallback;
        }

        /// <summary>
        /// Runs on a thread-pool thread. Because the timer is one-shot, each Reset gives one call:
        /// a Reset at 0 s leads to one call at 30 s and nothing more until Reset runs again.
        /// </summary>
        private void ActivateHandler(object state)
        {
            if (activateTimer == null) { return; }

            if (this.CommucationFailed) { return; }

            if (!String.IsNullOrEmpty(ActivateMethodName))
            {
                try
                {
                    //获取激活参数
                    object[] activateParams = null;
                    if (activateParamsCallback != null)
                    {
                        // The callback is asked again at each firing, so the parameters can differ
                        // between calls. Without a callback, the method is invoked with no
                        // arguments.
                        activateParams = activateParamsCallback();
                    }
                    else
                    {
                        activateParams = new object[] { };
                    }

                    ChannelInvokeEventArgs args = new ChannelInvokeEventArgs()
                    {
                        ThrowException = false,
                        InterfaceMethodName = this.ActivateMethodName,
                        InterfaceParameters = activateParams
                    };

                    DebugHelper.Write("开始激活通道，clientKey: {0}，channelKey: {1}",this.ClientKey,this.ChannelKey);
                    Channel.EventHandler(this, args);
                }
                catch (Exception ex)
                {
                    // Local exceptions are only logged, so they never escape onto the timer
                    // thread.
                    DebugHelper.Write("开始激活通道发生本地异常，clientKey: {0}，channelKey: {1}，错误信息: {2}",this.ClientKey,this.ChannelKey,ex.Message);
                }
            }
            else
            {
                this.Channel.Channel_Closed(this,null);
            }
        }

        /// <summary>
        /// Does nothing after Stop. Otherwise it restarts the countdown from now, so repeated calls
        /// keep pushing the firing back.
        /// </summary>
        public void Reset()
        {
            if (activateTimer == null) { return; }
            //一旦通信失败，即使其它地方调用了Reset()方法，通道激活器也会失效
            if (this.CommucationFailed) { return; }
            this.CommucationFailed = false;
            lastEndTime = DateTime.Now;
            activateTimer.Change(this.MaxIdleTimeInterval, Timeout.Infinite);
        }

        public void Pause()
        {
            if (activateTimer == null) { return; }
            activateTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// After Stop the timer is gone: Reset, Pause and any handler that starts later all return
        /// early.
        /// </summary>
        public void Stop()
        {
            Pause();
            if(activateTimer!=null)activateTimer.Dispose();
            activateTimer = null;
        }
    }
}
