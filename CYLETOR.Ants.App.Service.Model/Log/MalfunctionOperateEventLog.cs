/*
 * Operation log for a malfunction that adds the operation's own id and a reference to the
 * malfunction log it belongs to, alongside the inherited operation fields.
 */
using System;

namespace CYLETOR.Ants.App.Service.Model.Log
{
    /// <summary>
    /// 故障操作事件日志
    /// </summary>
    public class MalfunctionOperateEventLog : OperateEventLog
    {
        /// <summary>
        /// 操作事件Id
        /// </summary>
        private Guid operateEventId;
        /// <summary>
        /// 操作所属的故障
        /// </summary>
        private MalfunctionEventLog belongMalfunctionEvent;
        /// <summary>
        /// 操作日志记录Id
        /// </summary>
        public Guid OperateEventId
        {
            // Separate from the inherited Id, so both Guids must be set, and each defaults to
            // Guid.Empty.
            get { return this.operateEventId; }
            set { this.operateEventId = value; }
        }
        /// <summary>
        /// 操作所属的故障
        /// </summary>
        public MalfunctionEventLog BelongMalfunctionEvent
        {
            get { return this.belongMalfunctionEvent; }
            set { this.belongMalfunctionEvent = value; }
        }
    }
}
