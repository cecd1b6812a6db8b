/*
 * Enumerations exchanged over a data-contract boundary; each value is marked as an enum member, so
 * DataContractSerializer writes it by name and renaming a member changes the wire format.
 */
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Runtime.Serialization;


namespace CYLETOR.Ants.App.Service.Model
{
    #region "remote classes"

    [DataContract]
    public enum NodeType
    {
        /// <summary>
        /// Unknown is pinned to 0, so an unset NodeType reads as Unknown; later members count up
        /// from it, e.g. Router = 1, Camera = 9.
        /// </summary>
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Router,
        [EnumMember]
        Server,
        [EnumMember]
        CAN,
        [EnumMember]
        ioLogic,
        [EnumMember]
        ICPCON,
        [EnumMember]
        IntelligentVideo,
        [EnumMember]
        VerintAudioCodec,      
        [EnumMember]
        Speaker,
        [EnumMember]
        Camera,
        [EnumMember]
        Switch,
        [EnumMember]
        Light,
        [EnumMember]
        Multi_Node,
    }

    [DataContract]
    public enum NodeTypeCategory
    {
        /// <summary>
        /// The same default-to-Unknown rule applies here: IPNode = 1, IDNode = 2.
        /// </summary>
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        IPNode,
        [EnumMember]
        IDNode,
    }

    [DataContract]
    public enum ReceiveAlarmAction
    {
        /// <summary>
        /// No values are given, so Abandon is 0 and is what an unset field holds.
        /// </summary>
        [EnumMember]
        Abandon,
        [EnumMember]
        Update,
        [EnumMember]
        New
    }

    [DataContract]
    public enum NvrErrorReason
    {
        [EnumMember]
        NoError,
        [EnumMember]
        ApplicationError,
        [EnumMember]
        SDKGeneralCallError,
        [EnumMember]
        ServerNotExist,
        [EnumMember]
        AlreadyLogged,
        [EnumMember]
        LogginFailure
    }


    #endregion
}

namespace CYLETOR.Ants.App.Service.Model.Security
{
    [DataContract]
    public enum ClientType
    {
        [EnumMember]
        Monitor,
        [EnumMember]
        Management
    }
}
