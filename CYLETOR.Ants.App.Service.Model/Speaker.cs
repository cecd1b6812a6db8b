/*
 * Speaker node whose number and power state are taken from its PowerSwitch when NeedPowerControl
 * is set.
 */
using System;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 扬声器
    /// </summary>
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class Speaker : IDNode
    {
        public Speaker()
        {
            NodeType = Service.Model.NodeType.Speaker;
        }

        /// <summary>
        /// 获取该节点编号
        /// </summary>
        public override int NodeNumber
        {
            // With power control, the switch's number is returned, so a speaker shares its
            // switch's number. Without power control the getter throws NotSupportedException, so
            // callers check NeedPowerControl first.
            get
            {
                if (NeedPowerControl)
                {
                    // 设计目的是先去除电源控制节点的限制编号，以便避免编号冲突，
                    return PowerSwitch.NodeNumber;
                }
                else
                {
                    throw new System.NotSupportedException("Speaker 类型的节点目前在没有配置电源节点的情况下不支持 Number");
                }
            }

            set
            {
                throw new System.NotSupportedException("Speaker 类型的节点目前不支持设置 Number，如果有必要，请设置其 PowerSwitch 的 Number");
            }
        }

        /// <summary>
        /// 是否通电
        /// </summary>
        public bool IsPowerON 
        {
            get 
            {
                // A speaker without power control is treated as always powered.
                if (NeedPowerControl)
                {
                    return PowerSwitch.IsPowerON;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
