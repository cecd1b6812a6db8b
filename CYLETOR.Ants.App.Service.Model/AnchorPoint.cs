/*
 * Describes a node the interface can locate, holding an id, descriptive text and a list of related
 * nodes. Only Id carries DataMember, so a data-contract serializer transmits Id alone.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 锚点，是指能作为软件界面定位的节点，比如某个设备节点
    /// </summary>
    [DataContract]
    public class AnchorPoint
    {
        /// <summary>
        /// 节点的Id
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string Name { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// 该节点当前用于定位的其他节点
        /// </summary>
        public List<Node> Nodes 
        { 
            get
            {
                // Nodes has no setter; the list is created on first read, so it never returns
                // null, even after deserialization leaves the field empty, and callers add to it
                // directly.
                if(nodes == null)
                {
                    nodes = new List<Node>();
                }

                return nodes;
            }
        }

        List<Node> nodes;
    }
}
