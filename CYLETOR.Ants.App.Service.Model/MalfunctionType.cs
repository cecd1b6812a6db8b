namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 客户端离线类型
    /// </summary>
    [DataContract]
    public enum MalfunctionType
    {
        /// <summary>
        /// 离线
        /// </summary>
        [EnumMember] Offline = 0,
        /// <summary>
        /// 上线
        /// </summary>
        [EnumMember] Online,
        /// <summary>
        /// 未注册
        /// </summary>
        [EnumMember] Unregister,
        /// <summary>
        /// 启用
        /// </summary>
        [EnumMember] Enable,
        /// <summary>
        /// 禁用
        /// </summary>
        [EnumMember] Disable,
        /// <summary>
        /// 数据异常
        /// </summary>
        [EnumMember] AbnormalData,
        /// <summary>
        /// 配置错误
        /// </summary>
        [EnumMember] ConfigError,

        [EnumMember] Removed
    }
}
