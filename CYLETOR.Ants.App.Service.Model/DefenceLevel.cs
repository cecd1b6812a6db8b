namespace CYLETOR.Ants.App.Service.Model
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// 防区防护等级类
    /// </summary>
    [DataContract]
    public class DefenceLevel
    {
        /// <summary>
        /// 防护等级编号
        /// </summary>
        [DataMember]
        public Guid Id{get;set;}
        /// <summary>
        /// 防护等级名称
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; set; }
    }
}
