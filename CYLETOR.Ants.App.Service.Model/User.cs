/*
 * Describes an operator account: login name, password, alias, department, roles and whether
 * monitoring is paused. A static constructor builds a fixed default super administrator before any
 * use of the type. Permission checks give that administrator, recognised by login name without
 * regard to case, every module except alarm processing. Every other user needs an enabled module
 * with the requested Id in at least one role. Two users are equal when either their login names or
 * their ids match.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Service.Model
{
    [DataContract]
    [Serializable]
    public class User
    {
        #region 默认超级管理员。常量字段
        private const string AdminDefaultName = "Admin";
        private const string AdminDefaultPWD = "CHANGE_ME";
        private const string AdminDefaultAlias = "超级管理员";
        private static Guid AdminDefaultId;
        #endregion

        private Guid userID;
        /// <summary>
        /// Starts as an empty string, so a new User's login name works in Equals and GetHashCode
        /// without null checks.
        /// </summary>
        private string loginName = string.Empty;
        private string password;
        private string alias;
        private bool monitorPaused;
        /// <summary>
        /// New users start disabled. Only the default admin is enabled by the static constructor.
        /// </summary>
        private bool enable = false;
        private List<Role> roles;

        /// <summary>
        /// AdminDefaultId is assigned first because the default admin's UserID is copied from it.
        /// The default admin also starts with monitoring paused.
        /// </summary>
        static User()
        {
            AdminDefaultId = new Guid("DF37F209-268F-4E3D-BABF-AFA7D46F8EFE");

            DefaultSuperAdmin = new User();
            DefaultSuperAdmin.UserID = AdminDefaultId;
            DefaultSuperAdmin.LoginName = AdminDefaultName;
            DefaultSuperAdmin.Password = AdminDefaultPWD;
            DefaultSuperAdmin.Alias = AdminDefaultAlias;
            DefaultSuperAdmin.Enable = true;
            DefaultSuperAdmin.MonitorPaused = true;
        }

        public static User DefaultSuperAdmin { get; private set; }

        [DataMember()]
        public Guid UserID
        {
            get { return userID; }
            set { userID = value; }
        }
        private Department department;
        [DataMember()]
        public Department Department
        {
            get { return department; }
            set { department = value; }
        }
        /// <summary>
        /// Server接取Client传过来的User时，不能使用IsDefaultAdmin(LoginName)方法，
        /// 因为LoginName不同国家可能有多种语言
        /// </summary>
        [DataMember()]
        public string LoginName
        {
            get { return loginName; }
            set { loginName = value; }
        }
        [DataMember()]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
        [DataMember()]
        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }
        /// <summary>
        /// 是否暂停接收监控信息
        /// </summary>
        [DataMember()]
        public bool MonitorPaused
        {
            get { return monitorPaused; }
            set { monitorPaused = value; }
        }
        [DataMember()]
        public bool Enable
        {
            get { return enable; }
            set { enable = value; }
        }

        /// <summary>
        /// Not a [DataMember], so roles do not travel with data-contract serialization. The first
        /// read creates an empty list.
        /// </summary>
        public List<Role> Roles
        {
            get
            {
                if (roles == null)
                {
                    roles = new List<Role>();
                }
                return roles;
            }
        }

        public DateTime? TimeOfPreviousLogout { get; set; }

        public override bool Equals(object obj)
        {
            User tmp = obj as User;
            if (tmp == null)
                return false;
            else if (loginName == tmp.loginName)
                return true;
            else if (userID.Equals(tmp.userID))
                return true;
            else
                return false;
        }

        public override int GetHashCode()
        {
            if (loginName != null)
                return loginName.GetHashCode();
            else
                return userID.GetHashCode();
        }

        /// <summary>
        /// 仅用于客户端
        /// </summary>
        public User CloneSimple()
        {
            // Only the id and login name are copied. Enable stays false, Roles starts empty, and
            // Password and Alias are null.
            return new User()
            {
                UserID = this.UserID,
                LoginName = this.LoginName,
            };
        }

        /// <summary>
        /// 根据此用户信息，检验是否有特定模块的操作权限
        /// </summary>
        /// <param name="permission">模块Id</param>
        public bool IsAuthorize(Guid permission)
        {
            // 默认超级管理员不具有“报警处理”权限,管理员和普通用户是有权限的
            if (IsDefaultAdmin(loginName))
            {
                // The check goes by login name alone, so a user whose name differs from the
                // default only in case also gets every permission except alarm processing.
                if (permission == Permissions.ALARM_PROCESS)
                    return false;

                return true;
            }

            // An empty role list denies every permission.
            if (DataTypeHelper.IsListNullOrEmpty(Roles))
                return false;

            foreach (Role role in Roles)
            {
                // Grants on the first role that holds an enabled module whose Id equals
                // permission. A disabled module in one role does not block an enabled copy in
                // another role.
                if(role.Modules.Exists(p=> p.Id==permission&& p.Enable))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsSuperAdmin { get { return IsDefaultAdmin(loginName); } }

        public static bool IsDefaultAdmin(string loginName)
        {
            if (!string.IsNullOrEmpty(loginName))
            {
                // Both sides are lowercased with the current culture, so "ADMIN" and "admin" both
                // match. Null or empty names never match.
                return loginName.ToLower() == AdminDefaultName.ToLower();
            }

            return false;
        }
    }
}
