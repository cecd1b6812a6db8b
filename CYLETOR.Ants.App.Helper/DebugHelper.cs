/*
 * Writes diagnostic text and exceptions to two sinks at once: System.Diagnostics Debug listeners
 * (the console, and optionally a text writer) and the Enterprise Library Logger. The static
 * constructor registers the console listener before any write. The Init overloads that take a
 * TextWriterTraceListener attach it once and reset the shared IncludeDateTime flag. Every Logger
 * call is wrapped so that a logging failure is echoed to Debug rather than thrown to the caller.
 * Exception writes first print in red through WriteError, then send FaultException to a private
 * overload and log all other exceptions as LocalException. Debug.WriteLine calls are compiled only
 * when the DEBUG symbol is defined, while the Logger path runs either way.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace CYLETOR.Ants.App.Helper
{
    /// <summary>
    /// 调试类
    /// </summary>
    public class DebugHelper
    {
        #region 静态成员
        public const string DataProvider = "App.DataProvider";
        public const string MonitorService = "App.MonitorService";
        public const string MonitorClient = "App.Monitor";
        public static string HostType { get; set; } //说明是客户端还是服务器端

        public const bool IncludeExceptionDetailInFaults = true;
        #endregion

        #region init
        //初始化为false 
        private static readonly bool[] isInit;

        //初始化
        static DebugHelper()
        {
            // Two flags: slot 0, indexed by DebugType.DebugTrack, guards the console listener, and
            // slot 1 guards the text-writer listener shared by both Init overloads that take one.
            isInit = new bool[2];
            // A static constructor runs once per AppDomain before any static member is used, so
            // the console listener is in place before the first Write.
            Init();
        }

        //初始化界面
        public static void Init()
        {
            // The flag turns repeated calls into no-ops, so the console listener is never added
            // twice and lines are not printed twice.
            if (!isInit[(int)DebugType.DebugTrack])
            {
                isInit[(int)DebugType.DebugTrack] = true;
                IncludeDateTime = true;
                RestoreColor();
                Debug.Listeners.Add(new ConsoleTraceListener());
            }
        }

        /// <summary>
        /// 指定调试信息输出到指定的路径TextWriterTraceListener
        /// </summary>
        /// <param name="textWriterTraceListener"></param>
        public static void Init(TextWriterTraceListener textWriterTraceListener)
        {
            // Only the first text-writer listener is attached. A later call with another listener,
            // or with a different includeDateTime, is ignored.
            if (!isInit[1])
            {
                isInit[1] = true;
                // IncludeDateTime is a single shared flag, so this also turns timestamps on for
                // console output.
                IncludeDateTime = true;
                RestoreColor();
                Debug.Listeners.Add(textWriterTraceListener);
            }
        }

        /// <summary>
        /// 指定调试信息输出到指定的路径TextWriterTraceListener
        /// </summary>
        /// <param name="textWriterTraceListener"></param>
        /// <param name="includeDateTime"></param>
        public static void Init(TextWriterTraceListener textWriterTraceListener, bool includeDateTime)
        {
            if (!isInit[1])
            {
                isInit[1] = true;
                IncludeDateTime = includeDateTime;
                RestoreColor();
                Debug.Listeners.Add(textWriterTraceListener);
            }
        }
        #endregion

        #region 颜色处理
        /// <summary>
        /// 改变为Magenta前景色
        /// </summary>
        public static void ChangeToTipColor()
        {
            Console.ForegroundColor = ConsoleColor.Magenta;
        }

        /// <summary>
        /// 恢复为Black背景色和White前景色
        /// </summary>
        public static void RestoreColor()
        {
            Console.BackgroundColor = ConsoleColor.Black;
            Console.ForegroundColor = ConsoleColor.White;
        }

        /// <summary>
        /// 改变为Red前景色
        /// </summary>
        public static void ChangeToErrorColor()
        {
            Console.ForegroundColor = ConsoleColor.Red;
        }

        /// <summary>
        /// 改变为Cyan前景色
        /// </summary>
        public static void ChangeToInfoColor()
        {
            Console.ForegroundColor = ConsoleColor.Cyan;
        }
        #endregion

        #region 输出
        /// <summary>
        /// 输出信息
        /// </summary>
        /// <param name="message"></param>
        public static void Write(string message)
        {
            //变为uiinfo颜色
            if (Console.ForegroundColor == ConsoleColor.White)
            {
                // Switches to cyan only from white and does not switch back, so the console stays
                // cyan after the first info line until RestoreColor runs.
                ChangeToInfoColor();
            }

            //Debug中写入信息
            if (IncludeDateTime)
            {
                // Timestamp fields are not zero-padded: 9:05:03.007 prints as "9:5:3:7 message".
                // The category written is the enum name "DebugTrack".
                Debug.WriteLine(string.Format("{0}:{1}:{2}:{3} {4}",
                DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond, message),
                DebugType.DebugTrack.ToString());
            }
            else
            {
                Debug.WriteLine(message, DebugType.DebugTrack.ToString());
            }

            //Logger中写入信息
            var logEntryLocalException = new LogEntry();
            try
            {
                // Logger routes entries by this category name, so renaming a DebugType member
                // changes where entries go.
                logEntryLocalException.Categories.Add(DebugType.DebugTrack.ToString());
                logEntryLocalException.Message = message;
                logEntryLocalException.Priority = 0;
                logEntryLocalException.Severity = TraceEventType.Information;
                Logger.Write(logEntryLocalException);
            }
            catch (Exception exLoggerError)
            {
                // A failure inside Logger is written to Debug under LocalException, so Write does
                // not throw when logging is misconfigured.
                if (IncludeDateTime)
                {
                    Debug.WriteLine(string.Format("{0}:{1}:{2}:{3} {4}",
                    DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond, exLoggerError.Message),
                    DebugType.LocalException.ToString());
                }
                else
                {
                    Debug.WriteLine(exLoggerError.Message, DebugType.LocalException.ToString());
                }
            }
        }

        /// <summary>
        /// 输出错误信息
        /// </summary>
        /// <param name="message"></param>
        private static void WriteError(string message)
        {
            // Red is set for this one line and then reset to white, unlike the info color in
            // Write(string).
            ChangeToErrorColor();
            if (IncludeDateTime)
                Debug.WriteLine(string.Format("{0}:{1}:{2}:{3} {4}",
                  DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond, message),
                  DebugType.LocalException.ToString());
            else
                Debug.WriteLine(message, DebugType.LocalException.ToString());
            RestoreColor();
        }

        /// <summary>
        /// 输出信息
        /// </summary>
        /// <param name="messageFormat"></param>
        /// <param name="args"></param>
        public static void Write(string messageFormat, params object[] args)
        {
            // A null format, or a placeholder index past the end of args, throws here before
            // anything is written. String2IP's error text goes through this path.
            var message = string.Format(messageFormat, args);
            Write(message);
        }

        /// <summary>
        /// 输出异常
        /// </summary>
        /// <param name="error"></param>
        public static void Write(Exception error)
        {
            // The message reaches Debug first even if Logger fails afterwards. A null error throws
            // here.
            WriteError(error.Message);

            // The cast makes the call resolve to the private FaultException overload rather than
            // back to this method.
            if (error is FaultException)
            {
                Write((FaultException)error);
            }
            else
            {
                try
                {
                    // The arguments are message, category, priority 10, event id 100 and Critical
                    // severity. The fault path uses 20 and 200, so the two kinds can be told apart
                    // in the log.
                    Logger.Write(error, DebugType.LocalException.ToString(), 10, 100, TraceEventType.Critical);
                }
                catch (Exception exLoggerError)
                {
                    if (IncludeDateTime)
                    {
                        Debug.WriteLine(string.Format("{0}:{1}:{2}:{3} {4}",
                        DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond, exLoggerError.Message),
                        DebugType.LocalException.ToString());
                    }
                    else
                    {
                        Debug.WriteLine(exLoggerError.Message, DebugType.LocalException.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 输出错误信息
        /// </summary>
        /// <param name="error"></param>
        /// <param name="messageFormat"></param>
        /// <param name="args"></param>
        public static void Write(Exception error, string messageFormat, params object[] args)
        {
            var message = string.Format(messageFormat, args);
            Write(error, message);
        }

        /// <summary>
        /// 输出错误信息
        /// </summary>
        /// <param name="error"></param>
        /// <param name="message"></param>
        public static void Write(Exception error, string message)
        {
            try
            {
                // This message entry is logged before the exception entry written by Write(error)
                // below, so the two appear in that order, and the suffix points readers to the
                // next entry.
                Logger.Write(message + "（详细错误见下一条日志）", DebugType.LocalException.ToString(), 10, 100, TraceEventType.Critical);
            }
            catch (Exception exLoggerError)
            {
                if (IncludeDateTime)
                {
                    Debug.WriteLine(string.Format("{0}:{1}:{2}:{3} {4}{5}",
                    DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond, message, exLoggerError.Message),
                    DebugType.LocalException.ToString());
                }
                else
                {
                    // The message and the Logger error are joined with no separator.
                    Debug.WriteLine(message + exLoggerError.Message, DebugType.LocalException.ToString());
                }
            }
            Write(error);
        }

        /// <summary>
        /// 输出错误信息
        /// </summary>
        /// <param name="error"></param>
        private static void Write(FaultException error)
        {
            try
            {
                Logger.Write(error, DebugType.RemoteException.ToString(), 20, 200, TraceEventType.Critical);
            }
            catch (Exception exLoggerError)
            {
                if (IncludeDateTime)
                {
                    Debug.WriteLine(string.Format("{0}:{1}:{2}:{3} {4}",
                    DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond, exLoggerError.Message),
                    DebugType.RemoteException.ToString());
                }
                else
                {
                    Debug.WriteLine(exLoggerError.Message, DebugType.RemoteException.ToString());
                }
            }

            // Only FaultException<TDetail> has a Detail property. For a plain FaultException the
            // lookup gives null and nothing more is logged.
            var prop = error.GetType().GetProperty("Detail");
            if (prop != null)
            {
                try
                {
                    // The detail object goes through Logger's default category and settings, not
                    // RemoteException.
                    Logger.Write(prop.GetValue(error, null));
                }
                catch (Exception exLoggerError)
                {
                    if (IncludeDateTime)
                    {
                        Debug.WriteLine(string.Format("{0}:{1}:{2}:{3} {4}",
                        DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond, exLoggerError.Message),
                        DebugType.LocalException.ToString());
                    }
                    else
                    {
                        Debug.WriteLine(exLoggerError.Message, DebugType.LocalException.ToString());
                    }
                }
            }
        }
        #endregion

        #region Property 组件属性
        /// <summary>
        /// 日期
        /// </summary>
        private static bool IncludeDateTime;
        #endregion
    }

    /// <summary>
    /// DebugTrack must keep the value 0, because that value indexes isInit beside the fixed index
    /// 1. The member names are used as Debug and Logger category strings.
    /// </summary>
    public enum DebugType
    {
        /// <summary>
        /// 调试
        /// </summary>
        DebugTrack,

        /// <summary>
        /// 本地调试该引发的异常
        /// </summary>
        LocalException,

        /// <summary>
        /// 发生未经处理的、在服务执行过程中进行传输的 SOAP 故障。
        /// </summary>
        RemoteException
    }

}
