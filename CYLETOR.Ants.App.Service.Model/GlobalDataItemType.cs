namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;
    using CYLETOR.Ants.App.Helper;

    /// <summary>
    /// 全局数据配置类型
    /// </summary>
    [EnumDescription("配置数据类型")]
    [DataContract]
    public enum GlobalDataItemType
    {
        /// <summary>
        /// 默认全部配置类型
        /// </summary>
        [EnumDescription("默认全部配置类型")] [EnumMember] DEFAULT = 0x7ffff,
        /// <summary>
        /// 安全相关：用户、角色、权限等
        /// </summary>
        [EnumDescription("安全相关：用户、角色、权限等")] [EnumMember] SecurityConfig = 1,
        /// <summary>
        /// 报警相关：等级、处理选项等
        /// </summary>
        [EnumDescription("报警相关：等级、处理选项等")] [EnumMember] AlarmConfig = 2,
        /// <summary>
        /// 位置相关：防区、柱子等
        /// </summary>
        [EnumDescription("位置相关：防区、柱子等")] [EnumMember] LocationConfig = 4,
        /// <summary>
        /// 节点和防区关系
        /// </summary>
        [EnumDescription("节点和防区关系")] [EnumMember] NodeInDDZ = 8,
        /// <summary>
        /// 节点和位置节点关系
        /// </summary>
        [EnumDescription("节点和位置节点关系")] [EnumMember] NodeLocationRef = 16,
        /// <summary>
        /// 节点数据传输关系
        /// </summary>
        [EnumDescription("节点数据传输关系")] [EnumMember] NodeDataLinkRef = 32,
        /// <summary>
        /// 节点电源控制关系
        /// </summary>
        [EnumDescription("节点电源控制关系")] [EnumMember] NodePowerSupplyRef = 64,
        /// <summary>
        /// 节点物理连接关系
        /// </summary>
        [EnumDescription("节点物理连接关系")] [EnumMember] NodePhysicalLinkRef = 128,
        /// <summary>
        /// 服务器节点
        /// </summary>
        [EnumDescription("服务器节点")] [EnumMember] ServerNodes = 256,
        /// <summary>
        /// CAN节点
        /// </summary>
        [EnumDescription("CAN节点")] [EnumMember] CANNodes = 512,
        /// <summary>
        /// IO控制节点
        /// </summary>
        [EnumDescription("IO控制节点")] [EnumMember] IOControlls = 1024,
        /// <summary>
        /// 音频视频解码器节点
        /// </summary>
        [EnumDescription("音频视频解码器节点")] [EnumMember] Codecs = 2048,
        /// <summary>
        /// 开关节点
        /// </summary>
        [EnumDescription("开关节点")] [EnumMember] Switches = 4096,
        /// <summary>
        /// 灯节点
        /// </summary>
        [EnumDescription("灯节点")] [EnumMember] Lights = 8192,
        /// <summary>
        /// 探测节点
        /// </summary>
        [EnumDescription("探测节点")] [EnumMember] MultiNodes = 16384,
        /// <summary>
        /// 摄像头节点
        /// </summary>
        [EnumDescription("摄像头节点")] [EnumMember] Cameraes = 32768,
        /// <summary>
        /// 喇叭节点
        /// </summary>
        [EnumDescription("喇叭节点")] [EnumMember] Speakers = 65536,
        /// <summary>
        /// 枚举翻译词典
        /// </summary>
        [EnumDescription("枚举翻译词典")] [EnumMember] EnumDisplay = 0x20000,
        /// <summary>
        /// 报警优先级相关
        /// </summary>
        [EnumDescription("报警优先级相关")] [EnumMember] AlarmPriority = 0x40000
    }
}
