/*
 * A request message that can be serialized both as a WCF data contract, with members in a fixed
 * order from one to four, and through the binary Serializable mechanism.
 */
using System;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Model
{
    [Serializable()]
    [DataContract]
    public class RequestPacket
    {
        [DataMember(Order = 1)]
        public Guid serialNbr { get; set; }
        [DataMember(Order = 2)]
        public ReqCmdType cmdType { get; set; }
        [DataMember(Order = 3)]
        public string appendArg { get; set; }
        [DataMember(Order = 4)]
        public DateTime timeStamp { get; set; }


    }
}
