/*
 * Models monitored devices as a Node hierarchy in which IDNode and IPNode constructors fix the
 * category and DNNode and Computer also fix a NodeType. NodeStatus is a DeviceStatus flag set that
 * only CopyDeviceStatus, ApplyDeviceStatus and CancelDeviceStatus change. The instance IsInStatus
 * overloads pass NodeStatus to the static ones, which ApplyDeviceStatus also uses to skip flags
 * already present. Link trees and anchor points are created lazily, and identity is GlobalId plus
 * runtime type, which Equals, GetHashCode and CloneSimple rely on.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// Only GlobalId is a data member here, so DataContractSerializer carries the ID and drops
    /// title, type, status, links and power switch; KnownType lets IPNode and IDNode instances
    /// travel where a Node is declared.
    /// </summary>
    [Serializable]
    [KnownType(typeof(IPNode))]
    [KnownType(typeof(IDNode))]
    [DataContract]
    public class Node
    {
        /// <summary>
        /// Both link fields start null and are only filled by the DataLink and PhysicalLink
        /// getters, so read them through those properties.
        /// </summary>
        NodeTreeRelation dataLink;

        NodeTreeRelation physicalLink;

        List<AnchorPoint> anchorPoints;

        [DataMember]
        public Guid GlobalId { get; set; }

        /// <summary>
        /// With an internal setter, CoreNodeId is read-only outside this assembly, and Validate
        /// rejects a node whose value is null or Guid.Empty.
        /// </summary>
        public Guid? CoreNodeId { get; internal set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        /// <value></value>
        public virtual string Code { get; set; }

        public string Title { get; set; }

        public NodeType NodeType { get; set; }

        public DeviceStatus NodeStatus { get; private set; }

        public NodeTypeCategory NodeTypeCategory { get; set; }

        public DeviceDefenceZone BelongsToDefenceZone { get; set; }

        /// <summary>
        /// 电源开关
        /// </summary>
        /// <value></value>
        public PowerSwitch PowerSwitch { get; set; }

        /// <summary>
        /// True only when a PowerSwitch is set, it has a physical-link parent, and both the switch
        /// and that parent have a non-empty GlobalId; a switch with a GlobalId but no physical
        /// parent gives false.
        /// </summary>
        public bool NeedPowerControl
        {
            get
            {
                if (PowerSwitch != null && PowerSwitch.PhysicalLinkParent != null
                    && PowerSwitch.PhysicalLinkParent.GlobalId != Guid.Empty
                    && PowerSwitch.GlobalId != Guid.Empty)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// True for IntelligentVideo and Multi_Node; since the DNNode constructor sets Multi_Node,
        /// every DNNode qualifies unless NodeType is reassigned.
        /// </summary>
        public bool IsAlarmSignalProvider
        {
            get
            {
                if (NodeType == NodeType.IntelligentVideo || NodeType == NodeType.Multi_Node)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Overwrites the whole flag set in one step, bypassing the pairing rules and change list
        /// of ApplyDeviceStatus.
        /// </summary>
        public void CopyDeviceStatus(DeviceStatus status)
        {
            //上下文
            NodeStatus = status;
        }

        /// <summary>
        /// Merges flags into NodeStatus through DeviceStatusHelper.ApplyStatus and returns only
        /// those it added, in the order abnormal/normal, disable/enable, unknown. A flag that
        /// IsInStatus already finds on the node is neither reapplied nor returned.
        /// </summary>
        public DeviceStatus[] ApplyDeviceStatus(DeviceStatus status)
        {
            var deviceStatusList = new List<DeviceStatus>();

            //正常与异常，只能同存1个
            var normal = (status & DeviceStatus.Normal) != 0;
            var abnormal = (status & DeviceStatus.Abnormal) != 0;
            // The if/else-if applies at most one of Abnormal and Normal per call, and the abnormal
            // branch wins when both tests hold.
            if (abnormal)
            {
                if (!IsInStatus(DeviceStatus.Abnormal))
                {
                    NodeStatus = DeviceStatusHelper.ApplyStatus(NodeStatus, DeviceStatus.Abnormal);
                    deviceStatusList.Add(DeviceStatus.Abnormal);
                }
            }
            else if (normal)
            {
                if (!IsInStatus(DeviceStatus.Normal))
                {
                    NodeStatus = DeviceStatusHelper.ApplyStatus(NodeStatus, DeviceStatus.Normal);
                    deviceStatusList.Add(DeviceStatus.Normal);
                }
            }


            //启用与禁用，只能同存1个
            var enable = (status & DeviceStatus.Enable) != 0;
            var disable = (status & DeviceStatus.Disable) != 0;
            // Same pairing for Disable and Enable: the disable branch wins, so one call never
            // applies both.
            if (disable)
            {
                if (!IsInStatus(DeviceStatus.Disable))
                {
                    NodeStatus = DeviceStatusHelper.ApplyStatus(NodeStatus, DeviceStatus.Disable);
                    deviceStatusList.Add(DeviceStatus.Disable);
                }
            }
            else if (enable)
            {
                if (!IsInStatus(DeviceStatus.Enable))
                {
                    NodeStatus = DeviceStatusHelper.ApplyStatus(NodeStatus, DeviceStatus.Enable);
                    deviceStatusList.Add(DeviceStatus.Enable);
                }
            }

            //未知的优先级最低，因为一旦有状态时，未知状态会自动删除
            var unknow = (status & DeviceStatus.Unknown) != 0;
            // Unknown is only considered when neither the abnormal nor the disable test held, so
            // it is never added in the same call as either of them.
            if (!(abnormal || disable) && unknow)
            {
                if (!IsInStatus(DeviceStatus.Unknown))
                {
                    NodeStatus = DeviceStatusHelper.ApplyStatus(NodeStatus, DeviceStatus.Unknown);
                    deviceStatusList.Add(DeviceStatus.Unknown);
                }
            }

            return deviceStatusList.ToArray();
        }

        /// <summary>
        /// Removes flags through DeviceStatusHelper.CancelStatus in three steps: the
        /// Abnormal/Normal pair, then Disable/Enable, then Unknown. Unlike ApplyDeviceStatus, it
        /// neither checks the current state first nor reports what it removed.
        /// </summary>
        public void CancelDeviceStatus(DeviceStatus status)
        {
            //检查UnKnown的优先级最高，但通常不可撤消
            var unknow = (status & DeviceStatus.Unknown) != 0;
            var normal = (status & DeviceStatus.Normal) != 0;
            var abnormal = (status & DeviceStatus.Abnormal) != 0;
            var enable = (status & DeviceStatus.Enable) != 0;
            var disable = (status & DeviceStatus.Disable) != 0;

            //先撤消低级，再撤消高级
            if (abnormal)
                NodeStatus = DeviceStatusHelper.CancelStatus(NodeStatus, DeviceStatus.Abnormal);
            else if (normal)
                NodeStatus = DeviceStatusHelper.CancelStatus(NodeStatus, DeviceStatus.Normal);

            //可选状态的优先级更高
            if (disable)
                NodeStatus = DeviceStatusHelper.CancelStatus(NodeStatus, DeviceStatus.Disable);
            else if (enable)
                NodeStatus = DeviceStatusHelper.CancelStatus(NodeStatus, DeviceStatus.Enable);

            //最后撤消优先级最高的未知
            if (unknow)
                NodeStatus = DeviceStatusHelper.CancelStatus(NodeStatus, DeviceStatus.Unknown);
        }

        /// <summary>
        /// 判断是否在给定的状态内
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        /// <remarks>
        /// 在检用状态时，若状态同时存在互斥的多个状态，以高优先级为准
        /// 状态优先级从高到低
        ///   Unknown > Abnormal > Normal > Disable > Enable
        ///
        /// 当被检查的状态
        /// ----------------------------------------
        /// Unknown 包含在NodeStatus之中，以Unknown为准
        /// Abnormal 其它状态不存在，以Abnormal为准
        /// Disable 其它状态不存在，以Disable为准
        /// 正常与异常只能同时存在一个，正常与异常以异常为准
        /// 启用与禁用只能同时存在一个，启用与禁用以禁用为准
        /// </remarks>
        public bool IsInStatus(DeviceStatus status)
        {
            // Delegates to the static overload that requires every selected status to match, using
            // the node's current NodeStatus.
            return IsInStatus(NodeStatus, status);
        }

        /// <summary>
        /// 判断是指定的状态是否与已知状态匹配
        /// </summary>
        /// <param name="status">检查状态</param>
        /// <param name="allMatching">是否各个状态全匹配</param>
        /// <returns></returns>
        public bool IsInStatus(DeviceStatus status, bool allMatching)
        {
            return IsInStatus(NodeStatus, status, allMatching);
        }

        /// <summary>
        /// 判断指定的设备状态在指定的状态中
        /// </summary>
        /// <param name="totalStatus">已知状态</param>
        /// <param name="checkedStatus">待检查的状态</param>
        /// <returns></returns>
        public static bool IsInStatus(DeviceStatus totalStatus, DeviceStatus checkedStatus)
        {
            //检查UnKnown的优先级最高
            var unknow = (checkedStatus & DeviceStatus.Unknown) != 0;
            // Each selected flag is tested against totalStatus with DeviceStatusHelper.InStatus,
            // in the order Unknown, Normal, Abnormal, Enable, Disable. After the first test that
            // returns false, the guard !(hasCheck && result == false) skips every later test. The
            // answer is therefore true only when every selected test passes, and false when none
            // is selected.
            var normal = (checkedStatus & DeviceStatus.Normal) != 0;
            var abnormal = (checkedStatus & DeviceStatus.Abnormal) != 0;
            var enable = (checkedStatus & DeviceStatus.Enable) != 0;
            var disable = (checkedStatus & DeviceStatus.Disable) != 0;
            var result = false;
            var hasCheck = false;//是否已经检查一种状态
            if (unknow)
            {
                result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Unknown);
                hasCheck = true;
            }

            //1.若顶层状态没有未知时，只能是已知状态
            if (!(hasCheck && result == false)
                && normal) //不能为真或还没有检查出结果
            {
                result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Normal);
                hasCheck = true;
            }
            else if (!hasCheck && normal)
            {
                result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Normal);
                hasCheck = true;
            }

            if (!(hasCheck && result == false)
                && abnormal)
            {
                result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Abnormal);
                hasCheck = true;
            }
            else if (!hasCheck && abnormal)
            {
                result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Abnormal);
                hasCheck = true;
            }

            if (!(hasCheck && result == false)
                && enable)
            {
                result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Enable);
                hasCheck = true;
            }
            else if (!hasCheck && enable)
            {
                result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Enable);
                hasCheck = true;
            }

            if (!(hasCheck && result == false) && disable)
            {
                result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Disable);
                hasCheck = true;
            }
            else if (!hasCheck && disable)
            {
                result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Disable);
                hasCheck = true;
            }
            return result;
        }

        /// <summary>
        /// 判断指定的设备状态在指定的状态中
        /// </summary>
        /// <param name="totalStatus">已知状态</param>
        /// <param name="checkedStatus">待检查的状态</param>
        /// <param name="allMatching">是否匹配全部状态，false表示只匹配其中一种状态</param>
        /// <returns></returns>
        public static bool IsInStatus(DeviceStatus totalStatus, DeviceStatus checkedStatus, bool allMatching)
        {
            // With allMatching true this defers to the all-match overload. Otherwise the same
            // ordered tests run under the guard !(hasCheck && result), which skips later tests
            // once one succeeds, giving true when any selected status is found.
            if (allMatching)
                return IsInStatus(totalStatus, checkedStatus);
            else
            {
                //检查UnKnown的优先级最高
                var unknow = (checkedStatus & DeviceStatus.Unknown) != 0;
                var normal = (checkedStatus & DeviceStatus.Normal) != 0;
                var abnormal = (checkedStatus & DeviceStatus.Abnormal) != 0;
                var enable = (checkedStatus & DeviceStatus.Enable) != 0;
                var disable = (checkedStatus & DeviceStatus.Disable) != 0;
                // Starts false, so a checkedStatus that selects none of the five flags returns
                // false here too.
                var result = false;
                var hasCheck = false;
                if (unknow)
                {
                    result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Unknown);
                    hasCheck = true;
                }

                //1.若顶层状态没有未知时，只能是已知状态
                if (!(hasCheck && result) && normal)
                {
                    result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Normal);
                    hasCheck = true;
                }
                else if (!hasCheck && normal)
                {
                    result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Normal);
                    hasCheck = true;
                }

                if (!(hasCheck && result) && abnormal)
                {
                    result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Abnormal);
                    hasCheck = true;
                }
                else if (!hasCheck && abnormal)
                {
                    result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Abnormal);
                    hasCheck = true;
                }

                if (!(hasCheck && result) && enable)
                {
                    result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Enable);
                    hasCheck = true;
                }
                else if (!hasCheck && enable)
                {
                    result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Enable);
                    hasCheck = true;
                }

                if (!(hasCheck && result) && disable)
                {
                    result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Disable);
                    hasCheck = true;
                }
                else if (!hasCheck && disable)
                {
                    result = DeviceStatusHelper.InStatus(totalStatus, DeviceStatus.Disable);
                    hasCheck = true;
                }
                return result;
            }
        }

        /// <summary>
        /// Created on first read and named "DataLink", so this never returns null, even after
        /// DataContract deserialization, which skips constructors and leaves the field null;
        /// reading IsDataLinkRoot also forces creation.
        /// </summary>
        public NodeTreeRelation DataLink
        {
            get
            {
                if (dataLink == null)
                {
                    dataLink = new NodeTreeRelation(this, "DataLink");
                }
                return dataLink;
            }
        }

        /// <summary>
        /// 数据链路中是否是根节点
        /// </summary>
        public bool IsDataLinkRoot
        {
            get
            {
                return DataLink.Parent == null;
            }
        }

        public NodeTreeRelation PhysicalLink
        {
            get
            {
                if (physicalLink == null)
                {
                    physicalLink = new NodeTreeRelation(this, "PhysicalLink");
                }
                return physicalLink;
            }
        }
        /// <summary>
        /// 物理链路中是否是根节点
        /// </summary>
        public bool IsPhysicalLinkRoot
        {
            get
            {
                return PhysicalLink.Parent == null;
            }
        }
        /// <summary>
        /// 控制盒
        /// </summary>
        /// <remarks></remarks>
        public DeviceControlBox ControlBox { get; set; }

        /// <summary>
        /// Getter-only and created on first read, so callers add to the returned list instead of
        /// replacing it; it is not a data member and comes back empty after DataContract
        /// deserialization.
        /// </summary>
        public List<AnchorPoint> AnchorPoints
        {
            get
            {
                if (anchorPoints == null)
                {
                    anchorPoints = new List<AnchorPoint>();
                }
                return anchorPoints;
            }
        }

        /// <summary>
        /// 验证节点
        /// </summary>
        /// <returns></returns>
        public virtual bool Validate()
        {
            // The base check passes only when CoreNodeId has a value other than Guid.Empty; a
            // CloneSimple copy passes exactly when its source does, because CoreNodeId is copied.
            if (!this.CoreNodeId.HasValue)
            {
                return false;
            }
            if (this.CoreNodeId.Value.Equals(Guid.Empty))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Equal only for the same runtime type and GlobalId, so an IDNode and a DNNode that share
        /// a GlobalId differ, and two nodes of one type both left at Guid.Empty count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var node = obj as Node;
            if (node == null)
                return false;
            if (node.GetType() != this.GetType())
                return false;

            return GlobalId == node.GlobalId;
        }

        /// <summary>
        /// Hashes GlobalId alone, matching Equals; GlobalId is settable, so changing it while the
        /// node is in a HashSet or is a dictionary key leaves it filed under the old hash.
        /// </summary>
        public override int GetHashCode()
        {
            return GlobalId.GetHashCode();
        }

        /// <summary>
        /// Creates the runtime type through its public parameterless constructor and copies only
        /// GlobalId, CoreNodeId, NodeTypeCategory and NodeType, which override the constructor
        /// defaults. Status, links, power switch and anchor points stay at defaults, yet the copy
        /// still equals the source.
        /// </summary>
        public Node CloneSimple()
        {
            var type = this.GetType();
            var newNode = Activator.CreateInstance(type) as Node;
            newNode.GlobalId = this.GlobalId;
            newNode.CoreNodeId = this.CoreNodeId;
            newNode.NodeTypeCategory = NodeTypeCategory;
            newNode.NodeType = NodeType;
            return newNode;
        }
    }

    /// <summary>
    /// KnownType lets DataContractSerializer accept PowerSwitch, Camera, Light, Speaker and DNNode
    /// instances where an IDNode is declared; NodeNumber is the only data member added here.
    /// </summary>
    [Serializable]
    [KnownType(typeof(PowerSwitch))]
    [KnownType(typeof(Camera))]
    [KnownType(typeof(Light))]
    [KnownType(typeof(Speaker))]
    [KnownType(typeof(DNNode))]
    [DataContract]
    public class IDNode : Node
    {
        public IDNode()
        {
            this.NodeTypeCategory = NodeTypeCategory.IDNode;
        }

        /// <summary>
        /// 节点编号
        /// </summary>
        /// <remarks>
        /// 在物理链路中，节点编号在各分段中可以重复；
        /// 但在数据链路中，节点编号是全局的, 须唯一
        /// </remarks>
        [DataMember]
        public virtual int NodeNumber { get; set; }

        /// <summary>
        /// 物理意义上的父设备
        /// </summary>
        public virtual IPNode PhysicalLinkParent
        {
            get
            {
                // The as cast returns null both for a root and for a parent that is not an IPNode,
                // so null alone does not tell the two apart.
                return PhysicalLink.Parent as IPNode;
            }
        }

        public virtual IPNode DataLinkParent
        {
            get
            {
                return DataLink.Parent as IPNode;
            }
        }
    }

    [Serializable]
    [DataContract]
    public class DNNode : IDNode
    {
        /// <summary>
        /// The IDNode constructor runs first and sets the IDNode category, then this sets
        /// Multi_Node, which makes IsAlarmSignalProvider true.
        /// </summary>
        public DNNode()
        {
            this.NodeType = NodeType.Multi_Node;
        }
    }

    [Serializable]
    [KnownType(typeof(Computer))]
    [KnownType(typeof(DigitalIOController))]
    [KnownType(typeof(CAN_Adapter))]
    [KnownType(typeof(AudioVideoCodec))]
    [DataContract]
    public class IPNode : Node
    {
        /// <summary>
        /// Fixes the IPNode category; IPAddress carries no DataMember, so DataContractSerializer
        /// does not transmit it.
        /// </summary>
        public IPNode()
        {
            this.NodeTypeCategory = NodeTypeCategory.IPNode;
        }

        public string IPAddress { get; set; }
    }

    [DataContract]
    [Serializable]
    public class Computer : IPNode
    {
        public Computer()
        {
            this.NodeType = NodeType.Server;
        }
    }
}
