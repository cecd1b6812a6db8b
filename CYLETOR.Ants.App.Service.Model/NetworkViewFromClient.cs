/*
 * Snapshot a client reports of the status of five server roles, with error-reason fields for the
 * database server and the video server, all carried as data members. The string constants give
 * each role a fixed resource name for the view.
 */
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 客户端上传的网络拓扑视图模型，只含设备基本信息和状态，
    /// </summary>
    [DataContractAttribute()]
    public class NetworkViewFromClient
    {
        /// <summary>
        /// Every status starts as Unknown when the object is created with new, so a role the client
        /// never sets keeps that value.
        /// </summary>
        private DeviceStatus appServer = DeviceStatus.Unknown;
        private DeviceStatus appDatabaseServer = DeviceStatus.Unknown;
        private DeviceStatus appDataProvider = DeviceStatus.Unknown;
        private DeviceStatus coreServer = DeviceStatus.Unknown;
        private DeviceStatus videoServer = DeviceStatus.Unknown;

        [DataMemberAttribute]
        public DeviceStatus AppServer
        {
            get { return appServer; }
            set { appServer = value; }
        }

        [DataMemberAttribute]
        public DeviceStatus AppDatabaseServer
        {
            get { return appDatabaseServer; }
            set { appDatabaseServer = value; }
        }

        [DataMemberAttribute]
        public DeviceStatus AppDataProvider
        {
            get { return appDataProvider; }
            set { appDataProvider = value; }
        }

        [DataMemberAttribute]
        public DeviceStatus CoreServer
        {
            get { return coreServer; }
            set { coreServer = value; }
        }

        [DataMemberAttribute]
        public DeviceStatus VideoServer
        {
            get { return videoServer; }
            set { videoServer = value; }
        }

        /// <summary>
        /// Set separately from AppDatabaseServer and has no initializer, so it holds the enum
        /// default until it is assigned.
        /// </summary>
        [DataMemberAttribute()]
        public AntsDBErrorType AppDatabaseServerErrorType { get; set; }
        [DataMemberAttribute()]
        public NvrErrorReason VideoServerErrorType { get; set; }

        #region 视图使用的资源名称
        /// <summary>
        /// Being const, these values are not serialized and are compiled into any code that
        /// references them, so changing one requires rebuilding that code.
        /// </summary>
        public const string AppServerDeviceName = "AppServer";
        public const string AppDatabaseServerDeviceName = "AppDBServerDeviceName";
        public const string AppDataProviderDeviceName = "AppDataProviderDeviceName";
        public const string CoreServerDeviceName = "CoreServerDeviceName";
        public const string VideoServerDeviceName = "VideoServerDeviceName";
        #endregion
    }
}
