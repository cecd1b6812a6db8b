/*
 * Flat record of a malfunction event: the zone and node involved, the node's initial and final
 * status as strings with optional timestamps, free-form malfunction data, and a list of operation
 * log entries.
 */
using System;
using System.Collections.Generic;

namespace CYLETOR.Ants.App.Service.Model.Log
{
    public class MalfunctionEventLog
    {
        public Guid Id { get; set; }

        public Guid ZoneId { get; set; }

        public string ZoneName { get; set; }

        public Guid NodeId { get; set; }

        public string NodeCode { get; set; }

        public string NodeName { get; set; }

        public string NodeType { get; set; }

        /// <summary>
        /// 设备初始状态
        /// </summary>
        public string NodeInitStatus { get; set; }

        /// <summary>
        /// Nullable, so a missing time is stored as null rather than a default date;
        /// FinalTimeCreated follows the same rule.
        /// </summary>
        public DateTime? InitTimeCreated { get; set; }

        /// <summary>
        /// 设备状态
        /// </summary>
        public string NodeFinalStatus { get; set; }

        public DateTime? FinalTimeCreated { get; set; }


        public string MalfunctionData { get; set; }

        /// <summary>
        /// Has no initializer, so the list is null until a caller assigns it.
        /// </summary>
        public List<MalfunctionOperateEventLog> OperateLogList { get; set; }
    }
}
