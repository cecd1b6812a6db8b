namespace CYLETOR.Ants.App.Model {
    /// <summary>
    /// 请求命令类型
    /// </summary>
    public enum ReqCmdType {
        
        /// <summary>
        /// 未知
        /// </summary>
        UnKnow = 0,
        
        /// <summary>
        /// 在线用户主机列表
        /// </summary>
        UsersListOnlineClients = 1,
        
        /// <summary>
        /// 服务器监控用户主机列表
        /// </summary>
        UsersListMonitorServerClients = 2,
        
        /// <summary>
        /// 获取布防状况
        /// </summary>
        DefenseStatus = 3,
        
        /// <summary>
        /// 获取系统节点
        /// </summary>
        ListNodes = 4,
        
        /// <summary>
        /// 警灯自动闪烁开
        /// </summary>
        AlarmAutoLight_On = 7,
        
        /// <summary>
        /// 警灯自动闪烁关
        /// </summary>
        AlarmAutoLight_Off = 8,
        
        /// <summary>
        /// 打开安防中心警报信息广播
        /// </summary>
        ReceiveCoreAlarmMessage_On = 9,
        
        /// <summary>
        /// 关闭安防中心警报信息广播
        /// </summary>
        ReceiveCoreAlarmMessage_Off = 10,
        
        /// <summary>
        /// 打开安防中心设备变化广播
        /// </summary>
        ReceiveCoreDeviceMessage_On = 11,
        
        /// <summary>
        /// 关闭安防中心设备变化广播
        /// </summary>
        ReceiveCoreDeviceMessage_Off = 12,
        
        /// <summary>
        /// 踢出客户端
        /// </summary>
        KickoffUser = 13,
        
        /// <summary>
        /// 输出DebugInfo
        /// </summary>
        OutPutDebugInfo = 14,
        
        /// <summary>
        /// 输出报警通知
        /// </summary>
        AlamStatus = 15,
    }
}
