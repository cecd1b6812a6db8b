/*
 * Control box that groups node devices under one identity. Only Id is a data member, so code,
 * name, comment and the node list stay local to the process.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 设备控制箱
    /// </summary>
    /// <remarks>
    /// 一般一个控制箱含有若干个摄像机、拾音器、探头等设备。
    /// 每个设备有自己的IP地址，但却有同一个数字信号端口和控制继电器的控制对象:
    /// 这样做的目的是，视频报警的时候可以就近调用监视摄像，监视点的拾音器、或者摄像机的图像上传和存储，
    /// 避免了到中心端口驱动继电器而等待摄像机开启的缺点
    /// </remarks>
    [DataContractAttribute()]
    public class DeviceControlBox
    {
        private List<Node> nodes;

        /// <summary>
        /// 节点Id
        /// </summary>
        [DataMemberAttribute()]
        public Guid Id { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// 所含的节点列表设备
        /// </summary>
        public List<Node> Nodes
        {
            // Getter-only and created on first read, so the list is never null and callers fill it
            // through Add rather than replacing it.
            get
            {
                if (nodes == null)
                {
                    nodes = new List<Node>();
                }
                return nodes;
            }
        }
    }
}
