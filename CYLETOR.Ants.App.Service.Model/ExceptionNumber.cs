namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;
    using CYLETOR.Ants.App.Helper;
    
    /// <summary>
    /// 报错的编号
    /// </summary>
    [DataContract]
    [EnumDescription("异常编号")]
    public enum ExceptionNumber
    {
        /// <summary>
        /// 0：默认
        /// </summary>
        [EnumMember] DEFAULT                    = 0,
        /// <summary>
        /// 1：验证失败...
        /// </summary>
        [EnumDescription("验证失败...")][EnumMember] USER_VALIDATE_ERROR            = 1,
        /// <summary>
        /// 2：同一电脑重复登录
        /// </summary>
        [EnumDescription("同一电脑重复登录")] [EnumMember]USER_REDUPLICATE_LOGIN_ONESTATION = 2,
        /// <summary>
        /// 3：不同电脑重复登录
        /// </summary>
        [EnumDescription("不同电脑重复登录")][EnumMember] USER_REDUPLICATE_LOGIN_DIFSTATION = 3,
        /// <summary>
        /// 4：用户被禁用
        /// </summary>
        [EnumDescription("用户被禁用")] [EnumMember]USER_DISABLED                = 4,
        /// <summary>
        /// 5：用户未登录
        /// </summary>
        [EnumDescription("用户未登录")] [EnumMember]USER_NOT_LOGIN               = 5,
        /// <summary>
        /// 6：用户名重复
        /// </summary>
        [EnumDescription("用户名重复")] [EnumMember]USER_ADD_REPEAT              = 6,
        /// <summary>
        /// 7：用户名不存在
        /// </summary>
        [EnumDescription("用户名不存在")] [EnumMember]USER_VALIDATE_NOTEXIST        = 7,
        /// <summary>
        /// 8：密码不正确
        /// </summary>
        [EnumDescription("密码不正确")] [EnumMember]USER_VALIDATE_PASSWORDWRONG    = 8,
        /// <summary>
        /// 9：有外键关联不能删除
        /// </summary>
        [EnumDescription("有外键关联不能删除")] [EnumMember]USER_DELETE_RELATED         = 9,
        /// <summary>
        /// 10:特殊帐号不能被删除
        /// </summary>
        [EnumDescription("特殊帐号不能被删除")] [EnumMember]USER_DELETE_UNABLE          = 10,
        /// <summary>
        /// 20：部门名重复
        /// </summary>
        [EnumDescription("部门名重复")] [EnumMember]DEPARTMENT_ADD_REPEAT        = 20,
        /// <summary>
        /// 21：部门正在使用
        /// </summary>
        [EnumDescription("部门正在使用")] [EnumMember]DEPARTMENT_DELETE_USING      = 21,
        /// <summary>
        /// 22：部门存在子部门
        /// </summary>
        [EnumDescription("部门存在子部门")] [EnumMember]DEPARTMENT_DELETE_HASCHILD  = 22,
        /// <summary>
        /// 30：角色名重复
        /// </summary>
        [EnumDescription("角色名重复")] [EnumMember]ROLE_ADD_REPEAT              = 30,
        /// <summary>
        /// 31：角色存在用户关联
        /// </summary>
        [EnumDescription("角色存在用户关联")] [EnumMember]ROLE_DELETE_RELATED         = 31,
        /// <summary>
        /// 100：报警不存在
        /// </summary>
        [EnumDescription("报警不存在")] [EnumMember]ALARM_NOT_EXISTS             = 100,
        /// <summary>
        /// 101：报警被其他人锁定
        /// </summary>
        [EnumDescription("报警被其他人锁定")] [EnumMember]ALARM_LOCKED_BYOTHERS       = 101,
        /// <summary>
        /// 102：报警没有分配
        /// </summary>
        [EnumDescription("报警没有分配")] [EnumMember]ALARM_NOT_ASSIGNED          = 102,
        /// <summary>
        /// 302：应用服务未准备完成
        /// </summary>
        [EnumDescription("应用服务未准备完成")] [EnumMember]APPSERVER_NOT_READY       = 302,
        /// <summary>
        /// 303：数据库连接失败
        /// </summary>
        [EnumDescription("数据库连接失败")] [EnumMember]DATABASE_CONNECTION_ERROR    = 303,
        /// <summary>
        /// 304：数据服务未准备完成
        /// </summary>
        [EnumDescription("数据服务未准备完成")] [EnumMember]DATASERVER_NOT_READY      = 304,
        /// <summary>
        /// 401：数据不存在
        /// </summary>
        [EnumDescription("数据不存在")] [EnumMember]DATA_NOT_EXISTS              = 401
    }
}
