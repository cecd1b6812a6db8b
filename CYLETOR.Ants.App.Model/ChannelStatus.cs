namespace CYLETOR.Ants.App.Model {
    
    
    /// <summary>
    /// <see cref="ChannelStatus"/>类描述了客户端连接的一般状态。大部分无线射频的窗口应用程序的状态机都表示
    /// 建立了一个新的连接但是没有确认服务端的情况下，客户端处于连接中的状态。当连接的另一方开始监听时该状态表示连接已经就绪。
    /// </summary>
    public enum ChannelStatus {
        
        /// <summary>
        /// 枚举用来描述一个通道目前是上线状态
        /// </summary>
        Online = 0,
        
        /// <summary>
        /// 枚举用来描述一个通道目前是下线状态
        /// </summary>
        Offline = 1,
        
        /// <summary>
        /// 枚举用来描述一个通道目前是连接中的状态
        /// </summary>
        Connecting = 2,
    }
}
