using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// <see cref="ProxyEventArgs"/>类代表服务器端向客户端推送事件或服务器外部触发事件时的参数。
    /// 系统参照官方事件参数的规范定义以便保持良好的风格，提高系统在.NET环境下应用程序的兼容性和间接性。
    /// </summary>
    public class ProxyEventArgs : ChannelInvokeEventArgs
    {
      
        #region CustomProxyEventArgs 构造函数

        /// <summary>
        /// <see cref="ProxyEventArgs"/>类的构造器
        /// </summary>
        public ProxyEventArgs() : base(){ }
       
        #endregion
    }
}
