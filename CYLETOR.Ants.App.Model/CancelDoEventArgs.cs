/*
 * Event arguments with a settable Cancel flag, false by default, that handlers write and the
 * raiser reads back.
 */
using System;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// 取消操作的事件参数 
    /// </summary>
    public class CancelDoEventArgs : EventArgs
    {
        /// <summary>
        /// 是否取消
        /// </summary>
        public bool Cancel
        {
            get;
            set;
        }
    }
}
