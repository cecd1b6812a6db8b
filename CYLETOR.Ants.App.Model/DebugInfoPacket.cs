/*
 * Data contract that carries a debug message text and its DebugType.
 */
using System;
using System.Runtime.Serialization;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// Socket接收信息结构
    /// </summary>
    [DataContract, Serializable]
    public class DebugInfoPacket
    {

        /// <summary>
        /// With no Order set, data contract serialization sorts these members alphabetically.
        /// </summary>
        [DataMember]
        public string strMsg { get; set; }
        [DataMember]
        public DebugType type { get; set; }
    }
}
