/*
 * IP camera node that exposes the inherited Code as the data member CameraCode and keeps
 * recording, PTZ and video-signal state locally.
 */
using System;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 摄像机 
    /// </summary>
    /// <remarks>
    /// 对应的就是一个网络IP摄像机
    /// </remarks>
    [SerializableAttribute()]
    [DataContractAttribute()]
    [KnownType(typeof(Camera))]//用于序列化知名的类列表
    public class Camera : IDNode
    {

        public Camera()
        {
            this.NodeType = Service.Model.NodeType.Camera;
        }

        /// <summary>
        /// These three fields back properties that have no data-member attributes, so recording,
        /// PTZ and signal state are not part of the data contract.
        /// </summary>
        private bool isRecording;
        private bool isPtz;
        private CameraVideoSignalStatus videoSignalStatus;
        /// <summary>
        /// 摄像机编号  --将Code属性暴露给视频服务组件或者其他组件的时候
        /// 将对应Code属性的这个属性标记，需要暴露给出去。
        /// 并在使用的时候改用这个属性获取对应的信息即可。
        /// 这个属性主要是方便系统的正常序列化之后的传输。
        /// </summary>
        [DataMemberAttribute()]
        public string CameraCode
        {
            // Reads and writes the base Code directly, so CameraCode and Code always hold the same
            // value, and a deserialized camera gets its Code through this setter.
            get { return base.Code; }
            set { base.Code = value;}
        }

        /// <summary>
        /// 是否录像
        /// </summary>
        public bool IsRecording
        {
            get { return isRecording; }
            set { isRecording = value; }
        }

        /// <summary>
        /// 是否是带云台摄像机
        /// </summary>
        public virtual bool IsPtz
        {
            // Virtual, so a subclass can derive PTZ capability instead of storing it.
            get { return isPtz; }
            set { isPtz = value; }
        }

        /// <summary>
        /// 视频信号状态
        /// </summary>
        public CameraVideoSignalStatus VideoSignalStatus
        {
            get { return videoSignalStatus; }
            set { videoSignalStatus = value; }
        }
    }
}
