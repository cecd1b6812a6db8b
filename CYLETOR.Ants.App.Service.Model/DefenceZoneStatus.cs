namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;
    using CYLETOR.Ants.App.Helper;

    /// <summary>
    /// 防区节点状态集合
    /// </summary>
    [DataContract]
    public enum DefenceZoneStatus
    {
        /// <summary>
        /// 正常
        /// </summary>
        [EnumMember] Normal = 1,
        /// <summary>
        /// 撤防
        /// </summary>
        [EnumMember] Disalarm =2,
        /// <summary>
        /// 报警
        /// </summary>
        [EnumMember] Alarm = 4,
        /// <summary>
        /// 正在测试
        /// </summary>
        [EnumMember] InTesting = 16,
        /// <summary>
        /// 没有测试
        /// </summary>
        [EnumMember] NotInTesting = 32,
    }
}
