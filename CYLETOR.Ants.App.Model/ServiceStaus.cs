namespace CYLETOR.Ants.App.Model {
    
    
    /// <summary>
    /// Windows服务进程状态
    /// </summary>
    public enum ServiceStaus : byte {
        
        /// <summary>
        /// 未安装
        /// </summary>
        UnInstall = 0,
        
        /// <summary>
        /// 即将继续,等待中
        /// </summary>
        ContinuePending = 1,
        
        /// <summary>
        /// 暂停
        /// </summary>
        Paused = 2,
        
        /// <summary>
        /// 即将暂停
        /// </summary>
        PausePending = 3,
        
        /// <summary>
        /// 正在运行
        /// </summary>
        Running = 4,
        
        /// <summary>
        /// 正在启动
        /// </summary>
        StartPending = 5,
        
        /// <summary>
        /// 已停止
        /// </summary>
        Stopped = 6,
        
        /// <summary>
        /// 正在停止
        /// </summary>
        StopPending = 7,
    }
}
