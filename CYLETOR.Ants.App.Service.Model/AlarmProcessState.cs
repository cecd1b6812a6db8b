namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;
    using CYLETOR.Ants.App.Helper;

    /// <summary>
    /// 报警处理状态类型
    /// </summary>
    [DataContract]
    public enum AlarmProcessState
    {
        /// <summary>
        /// 正常态（未锁定）
        /// </summary>
        [EnumMember] Normal = 0,
        /// <summary>
        /// 锁定（等待处理）
        /// </summary>
        [EnumMember] Locked = 1,
        /// <summary>
        /// 预处理（已处理，未完成）
        /// </summary>
        [EnumMember] PreComplete = 2,
        /// <summary>
        /// 处理完成
        /// </summary>
        [EnumMember] Complete = 3
    }
}
