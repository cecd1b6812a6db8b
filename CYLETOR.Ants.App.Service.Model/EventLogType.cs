namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 记录事件类型
    /// </summary>
    public enum EventLogType : int
    {
        /// <summary>
        /// 创建用户
        /// </summary>
        CREATE_USER = 0,
        /// <summary>
        /// 更新用户
        /// </summary>
        UPDATE_USER = 1,
        /// <summary>
        /// 删除用户
        /// </summary>
        REMOVE_USER = 2,
        /// <summary>
        /// 授权用户
        /// </summary>
        AUTHORITY_USER = 3,
        
        CREATE_DEVICE = 4,
        UPDATE_DEVICE = 5,
        REMOVE_DEVICE = 6,
        VALIDATE_DEVICE = 7,

        CLIENT_LOGIN_OK = 8,
        CLIENT_LOGIN_FAILURE = 9,
        CLIENT_LOGOUT = 10,
        CLIENT_LOGOUT_BYKICKOUT = 11,
        CLIENT_CLEAR_BYDATASERVER = 12,
        CLIENT_GETREADY = 13,
        CLIENT_OFFLINE = 14,

        /// <summary>
        /// 踢出在线用户
        /// </summary>
        CLIENT_KICKOUT = 15,

        ALARM_CREATE = 16,
        ALARM_UPDATE = 17,
        ALARM_ASSIGN = 18,
        ALARM_REASSIGN = 19,
        ALARM_LOCK = 20,
        ALARM_UNLOCK = 21,
        ALARM_PRECOMPLETE = 22,
        ALARM_COMPLETE = 23,
        ALARM_ASSIGN_TIMEOUT = 24,

        StatusChanged_CREATE = 25,
        StatusChanged_ASSIGN = 26,
        StatusChanged_ASSIGN_TIMEOUT = 27,

        MONITOR_PAUSE = 28,
        MONITOR_RESUME = 29,

        /// <summary>
        /// 添加用户
        /// </summary>
        CLIENT_ADDUSER = 30,
        /// <summary>
        /// 修改用户
        /// </summary>
        CLIENT_MODIFYUSER = 31,
        /// <summary>
        /// 删除用户
        /// </summary>
        CLIENT_DELETEUSER = 32,
        /// <summary>
        /// 修改用户密码
        /// </summary>
        CLIENT_CHANGEPASSWORD = 33,
        /// <summary>
        /// 修改用户状态
        /// </summary>
        CLIENT_CHANGEUSERSTATE = 34,
        /// <summary>
        /// 添加部门
        /// </summary>
        CLIENT_ADDDEPARTMENT = 35,
        /// <summary>
        /// 修改部门
        /// </summary>
        CLIENT_MODIFYDEPARTMENT = 36,
        /// <summary>
        /// 删除部门
        /// </summary>
        CLIENT_DELETEDEPARTMENT = 37,
        /// <summary>
        /// 添加角色
        /// </summary>
        CLIENT_ADDROLE = 38,
        /// <summary>
        /// 修改角色
        /// </summary>
        CLIENT_MODIFYROLE = 39,
        /// <summary>
        /// 删除角色
        /// </summary>
        CLIENT_DELETEROLE = 40,
        /// <summary>
        /// 修改用户角色授权
        /// </summary>
        CLIENT_MODIFYUSERROLE = 41,
        /// <summary>
        /// 修改角色用户授权
        /// </summary>
        CLIENT_MODIFYROLEUSER = 42,
        /// <summary>
        /// 修改角色模块
        /// </summary>
        CLIENT_MODIFYROLEMODULE = 43,

        /// <summary>
        /// 防区撤防
        /// </summary>
        DEFENCEZONE_DISALARM = 44,
        /// <summary>
        /// 防区恢复报警
        /// </summary>
        DEFENCEZONE_ALARM = 45,
        /// <summary>
        /// 防区进入测试
        /// </summary>
        DEFENCEZONE_TESTING = 46,
        /// <summary>
        /// 防区取消测试
        /// </summary>
        DEFENCEZONE_CANCELTESTING = 47,
        /// <summary>
        /// 报警操作类型日志
        /// </summary>
        AlarmOperateEventLog = 48,
        /// <summary>
        /// 故障操作类型日志
        /// </summary>
        MalfunctionOperateEventLog = 49,
        /// <summary>
        /// 系统事件日志
        /// </summary>
        SystemEventLog = 50,
        /// <summary>
        /// 安全事件日志
        /// </summary>
        SecurityEventLog = 51
    }
}
