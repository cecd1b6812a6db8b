namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;
    using CYLETOR.Ants.App.Helper;

    /// <summary>
    /// 设备状态
    /// </summary>
    [DataContract]
    public enum DeviceStatus
    {
        /// <summary>
        /// 未知状态
        /// </summary>
        [EnumMember] Unknown = 1,
        /// <summary>
        /// 正常状态
        /// </summary>
        [EnumMember] Normal = 2,
        /// <summary>
        /// 异常状态
        /// </summary>
        [EnumMember] Abnormal = 4,
        /// <summary>
        /// 禁用
        /// </summary>
        [EnumMember] Disable = 16,
        /// <summary>
        /// 启用
        /// </summary>
        [EnumMember] Enable = 32,
    }
}
