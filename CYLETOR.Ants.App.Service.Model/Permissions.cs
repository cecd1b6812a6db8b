/*
 * Exposes a fixed set of permission identifiers as static get-only Guid properties, each returning
 * a private static readonly field from the region below. The values are fixed in the class, so any
 * code that checks a permission must compare against exactly these Guids. Adding a permission
 * means adding a new field and a matching property.
 */
using System;
using CYLETOR.Ants.App.Service.Model.Log;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 权限名称
    /// </summary>
    public class Permissions
    {
        /// <summary>
        /// 报警处理
        /// </summary>
        public static Guid ALARM_PROCESS
        {
            // The readonly fields are set by the type initializer before any static member is
            // read, so these getters never return an unset value.
            get
            {
                // With no setter here and readonly backing fields, callers cannot replace an
                // identifier at run time.
                return Permissions.alarm_process;
            }
        }

        /// <summary>
        /// 报警测试
        /// </summary>
        public static Guid ALARM_TEST
        {
            get
            {
                return Permissions.alarm_test;
            }
        }

        /// <summary>
        /// 设备管理
        /// </summary>
        public static Guid DEVICE_MANAGE
        {
            get
            {
                return Permissions.device_manage;
            }
        }

        /// <summary>
        /// 防区管理
        /// </summary>
        public static Guid DEFENSE_MANAGE
        {
            get
            {
                // Same pattern as the other permissions: a get-only property over a private
                // readonly Guid.
                return Permissions.defense_manage;

            }
        }

        /// <summary>
        /// 报警统计
        /// </summary>
        public static Guid ALARM_STATISTIC
        {
            get
            {
                return Permissions.alarm_statistic;
            }
        }

        /// <summary>
        /// 操作统计
        /// </summary>
        public static Guid OPERATE_STATISTIC
        {
            get
            {
                return Permissions.operate_statistic;
            }
        }

        /// <summary>
        /// 安全管理
        /// </summary>
        public static Guid SECURITY_MANAGE
        {
            get
            {
                return Permissions.security_manage;
            }
        }

        /// <summary>
        /// 注销系统
        /// </summary>
        public static Guid SYSTEM_LOGOUT
        {
            get
            {
                // Each of the eight properties returns its own distinct Guid, so no two
                // permissions ever compare equal.
                return Permissions.system_logout;
            }
        }

        #region 权限Guid

        /// <summary>
        /// 报警处理
        /// </summary>
        private static readonly Guid alarm_process = new Guid("F8D7B323-3191-404A-910A-598FD3232393");

        /// <summary>
        /// 报警测试
        /// </summary>
        private static readonly Guid alarm_test = new Guid("08AC1A37-B851-43BF-84E1-257F7EE06E7C");

        /// <summary>
        /// 设备管理
        /// </summary>
        private static readonly Guid device_manage = new Guid("1CADEBB8-AC81-49F9-AE9C-AFBF390E0162");

        /// <summary>
        /// 防区管理
        /// </summary>
        private static readonly Guid defense_manage = new Guid("944904EC-5DAF-4983-B8E3-005E64E0D138");

        /// <summary>
        /// 报警统计
        /// </summary>
        private static readonly Guid alarm_statistic = new Guid("DFDA5163-9A1F-48EE-8D37-8A1D9549BCCD");

        /// <summary>
        /// 操作统计
        /// </summary>
        private static readonly Guid operate_statistic = new Guid("1D53EDE4-0360-4E3A-A302-E2DE870A3E31");

        /// <summary>
        /// 安全管理
        /// </summary>
        private static readonly Guid security_manage = new Guid("45E7B5A9-B8AC-4F58-971A-627F069D40D1");

        /// <summary>
        /// 注销系统
        /// </summary>
        private static readonly Guid system_logout = new Guid("2CC2F6C9-8FBC-4CAE-93AC-10A68F02CA6F");

        #endregion
    }
}
