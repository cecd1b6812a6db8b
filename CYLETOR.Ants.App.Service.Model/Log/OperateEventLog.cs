/*
 * Plain record of one user operation. It records who performed it, which client issued it, which
 * logic server relayed it and which data server executed it, plus the event type, its data, the
 * affected table type and the creation time. Every property is a bare backing field with no
 * checks, so each value is whatever the caller assigns. AlarmOperateEventLog and
 * MalfunctionOperateEventLog extend it with links to the event the operation belongs to.
 */
using System;

namespace CYLETOR.Ants.App.Service.Model.Log
{
    /// <summary>
    /// 操作事件日志
    /// </summary>
    public class OperateEventLog
    {
        //操作日志记录ID
        private Guid id;
        //产生这条操作日志的客户端的IP
        private String clientIP;
        //发出操作的客户端名称
        private String clientName;
        //转发指令的逻辑服务器IP
        private String logicServerIP;
        //转发指令的逻辑服务器名称
        private String logicServerName;
        //执行该操作的数据服务器IP
        private String dataServerIP;
        //执行该操作的数据服务器名称
        private String dataServerName;
        //操作的用户ID
        private Guid userId;
        //操作的用户登录名
        private String userLoginName;
        //操作的用户名称
        private String userAlias;
        //事件类型
        private String eventType;
        //事件产生的时间
        private DateTime timeCreated;
        //事件发生时产生的数据
        private String eventData;
        /// <summary>
        /// 产生日志的数据库表格类型,记录的均为单复数形式
        /// </summary>
        private String tableType;
        /// <summary>
        /// 操作日志记录ID
        /// </summary>
        public Guid Id
        {
            // Guid.Empty until assigned, because nothing here generates an id.
            get { return this.id; }
            set { this.id = value; }
        }
        /// <summary>
        /// 产生这条操作日志的客户端的IP
        /// </summary>
        public String ClientIP
        {
            // Addresses and names of the client, logic server and data server are plain strings,
            // so no address format is enforced and each one starts as null.
            get { return this.clientIP; }
            set { this.clientIP = value; }
        }

        /// <summary>
        /// 发出指令的客户端名称
        /// </summary>
        public String ClientName
        {
            get { return this.clientName; }
            set { this.clientName = value; }
        }
        /// <summary>
        /// 转发指令的逻辑服务器IP
        /// </summary>
        public String LogicServerIP
        {
            get { return this.logicServerIP; }
            set { this.logicServerIP = value; }
        }

        /// <summary>
        /// 转发指令的逻辑服务器名称
        /// </summary>
        public String LogicServerName
        {
            get { return this.logicServerName; }
            set { this.logicServerName = value; }
        }

        /// <summary>
        /// 执行该操作的数据服务器IP
        /// </summary>
        public String DataServerIP
        {
            get { return this.dataServerIP; }
            set { this.dataServerIP = value; }
        }

        /// <summary>
        /// 执行该操作的数据服务器名称
        /// </summary>
        public String DataServerName
        {
            get { return this.dataServerName; }
            set { this.dataServerName = value; }
        }

        /// <summary>
        /// 操作的用户ID
        /// </summary>
        public Guid UserId
        {
            // UserId, UserLoginName and UserAlias are set independently, so nothing keeps them
            // referring to the same user.
            get { return this.userId; }
            set { this.userId = value; }
        }
        /// <summary>
        /// 操作的用户登录名
        /// </summary>
        public String UserLoginName
        {
            get { return this.userLoginName; }
            set { this.userLoginName = value; }
        }
        /// <summary>
        /// 操作的用户名称
        /// </summary>
        public String UserAlias
        {
            get { return this.userAlias; }
            set { this.userAlias = value; }
        }

        /// <summary>
        /// 事件类型
        /// </summary>
        public String EventType
        {
            // A free string rather than an enum, so any value is accepted.
            get { return this.eventType; }
            set { this.eventType = value; }
        }

        /// <summary>
        /// 事件产生的时间
        /// </summary>
        public DateTime TimeCreated
        {
            // DateTime.MinValue until assigned, and its Kind is whatever the supplied value
            // carries.
            get { return this.timeCreated; }
            set { this.timeCreated = value; }
        }

        /// <summary>
        ///  事件发生时产生的数据
        /// </summary>
        public String EventData
        {
            // Free-form text whose structure is up to the writer.
            get { return this.eventData; }
            set { this.eventData = value; }
        }

        /// <summary>
        /// 产生日志的数据库表格类型,记录的均为单复数形式
        /// </summary>
        public String TableType
        {
            get { return this.tableType; }
            set { this.tableType = value; }
        }
    }
}
