namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 数据库访问客户端类型
    /// </summary>
    public enum DatabaseClient
    {
        /// <summary>
        /// 未定义
        /// </summary>
        Unknown,
        /// <summary>
        /// 微软SqlServer数据库客户端
        /// </summary>
        SqlClient,
        /// <summary>
        /// Oracle数据库客户端
        /// </summary>
        OracleClient,
        /// <summary>
        /// MySql数据库客户端
        /// </summary>
        MySqlClient
    }

}
