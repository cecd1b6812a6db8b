namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;


    /// <summary>
    /// 客户端离线原因
    /// </summary>
    [DataContract]
    public enum ClientOfflineReason
    {
        /// <summary>
        /// 未知
        /// </summary>
        [EnumMember] Unknown = 0,
        /// <summary>
        /// 用户离线
        /// </summary>
        [EnumMember] UserLogout,
        /// <summary>
        /// 异地登录
        /// </summary>
        [EnumMember] LoginOtherPlace,
        /// <summary>
        /// 用户信息被修改
        /// </summary>
        [EnumMember] UserInfoChanged,
        /// <summary>
        /// 用户被踢出
        /// </summary>
        [EnumMember] KickoutByAdmin
    }
}
