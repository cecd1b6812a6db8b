/*
 * Keeps an offset between the local clock and a time service, so callers can get aligned time
 * without calling the service each time. GetStandarTime queries the service through StandarTime,
 * stores the difference from DateTime.Now in SlideTime, and arms a timer that repeats the query
 * every AutoSynchronousTimout hours. Unless the process is configured as the time server, a system
 * clock change also triggers a query. GetSyntheticTime applies the stored offset to local time.
 * After a failure, queries pause for IdleTimeWhenTimeServiceError and the last offset is reused.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Configuration;
using CYLETOR.Ants.App.Helper;
using CYLETOR.Ants.App.Model.TimeServiceRef;
using System.Threading;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// 标准时间
    /// </summary>
    public class DateTimeSynchronizer : IDisposable
    {
        static DateTimeSynchronizer instance;
        /// <summary>
        /// 获取时间同步服务单例
        /// </summary>
        public static DateTimeSynchronizer Current
        {
            get
            {
                // Created lazily on first access; the constructor is private, so this property is
                // the only way to get an instance.
                if (instance == null)
                {
                    instance = new DateTimeSynchronizer();
                }
                return instance;
            }
        }

        static bool IsTimeServer = DataTypeHelper.Convert<bool>(ConfigurationManager.AppSettings["TimerServer"], false);
        static float AutoSynchronousTimout = DataTypeHelper.Convert<float>(ConfigurationManager.AppSettings["AutoSynchronousTimout"], 1);
        static TimeSpan IdleTimeWhenTimeServiceError = TimeSpan.FromMinutes(DataTypeHelper.Convert<double>(ConfigurationManager.AppSettings["IdleTimeWhenTimeServiceError"], 10));
        System.Threading.Timer SynchronousTimer;
        DateTime LastFailedTime;
        TimeSpan SlideTime = TimeSpan.Zero;

        private DateTimeSynchronizer() { }
        bool timeServiceError;
        public bool TimeServiceError
        {
            get { return timeServiceError; }
            private set { timeServiceError = value; }
        }

        /// <summary>
        /// 获取标准时间
        /// </summary>
        DateTime StandarTime
        {
            get
            {
                // During the pause after a failure, e.g. a failure at 10:00 with a ten-minute
                // setting, calls before 10:10 return local time plus the last offset without
                // contacting the service.
                if (TimeServiceError && LastFailedTime.Add(IdleTimeWhenTimeServiceError) > DateTime.Now)
                    return DateTime.Now.Add(SlideTime);
                else
                {
                    TimeServiceError = false;
                    TimeServiceClient tsProxy = new TimeServiceClient();
                    DateTime serverTime;
                    try
                    {
                        serverTime = tsProxy.GetServerTime();
                        tsProxy.Close();
                    }
                    catch (Exception exc)
                    {
                        LastFailedTime = DateTime.Now;
                        TimeServiceError = true;
                        DebugHelper.Write(exc);
                        // On failure, local time plus the old offset is returned, so
                        // GetStandarTime computes roughly the same SlideTime instead of resetting
                        // it.
                        return DateTime.Now.Add(SlideTime);
                    }
                    return serverTime;
                }
            }
        }

        void SynchronousOnTime(object data)
        {
            GetStandarTime();
            if (TimeServiceError)
                DebugHelper.Write(new Exception("自动同步服务器时间失败"));
            else
                DebugHelper.Write("自动同步服务器时间完成");
        }

        /// <summary>
        /// 获取标准时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetStandarTime()
        {
            DateTime serverTime = StandarTime;
            // Example: a service time of 10:00:05 against a local time of 10:00:00 gives a
            // SlideTime of five seconds, so GetSyntheticTime at local 11:00:00 returns 11:00:05.
            SlideTime = serverTime.Subtract(DateTime.Now);

            if (SynchronousTimer == null)
            {
                TimerCallback callback = new TimerCallback(SynchronousOnTime);
                SynchronousTimer = new Timer(callback, null, Timeout.Infinite, Timeout.Infinite);
                if (!IsTimeServer)
                {
                    Microsoft.Win32.SystemEvents.TimeChanged += SystemEvents_TimeChanged;
                }
            }

            // Hours are converted to milliseconds: 1 gives 3,600,000 and 0.5 gives 1,800,000.
            // Re-arming here means every call, manual or timed, moves the next automatic sync a
            // full interval away.
            int interval = (int)(AutoSynchronousTimout * 60 * 60 * 1000);
            SynchronousTimer.Change(interval, interval);
            return serverTime;
        }

        void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            GetStandarTime();
            if (TimeServiceError)
                DebugHelper.Write(new Exception("系统时间被修改，自动同步服务器时间失败"));
            else
                DebugHelper.Write("系统时间被修改，自动同步服务器时间完成");
        }

        public DateTime GetSyntheticTime()
        {
            return DateTime.Now.Add(SlideTime);
        }

        #region IDisposable 成员

        public void Dispose()
        {
            if (SynchronousTimer != null)
            {
                SynchronousTimer.Dispose();
                SynchronousTimer = null;
                Microsoft.Win32.SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
            }
            // Clearing the offset makes GetSyntheticTime return plain local time; a later
            // GetStandarTime creates and arms a new timer.
            SlideTime = TimeSpan.Zero;
        }

        #endregion
    }
}
