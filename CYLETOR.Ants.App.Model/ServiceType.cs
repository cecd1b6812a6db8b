namespace CYLETOR.Ants.App.Model {
    
    
    /// <summary>
    /// 服务类型
    /// </summary>
    public enum ServiceType {
        
        /// <summary>
        /// 安防服务
        /// </summary>
        Security = 1,
        
        /// <summary>
        /// 报警服务
        /// </summary>
        Alarm = 2,
        
        /// <summary>
        /// 平台服务
        /// </summary>
        Manage = 4,
    }
}
