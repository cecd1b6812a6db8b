/*
 * Represents a dynamic defence zone. It holds identity, level, type and coordinates, lists of
 * cameras, speakers, lights and nodes that are created on first read, and a flag-style
 * DefenceZoneStatus. ApplyDeviceStatus and CancelZoneStatus set or clear status bits through
 * DefenceZoneStatusHelper, picking at most one flag from the alarm pair and one from the testing
 * pair per call. The IsInStatus overloads test a combination of flags, requiring either all of
 * them (AND) or any one (OR). Equality and hashing use Id alone, and a fixed Guid identifies the
 * unknown zone that IsUnknownZone checks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 设备防区（动态防区）实体对象
    /// </summary>
    /// <remarks>
    /// <para>一个设备防区包含若干节点</para>
    /// </remarks>
    [Serializable]
    [DataContract]
    public class DeviceDefenceZone
    {
        /// <summary>
        /// Read-only view of the fixed Guid below, which IsUnknownZone compares against.
        /// </summary>
        public static Guid UnknownZoneId { get { return unknownZoneId; } }

        static Guid unknownZoneId = new Guid("{9A476F7B-97C2-4470-88D6-5FD12D003878}");

        /// <summary>
        /// These backing lists stay null until their getters run; HasNodes reads the nodes field
        /// directly, so asking whether nodes exist does not allocate a list.
        /// </summary>
        private List<Camera> besideCameras;
        private List<Speaker> speakers;
        private List<Light> lights;
        private List<Node> nodes;

        /// <summary>
        /// Only Id is marked DataMember, so a data-contract serializer carries Id and none of the
        /// other properties.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 防区警戒级别
        /// </summary>
        public DefenceLevel DefenceLevel { get; set; }

        /// <summary>
        /// 防区类型
        /// </summary>
        public DefenceZoneType ZoneType { get; set; }

        /// <summary>
        /// 防区坐标：X
        /// </summary>
        public double GIS_X { get; set; }

        /// <summary>
        /// 防区坐标：Y
        /// </summary>
        public double GIS_Y { get; set; }

        /// <summary>
        /// 防区坐标：Z
        /// </summary>
        public double GIS_Z { get; set; }

        /// <summary>
        /// 防区状态集合
        /// </summary>
        public DefenceZoneStatus ZoneStatus { get; private set; }

        /// <summary>
        /// 主摄像头（排在首位的摄像头）
        /// </summary>
        public Camera MainCamera { get; set; }

        /// <summary>
        /// 防区附近的摄像头
        /// </summary>
        public List<Camera> BesideCameras
        {
            // Created on first read and reused afterwards, so the property never returns null and
            // callers add cameras straight into it.
            get
            {
                if (besideCameras == null)
                {
                    besideCameras = new List<Camera>();
                }

                return besideCameras;
            }
        }

        /// <summary>
        /// 广播喇叭集合
        /// </summary>
        public List<Speaker> Speakers
        {
            get
            {
                if (speakers == null)
                {
                    // Same create-on-first-read pattern as the other lists, written as an
                    // assignment inside the return.
                    return speakers = new List<Speaker>();
                }
                else
                    return speakers;
            }
        }

        /// <summary>
        /// 警示灯光集合
        /// </summary>
        public List<Light> Lights
        {
            get
            {
                if (lights == null)
                {
                    lights = new List<Light>();
                }

                return lights;
            }
        }

        /// <summary>
        /// 防区节点
        /// </summary>
        public List<Node> Nodes
        {
            get
            {
                if (nodes == null)
                {
                    nodes = new List<Node>();
                }

                return nodes;
            }
        }

        /// <summary>
        /// 父防区
        /// </summary>
        public CustomerDefenceZone ParentDefenceZone { get; set; }

        /// <summary>
        /// True only when Id equals the fixed unknown-zone Guid.
        /// </summary>
        public bool IsUnknownZone { get { return this.Id == unknownZoneId; } }

        /// <summary>
        /// 是否有某种类型的节点
        /// </summary>
        public bool HasNodes(NodeType nodeType)
        {
            // Checks the field first: when the list was never created or is empty there is nothing
            // to search, and calling Find on a null list would throw.
            if (!HasNodes())
                return false;

            // Find returns the first node of the requested type or null; only existence matters
            // here, so any match gives true.
            var nodeFinded = nodes.Find(p => p.NodeType == nodeType);

            return nodeFinded != null;
        }

        /// <summary>
        /// 是否有节点
        /// </summary>
        public bool HasNodes()
        {
            return !DataTypeHelper.IsListNullOrEmpty(this.nodes);
        }

        /// <summary>
        /// 拷贝防区状态
        /// </summary>
        /// <param name="status"></param>
        /// <remarks>
        /// <para>该方法会覆盖已有状态，建议在设置防区初始化时调用该方法。</para>
        /// </remarks>
        public void CopyZoneStatus(DefenceZoneStatus status)
        {
            // Replaces the whole status value, unlike ApplyDeviceStatus, which merges through the
            // helper; every flag held before is lost.
            this.ZoneStatus = status;
        }

        /// <summary>
        /// 拜读设备状态
        /// </summary>
        /// <param name="status">防区状态值可以用“逗号”分隔</param>
        public void ApplyDeviceStatus(DefenceZoneStatus status)
        {
            // The argument may combine several flags; each bool records whether one bit is present
            // so the rules below can choose among them.
            bool normal = (status & DefenceZoneStatus.Normal) != 0;
            bool alarm = (status & DefenceZoneStatus.Alarm) != 0;
            bool disalarm = (status & DefenceZoneStatus.Disalarm) != 0;
            bool inTesting = (status & DefenceZoneStatus.InTesting) != 0;
            bool notInTesting = (status & DefenceZoneStatus.NotInTesting) != 0;

            // Normal takes precedence: when it is present, the alarm and testing flags in the same
            // argument are ignored. For example, Normal | Alarm | InTesting applies only Normal.
            if (normal)
            {
                // 如果有设置正常，就直接设置
                this.ZoneStatus = DefenceZoneStatusHelper.ApplyStatus(
                        this.ZoneStatus,
                        DefenceZoneStatus.Normal
                    );
            }
            else
            {
                // Alarm 控制除法系统解除报警的状态，所以不能用来替代 Normal
                if (disalarm)
                {
                    // Disalarm is checked before Alarm, so Alarm | Disalarm applies only Disalarm.
                    this.ZoneStatus = DefenceZoneStatusHelper.ApplyStatus(
                        this.ZoneStatus, 
                        DefenceZoneStatus.Disalarm
                    );
                }
                else if (alarm)
                {
                    this.ZoneStatus = DefenceZoneStatusHelper.ApplyStatus(
                        this.ZoneStatus,
                        DefenceZoneStatus.Alarm
                    );
                }

                // The testing pair is handled separately from the alarm pair, so Alarm | InTesting
                // applies both; when InTesting and NotInTesting are both passed, only InTesting is
                // applied.
                if (inTesting)
                {
                    this.ZoneStatus = DefenceZoneStatusHelper.ApplyStatus(
                        this.ZoneStatus,
                        DefenceZoneStatus.InTesting
                    );
                }
                else if (notInTesting)
                {
                    this.ZoneStatus = DefenceZoneStatusHelper.ApplyStatus(
                        this.ZoneStatus,
                        DefenceZoneStatus.NotInTesting
                    );
                }
            }
        }

        /// <summary>
        /// 取消设备状态
        /// </summary>
        /// <param name="status">防区状态值可以用“逗号”分隔</param>
        public void CancelZoneStatus(DefenceZoneStatus status)
        {
            // Normal is not read here, so passing Normal alone cancels nothing. The precedence
            // matches ApplyDeviceStatus: Disalarm over Alarm, and InTesting over NotInTesting,
            // with the two pairs handled independently.
            bool alarm = (status & DefenceZoneStatus.Alarm) != 0;
            bool disalarm = (status & DefenceZoneStatus.Disalarm) != 0;
            bool inTesting = (status & DefenceZoneStatus.InTesting) != 0;
            bool notInTesting = (status & DefenceZoneStatus.NotInTesting) != 0;

            // Alarm 控制除法系统解除报警的状态，所以不能用来替代 Normal
            if (disalarm)
            {
                this.ZoneStatus = DefenceZoneStatusHelper.CancelStatus(
                    this.ZoneStatus,
                    DefenceZoneStatus.Disalarm
                );
            }
            else if (alarm)
            {
                this.ZoneStatus = DefenceZoneStatusHelper.CancelStatus(
                    this.ZoneStatus,
                    DefenceZoneStatus.Alarm
                );
            }

            if (inTesting)
            {
                this.ZoneStatus = DefenceZoneStatusHelper.CancelStatus(
                    this.ZoneStatus,
                    DefenceZoneStatus.InTesting
                );
            }
            else if (notInTesting)
            {
                this.ZoneStatus = DefenceZoneStatusHelper.CancelStatus(
                    this.ZoneStatus,
                    DefenceZoneStatus.NotInTesting
                );
            }
        }

        /// <summary>
        /// 是否包含某状态
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool IsInStatus(DefenceZoneStatus status)
        {
            // Uses the zone's current status with the all-flags (AND) rule of the two-argument
            // static overload.
            return IsInStatus(this.ZoneStatus, status);
        }

        /// <summary>
        /// 是否包含某状态
        /// </summary>
        /// <param name="status"></param>
        /// <param name="allMatching">是否要完全匹配</param>
        /// <returns></returns>
        public bool IsInStatus(DefenceZoneStatus status, bool allMatching)
        {
            // Passes the zone's current status to the static overload, which chooses AND or OR
            // from allMatching.
            return IsInStatus(this.ZoneStatus, status, allMatching);
        }

        /// <summary>
        /// 是否包含某状态
        /// </summary>
        /// <param name="totalStatus"></param>
        /// <param name="checkedStatus"></param>
        /// <returns></returns>
        public static bool IsInStatus(DefenceZoneStatus totalStatus, DefenceZoneStatus checkedStatus)
        {
            // Requested flags are tested in a fixed order: Normal, Alarm, Disalarm, InTesting,
            // NotInTesting. After the first test sets checking, a later flag is tested only while
            // result is still true, so one failure sticks and the answer is true only when every
            // requested flag is present. For example, checked = Alarm | InTesting against total =
            // Alarm gives Alarm true, then InTesting false, so the result is false.
            bool normal = (checkedStatus & DefenceZoneStatus.Normal) != 0;
            bool alarm = (checkedStatus & DefenceZoneStatus.Alarm) != 0;
            bool disalarm = (checkedStatus & DefenceZoneStatus.Disalarm) != 0;
            bool inTesting = (checkedStatus & DefenceZoneStatus.InTesting) != 0;
            bool notInTesting = (checkedStatus & DefenceZoneStatus.NotInTesting) != 0;

            // If checkedStatus holds none of the five flags, nothing is tested and the method
            // returns false.
            bool result = false;
            bool checking = false;

            if (normal)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.Normal);
                checking = true;
            }

            if (checking && result && alarm)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.Alarm);
                checking = true;
            }
            else if (!checking && alarm)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.Alarm);
                checking = true;
            }

            if (checking && result && disalarm)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.Disalarm);
                checking = true;
            }
            else if (!checking && disalarm)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.Disalarm);
                checking = true;
            }

            if (checking && result && inTesting)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.InTesting);
                checking = true;
            }
            else if (!checking && inTesting)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.InTesting);
                checking = true;
            }

            if (checking && result && notInTesting)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.NotInTesting);
                checking = true;
            }
            else if (!checking && notInTesting)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.NotInTesting);
                checking = true;
            }

            return result;
        }

        /// <summary>
        /// 是否包含某状态
        /// </summary>
        /// <param name="totalStatus"></param>
        /// <param name="checkedStatus"></param>
        /// <param name="allMatching">是否要所有的状态都要完全匹配</param>
        /// <returns></returns>
        public static bool IsInStatus(DefenceZoneStatus totalStatus, DefenceZoneStatus checkedStatus, bool allMatching)
        {
            // With allMatching true the AND overload decides; otherwise the same sequence runs as
            // an OR.
            if (allMatching)
                return IsInStatus(totalStatus, checkedStatus);

            bool normal = (checkedStatus & DefenceZoneStatus.Normal) != 0;
            bool alarm = (checkedStatus & DefenceZoneStatus.Alarm) != 0;
            bool disalarm = (checkedStatus & DefenceZoneStatus.Disalarm) != 0;
            bool inTesting = (checkedStatus & DefenceZoneStatus.InTesting) != 0;
            bool notInTesting = (checkedStatus & DefenceZoneStatus.NotInTesting) != 0;

            bool result = false;
            bool checking = false;

            if (normal)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.Normal);
                checking = true;
            }

            // Once any requested flag matches, result stays true and later flags are skipped, so a
            // flag is tested only after every earlier one failed. For example, checked = Alarm |
            // InTesting against total = InTesting tests Alarm (false), then InTesting (true),
            // giving true. A checkedStatus with none of the flags again returns false.
            if (checking && !result && alarm)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.Alarm);
                checking = true;
            }
            else if (!checking && alarm)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.Alarm);
                checking = true;
            }

            if (checking && !result && disalarm)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.Disalarm);
                checking = true;
            }
            else if (!checking && disalarm)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.Disalarm);
                checking = true;
            }

            if (checking && !result && inTesting)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.InTesting);
                checking = true;
            }
            else if (!checking && inTesting)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.InTesting);
                checking = true;
            }

            if (checking && !result && notInTesting)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.NotInTesting);
                checking = true;
            }
            else if (!checking && notInTesting)
            {
                result = DefenceZoneStatusHelper.InStatus(totalStatus, DefenceZoneStatus.NotInTesting);
                checking = true;
            }

            return result;
        }

        /// <summary>
        /// 克隆一个防区对象并且保留一小部分属性
        /// </summary>
        /// <returns></returns>
        public DeviceDefenceZone CloneSimple()
        {
            // Activator builds an instance of the runtime type, so a derived zone clones as the
            // same derived type; that type needs a public parameterless constructor. Only Id and
            // DefenceLevel are copied, and the lists, status, coordinates and parent stay at their
            // defaults.
            Type t = this.GetType();
            DeviceDefenceZone result = Activator.CreateInstance(t) as DeviceDefenceZone;

            result.Id = this.Id;
            result.DefenceLevel = this.DefenceLevel;

            return result;
        }

        /// <summary>
        /// Zones, including derived ones, are equal when their Ids match, whatever their other
        /// values; GetHashCode uses the same Id so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            DeviceDefenceZone zone = obj as DeviceDefenceZone;

            if (zone != null)
            {
                return zone.Id == this.Id;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }
}
