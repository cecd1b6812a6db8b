namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;
    using CYLETOR.Ants.App.Helper;

    /// <summary>
    /// 数据消息类型
    /// </summary>
    [DataContract]
    public enum DeviceMessageType
    {
        /// <summary>
        /// 报警
        /// </summary>
        [EnumMember] Alarm,
        /// <summary>
        /// 状态改变
        /// </summary>
        [EnumMember] StatusChange
    }
}
