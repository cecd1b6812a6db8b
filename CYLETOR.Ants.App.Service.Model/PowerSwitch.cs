/*
 * Switch node whose IsPowerON flag is the power state that Speaker reports, and which lists the
 * nodes it powers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 电源开关
    /// </summary>
    /// <remarks>
    /// 电源开关作为一个节点是典型的控制节点，它可以控制下级很多设备的电源开关。增加这个节点，可以方便管理和操作
    /// </remarks>
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class PowerSwitch : IDNode
    {
        /// <summary>
        /// 电源开关的类型
        /// </summary>
        public PowerSwitch()
        {
            NodeType = Service.Model.NodeType.Switch;
        }

        /// <summary>
        /// 是否供电
        /// </summary>
        public bool IsPowerON { get; set; }

        /// <summary>
        /// 电源控制下级的电源节点
        /// </summary>
        /// <remarks>如 摄像机，扬声器等，需要电源管理的节点</remarks>
        private List<Node> electrictNodes;

        /// <summary>
        /// Created on first read, with no setter and no data-member attribute, so the powered-node
        /// list is never null and is not serialized.
        /// </summary>
        public List<Node> ElectrictNodes
        {
            get
            {
                if (electrictNodes == null)
                {
                    electrictNodes = new List<Node>();
                }
                return electrictNodes;
            }
        }
    }
}
