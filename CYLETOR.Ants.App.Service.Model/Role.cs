/*
 * Data-contract role holding its identity, enable flag, sort order and the functional modules it
 * grants, plus a local list of its users.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 角色数据模型
    /// </summary>
    [DataContractAttribute()]
    public class Role
    {
        private List<Module> modules;
        private List<User> users;

        [DataMemberAttribute()]
        public Guid Id { get; set; }
        [DataMemberAttribute()]
        public string Name { get; set; }
        [DataMemberAttribute()]
        public string Comment { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        [DataMemberAttribute()]
        public bool Enable { get; set; }
        /// <summary>
        /// 排序索引
        /// </summary>
        [DataMemberAttribute()]
        public int SortIndex { get; set; }

        /// <summary>
        /// 所含的功能模块
        /// </summary>
        [DataMemberAttribute()]
        public List<Module> Modules
        {
            // Creates the list on first read, so callers can add to Modules without a null check,
            // even after the setter was given null.
            get
            {
                if (modules == null)
                {
                    modules = new List<Module>();
                }
                return modules;
            }
            set
            {
                modules = value;
            }
        }
        
        /// <summary>
        /// Has no setter and no data-member attribute, so the user list is filled locally and is
        /// not part of the serialized role.
        /// </summary>
        public List<User> Users
        {
            get
            {
                if (users == null)
                {
                    users = new List<User>();
                }
                return users;
            }
        }
    }
}
