using System;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 布防区类型模型
    /// </summary>
    public class DefenceZoneType
    {
        /// <summary>
        /// 主工
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// 布防区类型文本
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Comment { get; set; }
    }
}
