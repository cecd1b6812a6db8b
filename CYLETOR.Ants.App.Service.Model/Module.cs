using System;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    [DataContract]
    
    /// <summary>
    /// 模块
    /// </summary>
    public class Module
    {
        /// <summary>
        /// 模块Id
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// 模块名称
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// 模块是否启用
        /// </summary>
        [DataMember]
        public bool Enable { get; set; }

        /// <summary>
        /// 模块排序索引
        /// </summary>
        [DataMember]
        public int SortIndex { get; set; }
    }
}
