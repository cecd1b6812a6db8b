/*
 * Holds one dynamic database parameter: the field it binds to, its position in the query
 * statement, the raw value, and the DbType the value is to be sent as. Nothing here checks Value
 * against DBType.
 */
using System;
using System.Data;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// 动态数据库参数
    /// </summary>
    public class DBParameter
    {
        /// <summary>
        /// 数据库参数字段顺序
        /// <para>在查询语句的字段顺序</para>
        /// </summary>
        public int Index
        {
            get;
            set;
        }

        /// <summary>
        /// 数据库参数字段名称
        /// </summary>
        public string Field
        {
            get;
            set;
        }

        /// <summary>
        /// 数据库参数值对象
        /// </summary>
        public object Value
        {
            get;
            set;
        }

        /// <summary>
        /// 数据库参数值类型
        /// </summary>
        public DbType DBType
        {
            get;
            set;
        }
    }
}
