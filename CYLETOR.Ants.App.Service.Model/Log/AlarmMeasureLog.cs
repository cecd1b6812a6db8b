/*
 * Log record of one measure taken for an alarm, linking an operate event id to a measure id with
 * its text, sort index and comment.
 */
namespace CYLETOR.Ants.App.Service.Model.Log
{
    using System;

    public class AlarmMeasureLog
    {
        public Guid Id { get; set; }
        public Guid OperateEventId { get; set; }
        public Guid MeasureId { get; set; }
        public string Text { get; set; }
        public int SortIndex { get; set; }
        public string Comment { get; set; }
    }
}
