/*
 * Operation log for an alarm. It adds the operation's own id, its result, the alarm it belongs to,
 * and lists of the camera, node and measure logs the operation produced. Unlike the Role or
 * Department models, none of these lists is created lazily.
 */
using System;
using System.Collections.Generic;

namespace CYLETOR.Ants.App.Service.Model.Log
{
    /// <summary>
    /// 警情操作事件日志
    /// </summary>
    public class AlarmOperateEventLog : OperateEventLog
    {
        /// <summary>
        /// 操作事件Id
        /// </summary>
        private Guid operateEventId;
        /// <summary>
        /// 操作结果Id
        /// </summary>
        private Guid resultId;
        /// <summary>
        /// 操作结果名称
        /// </summary>
        private String resultName;
        /// <summary>
        /// 操作结果备注说明
        /// </summary>
        private String resultComment;
        /// <summary>
        /// 操作所属的警情
        /// </summary>
        private AlarmEventLog belongAlarmEvent;
        /// <summary>
        /// 在操作当中和该操作相关的摄像机
        /// </summary>
        private List<AlarmEventCameraLog> cameraLogList;
        /// <summary>
        /// 操作过程中产生影响的节点
        /// </summary>
        private List<AlarmEventNodeLog> nodeLogList;
        /// <summary>
        /// 警情操作中的措施日志
        /// </summary>
        /// <remarks>措施和警情没有直接的关系，而是通过操作完成的。所以将措施放在操作日志中</remarks>
        private List<AlarmMeasureLog> measureLogList;
        /// <summary>
        /// 操作日志记录Id
        /// </summary>
        public Guid OperateEventId
        {
            // Held separately from the inherited Id, so a log row and the operation it records can
            // carry different Guids.
            get { return this.operateEventId; }
            set { this.operateEventId = value; }
        }
        /// <summary>
        /// 操作结果Id
        /// </summary>
        public Guid ResultId
        {
            // ResultId and ResultName are independent fields, so the name is never looked up from
            // the id.
            get { return this.resultId; }
            set { this.resultId = value; }
        }
        /// <summary>
        /// 操作结果名称
        /// </summary>
        public String ResultName
        {
            get { return this.resultName; }
            set { this.resultName = value; }
        }
        /// <summary>
        /// 操作结果备注说明
        /// </summary>
        public String ResultComment
        {
            get { return this.resultComment; }
            set { this.resultComment = value; }
        }
        /// <summary>
        /// 操作所属的警情
        /// </summary>
        public AlarmEventLog BelongAlarmEvent
        {
            // Holds the alarm log object itself rather than only its id.
            get { return this.belongAlarmEvent; }
            set { this.belongAlarmEvent = value; }
        }
        /// <summary>
        /// 警情摄像机日志列表
        /// </summary>
        public List<AlarmEventCameraLog> CameraLogList
        {
            // All three lists start as null and their properties only pass references through.
            // Callers must assign a list before adding entries, and a list assigned here is the
            // caller's own instance.
            get { return this.cameraLogList; }
            set { this.cameraLogList = value; }
        }
        /// <summary>
        /// 操作过程中产生影响的节点日志列表
        /// </summary>
        public List<AlarmEventNodeLog> NodeLogList
        {
            get { return this.nodeLogList; }
            set { this.nodeLogList = value; }
        }
        /// <summary>
        /// 警情措施日志列表
        /// </summary>
        public List<AlarmMeasureLog> MeasureLogList
        {
            get { return this.measureLogList; }
            set { this.measureLogList = value; }
        }
    }
}
