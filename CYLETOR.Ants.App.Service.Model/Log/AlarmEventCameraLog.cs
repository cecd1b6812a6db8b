/*
 * Holds one camera entry of an alarm log, and AlarmEventLog.CameraLogList collects these entries.
 * Each entry stores the camera's code, name, status and video URL in the record itself, plus an
 * IsMain flag.
 */
namespace CYLETOR.Ants.App.Service.Model.Log
{
    public class AlarmEventCameraLog
    {
        public System.Guid Id { get; set; }
        public System.Guid EventId { get; set; }
        /// <summary>
        /// 摄像机ID
        /// </summary>
        public System.Guid CameraId { get; set; }
        /// <summary>
        /// 编号
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 摄像机名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 是否主数据
        /// </summary>
        public bool IsMain { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public DeviceStatus NodeStatus { get; set; }
        /// <summary>
        /// 视频流URL地置
        /// </summary>
        public string VideoUrl { get; set; }
    }
}
