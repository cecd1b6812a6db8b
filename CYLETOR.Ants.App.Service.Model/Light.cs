/*
 * Models a warning light node whose number and power state come from its PowerSwitch node. The
 * constructor sets NodeType to Light, and both NodeNumber and IsPowerON defer to the switch when
 * NeedPowerControl is set.
 */
using System;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    [DataContract]
    public class Light : IDNode
    {
        public Light()
        {
            this.NodeType = NodeType.Light;
        }


        /// <summary>
        /// 获取指示灯的编号
        /// </summary>
        /// <remarks>
        /// 指示灯属于简单节点，其硬件编号就是节点的通电端口，电源以指示灯的电源硬件编号进行统一管理。
        /// </remarks>
        public override int NodeNumber
        {
            get
            {
                // The number is read from PowerSwitch only when power control is configured;
                // otherwise reading NodeNumber throws NotSupportedException.
                if (NeedPowerControl)
                {
                    return this.PowerSwitch.NodeNumber;
                }
                else
                {
                    throw new NotSupportedException("Light 类型的节点目前在没有配置电源节点的情况下不支持Number");
                }
            }
            set
            {
                // Every set throws NotSupportedException, so a light's number can change only
                // through its PowerSwitch.
                throw new NotSupportedException("Light 类型的节点目前不支持设置Number，如果有必要，请设置其PowerSwitch的Number");
        }
        }

        public bool IsPowerON
        {
            get
            {
                // A light without power control is reported as always on.
                if (NeedPowerControl)
                {
                    return this.PowerSwitch.IsPowerON;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
