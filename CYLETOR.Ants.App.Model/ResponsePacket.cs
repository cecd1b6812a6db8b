/*
 * Response message contract holding two Guids, a command type, a timestamp and a payload stored as
 * a serialized string.
 */
using System;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// Socket接收信息结构
    /// </summary>
    [DataContract, Serializable]
    public class ResponsePacket
    {

        /// <summary>
        /// The explicit Order values fix the serialized member order to the order listed here.
        /// </summary>
        [DataMember(Order = 1)]
        public Guid serialNbr { get; set; }
        [DataMember(Order = 2)]
        public Guid serialNbrRsp { get; set; }
        [DataMember(Order = 3)]
        public ReqCmdType cmdType { get; set; }
        [DataMember(Order = 4)]
        public DateTime timeStamp { get; set; }
        [DataMember(Order = 5)]
        public string serializeData { get; set; }
    }
}
