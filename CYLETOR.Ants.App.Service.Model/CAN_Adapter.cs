/*
 * An IPNode whose constructor sets NodeType to CAN, adding no other members.
 */
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    [DataContract]
    public class CAN_Adapter : IPNode
    {
        public CAN_Adapter()
        {
            this.NodeType = NodeType.CAN;
        }
    }
}
