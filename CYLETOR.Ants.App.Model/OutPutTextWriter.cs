/*
 * Turns trace output into events: a trace listener raises OutPutTextWriterHandler for each
 * categorized WriteLine, with a timestamp and a DebugType parsed from the category.
 */
using System;
using System.Diagnostics;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// OutPutTextWriter向外界传递的参数
    /// </summary>
    public class TextWriterAgrs : EventArgs
    {
        #region 属性
        /// <summary>
        /// 获取或设置错误内容
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 获取或设置错误类型
        /// </summary>
        public DebugType Type { get; set; }
        /// <summary>
        /// 获取或设置发生时间
        /// </summary>
        public DateTime HappenTime { get; set; }
        #endregion
    }    

    /// <summary>
    /// 输出TextWriter
    /// </summary>
    public class OutPutTextWriter: TextWriterTraceListener
    {
        #region 事件
        /// <summary>
        /// 日志消息写入
        /// </summary>
        public event EventHandler<TextWriterAgrs> OutPutTextWriterHandler;
        #endregion

        /// <summary>
        /// Only this overload is overridden. When no handler is attached, the message is dropped,
        /// and the base writer is not called in either case.
        /// </summary>
        public override void WriteLine(string message, string category)
        {
            if (OutPutTextWriterHandler != null)
            {
                TextWriterAgrs mEvent = new TextWriterAgrs();
                // The time comes from the shared DateTimeSynchronizer rather than the local clock.
                mEvent.HappenTime = DateTimeSynchronizer.Current.GetSyntheticTime();
                mEvent.Message = message;
                mEvent.Type = DataTypeHelper.Convert<DebugType>(category, default(DebugType));

                OutPutTextWriterHandler(this, mEvent);
            }
        }
    }
}
