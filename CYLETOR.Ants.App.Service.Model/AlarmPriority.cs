using System;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 报警优先级
    /// </summary>
    public class AlarmPriority
    {
        /// <summary>
        /// 警情类型
        /// </summary>
        public Guid ZoneTypeId { get; set; }
        /// <summary>
        /// 警报级别
        /// </summary>
        public Guid AlarmLevelId { get; set; }
        /// <summary>
        /// 优先级 数字越大级别越高
        /// </summary>
        public int Priority { get; set; } 
    }
}
