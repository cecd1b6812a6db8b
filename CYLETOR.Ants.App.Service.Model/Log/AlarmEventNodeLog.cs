/*
 * Flat record that links one node to an alarm event through EventId, keeping the node's code, name
 * and a numeric status, with IsMain marking the alarm's main device.
 */
using System;

namespace CYLETOR.Ants.App.Service.Model.Log
{
    public class AlarmEventNodeLog
    {
        public Guid Id { get; set; }

        public Guid EventId { get; set; }

        public Guid NodeId { get; set; }

        public string NodeCode { get; set; }

        public string NodeName { get; set; }

        public int NodeStatus { get; set; }

        /// <summary>
        /// 是否为报警主设备
        /// </summary>
        public bool IsMain { get; set; }
    }
}
