/*
 * Holds one alarm log entry as a flat record. The zone, level, main node and handling result are
 * each stored as text beside their IDs, so the entry can be shown without resolving those IDs.
 * Operation, camera and node entries hang off it in three lists.
 */
namespace CYLETOR.Ants.App.Service.Model.Log
{
    /// <summary>
    /// 报警日志
    /// </summary>
    public class AlarmEventLog
    {
        /// <summary>
        /// The Guid and DateTime members are value types, so an unset one reads as Guid.Empty or
        /// DateTime.MinValue rather than null. The three lists below have no initializer and stay
        /// null until assigned.
        /// </summary>
        public System.Guid Id { set; get; }
        /// <summary>
        /// 报警ID
        /// </summary>
        public System.Guid AlarmId { set; get; }
        /// <summary>
        /// 防区ID
        /// </summary>
        public System.Guid ZoneId { set; get; }
        /// <summary>
        /// 防区名称
        /// </summary>
        public string ZoneName { set; get; }
        /// <summary>
        /// 级别ID
        /// </summary>
        public System.Guid LevelId { set; get; }
        /// <summary>
        /// 报警级别名称
        /// </summary>
        public string LevelName { set; get; }
        /// <summary>
        /// 报警编号
        /// </summary>
        public string AlarmCode { set; get; }
        /// <summary>
        /// 报警时间
        /// </summary>
        public System.DateTime AlarmTime { set; get; }
        /// <summary>
        /// 报警信号
        /// </summary>
        public string AlarmData { set; get; }
        /// <summary>
        /// 处理状态
        /// </summary>
        public string ProcessStatus { set; get; }
        /// <summary>
        /// 视频流URL地置
        /// </summary>
        public string VideoUrl { set; get; }
        /// <summary>
        /// 处理结果ID
        /// </summary>
        public System.Guid ResultId { set; get; }

        /// <summary>
        /// 结果名称
        /// </summary>
        public string ResultName { set; get; }
        /// <summary>
        /// 处理说明
        /// </summary>
        public string ResultComment { set; get; }

        /// <summary>
        /// 处理时间
        /// </summary>
        public System.DateTime ResultCreateTime { set; get; }

        /// <summary>
        /// 报警结果
        /// </summary>
        public System.Guid ResultUserId { set; get; }

        /// <summary>
        /// Login name and alias of the user named by ResultUserId, stored as text beside the ID.
        /// </summary>
        public string ResultUserLoginName { set; get; }

        public string ResultUserAlias { set; get; }

        /// <summary>
        /// 报警的主节点
        /// </summary>
        public string MainNodeCode { set; get; }

        public string MainNodeName { set; get; }

        /// <summary>
        /// The node type is kept as a string here, not as the NodeType enum that Node uses.
        /// </summary>
        public string MainNodeType { set; get; }

        /// <summary>
        /// 报警的操作日志
        /// </summary>
        public System.Collections.Generic.List<AlarmOperateEventLog> OperateLogList { set; get; }

        /// <summary>
        /// 关联的摄像机
        /// </summary>
        public System.Collections.Generic.List<AlarmEventCameraLog> CameraLogList { set; get; }

        /// <summary>
        /// 关联的节点
        /// </summary>
        public System.Collections.Generic.List<AlarmEventNodeLog> NodeLogList { set; get; }
    }
}
