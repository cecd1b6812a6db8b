/*
 * Organisation tree node. Each department points up to its Parent as a data member, while the
 * Children and Users lists are kept only in memory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 组织机构模型对象
    /// </summary>
    [DataContractAttribute()]
    public class Department
    {
        private List<Department> children;
        private List<User> users;
        /// <summary>
        /// 主工
        /// </summary>
        [DataMemberAttribute()]
        public Guid Id { get; set; }
        /// <summary>
        /// 部门名称
        /// </summary>
        [DataMemberAttribute()]
        public string Name { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [DataMemberAttribute()]
        public string Comment { get; set; }
        /// <summary>
        /// 排序索引
        /// </summary>
        [DataMemberAttribute()]
        public int SortIndex { get; set; }

        /// <summary>
        /// Serializing a department therefore carries its ancestor chain but none of its children
        /// or users.
        /// </summary>
        [DataMemberAttribute()]
        public Department Parent { get; set; }

        /// <summary>
        /// 包含的下级部门
        /// </summary>
        public List<Department> Children
        {
            // Created on first read and has no setter, so the list is never null. Nothing here
            // links a child's Parent to this list, so both sides are set separately.
            get
            {
                if (children == null)
                {
                    children = new List<Department>();
                }
                return children;
            }
        }

        /// <summary>
        /// 部门中包含的用户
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
