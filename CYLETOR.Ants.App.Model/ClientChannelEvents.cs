namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// <see cref="ClientChannelEvents"/>类是一组由反射实现的回调，异常处理器，状态转移回调等。
    /// 框架使用此类建立一组带有反射机制的委托来实现
    /// 状态转移回调。
    /// </summary>
    public class ClientChannelEvents
    {
        #region 委托
        /// <summary>
        /// 重连委托
        /// </summary>
        /// <param name="sender">触发该处理方法的对象</param>
        /// <param name="args">事件参数</param>
        public delegate void ReconnectingHandler(object sender,ProxyEventArgs args);
        #endregion

        /// <summary>
        /// 重连回调，连接断开后由重连定时器调用。
        /// </summary>
        public ReconnectingHandler eventReconnectingHandler;
    }
}
