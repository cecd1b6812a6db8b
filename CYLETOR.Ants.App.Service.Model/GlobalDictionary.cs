/*
 * Keeps the dictionary tables in one DataSet and turns their rows into linked object lists for
 * alarms, defence zones, devices, topology and user security. The nested classes give each table's
 * name, its column names and, for most, its position. Tables arrive either all at once through
 * ChangeTablesName, which names them by position, or one group at a time through GetDataItems and
 * FillDataItems while MoveNextDataItem walks ItemsSequence. Analyse then maps the tables in a
 * fixed order, because later mappings look up objects built by earlier ones. The simulation
 * methods edit rows only, so mapped objects see those edits on the next Analyse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// The nested abstract classes hold only constants and are never instantiated. The outer class
    /// holds the data set, the object lists mapped from it, and the cursor used for step-wise
    /// loading. Everything except the cursor is rebuilt from dictionaryDataSet each time Analyse
    /// runs.
    /// </summary>
    public class GlobalDictionary
    {
        /// <summary>
        /// TableIndex 0 means the role table must be the first table in the set passed to
        /// ChangeTablesName. After renaming, every other member finds the table by TableName rather
        /// than by position.
        /// </summary>
        public abstract class RoleTable
        {
            internal const int TableIndex = 0;
            /// <summary>表示一个数据表，用于存储角色信息。</summary>
            public const string TableName = "RoleTable";

            /// <summary>角色标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>角色名称。</summary>
            public const string NameColumnName = "Name";

            /// <summary>备注。</summary>
            public const string CommentsColumnName = "Comments";

            /// <summary>是否有效。</summary>
            public const string EnableColumnName = "Enable";

            /// <summary>排序号。</summary>
            public const string SortIndexColumnName = "SortIndex";
        }

        /// <summary>
        /// Has the same five columns as RoleTable (Id, Name, Comments, Enable, SortIndex).
        /// DatamappingModule reads all five into a Module.
        /// </summary>
        public abstract class ModuleTable
        {
            public const int TableIndex = 1;
            /// <summary>表示一个数据表，用于存储模块信息。</summary>
            public const string TableName = "ModuleTable";

            /// <summary>模块标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>模块名称。</summary>
            public const string NameColumnName = "Name";

            /// <summary>备注。</summary>
            public const string CommentsColumnName = "Comments";

            /// <summary>是否有效。</summary>
            public const string EnableColumnName = "Enable";

            /// <summary>排序号。</summary>
            public const string SortIndexColumnName = "SortIndex";
        }

        /// <summary>
        /// A link table between roles and modules. AnalyseRoleModuleRelation reads only RoleId and
        /// ModuleId from each row and ignores the row's own Id.
        /// </summary>
        public abstract class ModulesAndRolesTable
        {
            public const int TableIndex = 2;
            /// <summary>表示一个数据表，用于存储模块与角色关系信息。</summary>
            public const string TableName = "ModulesAndRolesTable";

            /// <summary>记录标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>角色标识。</summary>
            public const string RoleIdColumnName = "RoleId";

            /// <summary>模块标识。</summary>
            public const string ModuleIdColumnName = "ModuleId";
        }

        /// <summary>
        /// DatamappingUser reads Id, LoginName, Alias, Enable and DepartmentId. The last is
        /// resolved against the department list, so departments are mapped before users.
        /// </summary>
        public abstract class UserTable
        {
            public const int TableIndex = 3;
            /// <summary>表示一个数据表，用于存储用户信息。</summary>
            public const string TableName = "UserTable";

            /// <summary>用户标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>登录名。</summary>
            public const string LoginNameColumnName = "LoginName";

            /// <summary>别名。</summary>
            public const string AliasColumnName = "Alias";

            /// <summary>是否有效。</summary>
            public const string EnableColumnName = "Enable";

            /// <summary>部门标识。</summary>
            public const string DepartmentIdColumnName = "DepartmentId";
        }

        /// <summary>
        /// A link table between users and roles. AnalyseUserRoleRelation connects both sides for
        /// each row whose two ids both resolve to mapped objects.
        /// </summary>
        public abstract class UsersAndRolesTable
        {
            public const int TableIndex = 4;
            /// <summary>表示一个数据表，用于存储角色与用户关系信息。</summary>
            public const string TableName = "UsersAndRolesTable";

            /// <summary>记录标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>角色标识。</summary>
            public const string RoleIdColumnName = "RoleId";

            /// <summary>用户标识。</summary>
            public const string UserIdColumnName = "UserId";
        }

        /// <summary>
        /// ParentId refers to the Id of another row in the same table. DatamappingDepartments uses
        /// it to build the department tree after all rows have become Department objects.
        /// </summary>
        public abstract class DepartmentTable
        {
            public const int TableIndex = 5;
            /// <summary>表示一个数据表，用于存储部门数据。</summary>
            public const string TableName = "DepartmentTable";

            /// <summary>部门标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>部门名称。</summary>
            public const string NameColumnName = "Name";

            /// <summary>备注。</summary>
            public const string CommentsColumnName = "Comments";

            /// <summary>排序号。</summary>
            public const string SortIndexColumnName = "SortIndex";

            /// <summary>父部门标识。</summary>
            public const string ParentIdColumnName = "ParentId";
        }

        /// <summary>
        /// FileStatus is converted straight to AudioFileStatus. IsDefaultItem marks the fallback
        /// file that alarm levels use when their AudioFileId matches no row.
        /// </summary>
        public abstract class AudioFileTable
        {
            public const int TableIndex = 6;
            /// <summary>表示一个数据表，用于存储报警音乐文件数据。</summary>
            public const string TableName = "AudioFileTable";

            /// <summary>音频文件配置标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>显示的描述文本。</summary>
            public const string TextColumnName = "Text";

            /// <summary>音频文件路径。</summary>
            public const string FilePathColumnName = "FilePath";

            /// <summary>音频文件名。</summary>
            public const string FileNameColumnName = "FileName";

            /// <summary>音频文件状态（已删除、逻辑删除等等）</summary>
            public const string FileStatusColumnName = "FileStatus";

            /// <summary>是否默认文件。</summary>
            public const string IsDefaultItemColumnName = "IsDefaultItem";

            /// <summary>备注。</summary>
            public const string CommentColumnName = "Comment";

            /// <summary>间隔。</summary>
            public const string IntervalColumnName = "Interval";
        }

        /// <summary>
        /// The column behind CoreLevelMappingColumnName is named "LevelMapping" and holds an
        /// integer bit set. DatamappingAlarmLevel decodes it into a list of core alarm level
        /// numbers.
        /// </summary>
        public abstract class AlarmLevelTable
        {
            public const int TableIndex = 7;
            /// <summary>表示一个数据表，用于存储报警级别配置。</summary>
            public const string TableName = "AlarmLevelTable";

            /// <summary>报警级别配置标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>显示的描述文本。</summary>
            public const string TextColumnName = "Text";

            /// <summary>优先级。</summary>
            public const string PriorityColumnName = "Priority";

            /// <summary>核心报警级别映射。</summary>
            public const string CoreLevelMappingColumnName = "LevelMapping";

            /// <summary>音频文件标识。</summary>
            public const string AudioFileIdColumnName = "AudioFileId";

            /// <summary>备注。</summary>
            public const string CommentColumnName = "Comment";

        }

        /// <summary>
        /// Both this table and AlarmPetreatmentResultItemTable have the same five columns and are
        /// mapped into DictionaryItem objects by two near-identical methods.
        /// </summary>
        public abstract class AlarmPretreatmentMeasureItemTable
        {
            public const int TableIndex = 8;
            /// <summary>表示一个数据表，用于存储报警预处理措施数据。</summary>
            public const string TableName = "AlarmPretreatmentMeasureItemTable";

            /// <summary>记录标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>显示的文本。</summary>
            public const string TextColumnName = "Text";

            /// <summary>排序号。</summary>
            public const string SortIndexColumnName = "SortIndex";

            /// <summary>是否为默认项。</summary>
            public const string IsDefaultItemColumnName = "IsDefaultItem";

            /// <summary>备注。</summary>
            public const string CommentColumnName = "Comment";
        }

        /// <summary>
        /// Has the same layout as the measure table above. Its rows end up in AlarmResultItems.
        /// </summary>
        public abstract class AlarmPetreatmentResultItemTable
        {
            public const int TableIndex = 9;
            /// <summary>表示一个数据表，用于存储报警终结果数据。</summary>
            public const string TableName = "AlarmPetreatmentResultItemTable";

            /// <summary>记录标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>显示的文本。</summary>
            public const string TextColumnName = "Text";

            /// <summary>排序号。</summary>
            public const string SortIndexColumnName = "SortIndex";

            /// <summary>是否为默认项。</summary>
            public const string IsDefaultItemColumnName = "IsDefaultItem";

            /// <summary>备注。</summary>
            public const string CommentColumnName = "Comment";
        }

        /// <summary>
        /// The Priority column is mapped into DefenceLevel.Level, not into a property named
        /// Priority.
        /// </summary>
        public abstract class DefenceLevelTable
        {
            public const int TableIndex = 10;
            /// <summary>表示一个数据表，用于存储设防级别配置。</summary>
            public const string TableName = "DefenceLevelTable";

            /// <summary>设防级别配置标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>显示的描述文本。</summary>
            public const string TextColumnName = "Text";

            /// <summary>优先级。</summary>
            public const string PriorityColumnName = "Priority";

            /// <summary>备注。</summary>
            public const string CommentColumnName = "Comment";
        }

        /// <summary>
        /// ParentZoneId refers to another customer zone's Id. It is read only by the linking pass
        /// in DatamappingCustomerDefenceZones and is never copied onto the object.
        /// </summary>
        public abstract class CustomerDefenceZoneTable
        {
            public const int TableIndex = 11;
            /// <summary>表示一个数据表，用于存储客户设防区数据。</summary>
            public const string TableName = "CustomerDefenceZoneTable";

            /// <summary>设防区标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>编码。</summary>
            public const string CodeColumnName = "Code";

            /// <summary>设防区名称。</summary>
            public const string TextColumnName = "Text";

            /// <summary>父设防区标识。</summary>
            public const string ParentZoneIdColumnName = "ParentZoneId";

            /// <summary>备注。</summary>
            public const string CommentColumnName = "Comment";
        }

        /// <summary>
        /// Each row refers by id to a defence level, a customer zone and a zone type. ZoneStatus is
        /// an integer that is cast to DefenceZoneStatus during mapping.
        /// </summary>
        public abstract class DeviceDefenceZoneTable
        {
            public const int TableIndex = 12;
            /// <summary>表示一个数据表，用于存储设备设防区数据。</summary>
            public const string TableName = "DeviceDefenceZoneTable";

            /// <summary>设防区标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>编码。</summary>
            public const string CodeColumnName = "Code";

            /// <summary>设防区名称。</summary>
            public const string TextColumnName = "Text";

            /// <summary>设防级别标识。</summary>
            public const string DefenceLevelIdColumnName = "DefenceLevelId";

            /// <summary>客户设防区标识。</summary>
            public const string CustomerZoneIdColumnName = "CustomerZoneId";

            /// <summary>备注。</summary>
            public const string CommentColumnName = "Comment";

            /// <summary>GIS_X。</summary>
            public const string GIS_XColumnName = "GIS_X";

            /// <summary>GIS_Y。</summary>
            public const string GIS_YColumnName = "GIS_Y";

            /// <summary>GIS_Z。</summary>
            public const string GIS_ZColumnName = "GIS_Z";

            /// <summary>防区状态。</summary>
            public const string ZoneStatusColumnName = "ZoneStatus";

            /// <summary>防区类型标识。</summary>
            public const string DefenceZoneTypeIdColumnName = "DefenceZoneTypeId";
        }

        /// <summary>
        /// The BoxId column on each node table refers to this table's Id. AddNodeToControlBox
        /// resolves that reference.
        /// </summary>
        public abstract class DeviceControlBoxTable
        {
            public const int TableIndex = 13;
            /// <summary>表示一个数据表，用于存储设备所在控制箱数据。</summary>
            public const string TableName = "DeviceControlBoxTable";

            /// <summary>设备所处控制箱标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>编码。</summary>
            public const string CodeColumnName = "Code";

            /// <summary>控制箱名称。</summary>
            public const string TextColumnName = "Text";

            /// <summary>备注。</summary>
            public const string CommentColumnName = "Comment";
        }

        /// <summary>
        /// Anchor points are linked to nodes through NodeLocationRelationTable, not through a
        /// column on the node tables.
        /// </summary>
        public abstract class AnchorPointTable
        {
            public const int TableIndex = 14;
            /// <summary>表示一个数据表，用于存储锚点数据。</summary>
            public const string TableName = "AnchorPointTable";

            /// <summary>锚点标识。</summary>
            public const string IdColumnName = "Id";

            /// <summary>编码。</summary>
            public const string CodeColumnName = "Code";

            /// <summary>锚点名称。</summary>
            public const string TextColumnName = "Text";

            /// <summary>备注。</summary>
            public const string CommentColumnName = "Comment";
        }

        /// <summary>
        /// Holds one row per node and zone pair, so a node may appear in several rows. IsMainNode
        /// chooses which zone FindMainDDZ returns, and for cameras it chooses between main and
        /// beside.
        /// </summary>
        public abstract class NodeInDDZTable
        {
            public const int TableIndex = 15;
            /// <summary>表示一个数据表，定义设备所处的设防区信息。</summary>
            public const string TableName = "NodeInDDZTable";

            /// <summary>是记录唯一的标识列。</summary>
            public const string IdColumnName = "Id";

            /// <summary>设备所在的设防区标识列。</summary>
            public const string ZoneIdColumnName = "ZoneId";

            /// <summary>设备标识列。</summary>
            public const string NodeGlobalIdColumnName = "NodeGlobalId";

            /// <summary>指定本节点是否是此设防区的主节点。</summary>
            public const string IsMainNodeColumnName = "IsMainNode";
        }

        /// <summary>
        /// A many-to-many link between anchor points and nodes. CreateLocationRelation fills both
        /// sides from each row.
        /// </summary>
        public abstract class NodeLocationRelationTable
        {
            public const int TableIndex = 16;
            /// <summary>表示一个数据表，定义设备所处的锚点信息。</summary>
            public const string TableName = "NodeLocationRelationTable";

            /// <summary>是记录唯一的标识列。</summary>
            public const string IdColumnName = "Id";

            /// <summary>锚点标识。</summary>
            public const string AnchorPointIdColumnName = "AnchorPointId";

            /// <summary>设备标识列。</summary>
            public const string NodeGlobalIdColumnName = "NodeGlobalId";
        }

        /// <summary>
        /// Each row makes ParentNodeGlobalId the data-link parent of ChildNodeGlobalId. Both ids
        /// are looked up in AllNodes.
        /// </summary>
        public abstract class NodeDataLinkRelationTable
        {
            public const int TableIndex = 17;
            /// <summary>表示一个数据表，定义设备之间的数据连接信息。</summary>
            public const string TableName = "NodeDataLinkRelationTable";

            /// <summary>是记录唯一的标识列。</summary>
            public const string IdColumnName = "Id";

            /// <summary>父节点的设备标识。</summary>
            public const string ParentNodeGlobalIdColumnName = "ParentNodeGlobalId";

            /// <summary>子节点的设备标识。</summary>
            public const string ChildNodeGlobalIdColumnName = "ChildNodeGlobalId";
        }

        /// <summary>
        /// PowerNodeId must belong to a mapped power switch. ElectricityNodeId may be any node in
        /// AllNodes.
        /// </summary>
        public abstract class PowerSupplyRelationTable
        {
            public const int TableIndex = 18;
            /// <summary>表示一个数据表，定义用电设备和供电开关之间的供电关系信息。</summary>
            public const string TableName = "PowerSupplyRelationTable";

            /// <summary>是记录唯一的标识列。</summary>
            public const string IdColumnName = "Id";

            /// <summary>供电开关标识。</summary>
            public const string PowerNodeIdColumnName = "PowerNodeId";

            /// <summary>用电设备标识。</summary>
            public const string ElectricityNodeIdColumnName = "ElectricityNodeId";
        }

        /// <summary>
        /// Has the same shape as the data-link table. Its rows set the child's PhysicalLink parent
        /// instead.
        /// </summary>
        public abstract class NodePhysicalLinkRelationTable
        {
            public const int TableIndex = 19;
            /// <summary>表示一个数据表，定义设备之间的物理连接信息。</summary>
            public const string TableName = "NodePhysicalLinkRelationTable";

            /// <summary>是记录唯一的标识列。</summary>
            public const string IdColumnName = "Id";

            /// <summary>父节点的设备标识。</summary>
            public const string ParentNodeGlobalIdColumnName = "ParentNodeGlobalId";

            /// <summary>子节点的设备标识。</summary>
            public const string ChildNodeGlobalIdColumnName = "ChildNodeGlobalId";
        }
                
        /// <summary>
        /// This base carries the columns shared by the four IP node tables and has no TableIndex or
        /// TableName of its own. A reference such as CANTable.IPColumnName resolves to the constant
        /// inherited from here.
        /// </summary>
        public abstract class IPNodeTable
        {
            /// <summary>IP 节点唯一标识字段。</summary>
            public const string NodeGlobalIdColumnName = "NodeGlobalId";

            /// <summary>核心系统节点标识字段。</summary>
            public const string NodeIdColumnName = "NodeId";

            /// <summary>IP 字段。</summary>
            public const string IPColumnName = "IP";

            /// <summary>编码。</summary>
            public const string CodeColumnName = "Code";

            /// <summary>名称字段。</summary>
            public const string NameColumnName = "Name";

            /// <summary>盒子标识。</summary>
            public const string BoxIdColumnName = "BoxId";

            /// <summary>节点状态字段。</summary>
            public const string NodeStatusColumnName = "NodeStatus";

            /// <summary>节点类型字段。</summary>
            public const string NodeTypeColumnName = "NodeType";
        }

        /// <summary>
        /// Computer rows are mapped without zone or control box membership, even though BoxId is
        /// inherited.
        /// </summary>
        public abstract class ComputerTable : IPNodeTable
        {
            public const int TableIndex = 20;
            /// <summary>表示包含计算机节点配置的数据表。</summary>
            public const string TableName = "ComputerTable";
        }

        public abstract class CANTable : IPNodeTable
        {
            public const int TableIndex = 21;
            /// <summary>表示包含CAN适配器节点配置的数据表。</summary>
            public const string TableName = "CANTable";
        }

        public abstract class IOControllerTable : IPNodeTable
        {
            public const int TableIndex = 22;
            /// <summary>表示包含IO控制器节点配置的数据表。</summary>
            public const string TableName = "IOControllerTable";
        }

        public abstract class AudioVideoCodecTable : IPNodeTable
        {
            public const int TableIndex = 23;
            /// <summary>表示包含语音视频编解码器节点配置的数据表。</summary>
            public const string TableName = "AudioVideoCodecTable";
        }

        /// <summary>
        /// Has the same shared columns as IPNodeTable but without IP. SwitchTable and
        /// MultiNodeTable add a Number column on top.
        /// </summary>
        public abstract class IDNodeTable
        {
            /// <summary>ID 节点唯一标识字段。</summary>
            public const string NodeGlobalIdColumnName = "NodeGlobalId";

            /// <summary>核心系统节点标识字段。</summary>
            public const string NodeIdColumnName = "NodeId";

            /// <summary>编码。</summary>
            public const string CodeColumnName = "Code";

            /// <summary>名称字段。</summary>
            public const string NameColumnName = "Name";

            /// <summary>盒子标识。</summary>
            public const string BoxIdColumnName = "BoxId";

            /// <summary>节点状态字段。</summary>
            public const string NodeStatusColumnName = "NodeStatus";

            /// <summary>节点类型字段。</summary>
            public const string NodeTypeColumnName = "NodeType";
        }

        /// <summary>
        /// Number is mapped into PowerSwitch.NodeNumber.
        /// </summary>
        public abstract class SwitchTable : IDNodeTable
        {
            public const int TableIndex = 24;
            /// <summary>表示包含开关节点配置的数据表。</summary>
            public const string TableName = "SwitchTable";

            /// <summary>序号。</summary>
            public const string NumberColumnName = "Number";
        }

        public abstract class LightTable : IDNodeTable
        {
            public const int TableIndex = 25;
            /// <summary>表示包含灯光闪烁节点配置的数据表。</summary>
            public const string TableName = "LightTable";
        }

        /// <summary>
        /// Number is mapped into DNNode.NodeNumber, the same way as for switches.
        /// </summary>
        public abstract class MultiNodeTable : IDNodeTable
        {
            public const int TableIndex = 26;
            /// <summary>表示包含DN节点配置的数据表。</summary>
            public const string TableName = "MultiNodeTable";

            /// <summary>序号。</summary>
            public const string NumberColumnName = "Number";
        }

        public abstract class CameraTable : IDNodeTable
        {
            public const int TableIndex = 27;
            /// <summary>表示包含摄像头节点配置的数据表。</summary>
            public const string TableName = "CameraTable";
        }

        public abstract class SpeakerTable : IDNodeTable
        {
            public const int TableIndex = 28;
            /// <summary>表示包含警报器节点配置的数据表。</summary>
            public const string TableName = "SpeakerTable";
        }
        
        /// <summary>
        /// The type table and EnumValueTable are handed to EnumTranslation.Init at the start of
        /// Analyse, before any row is mapped.
        /// </summary>
        public abstract class EnumTypeTable
        {
            public const int TableIndex = 29;
            /// <summary>表示一个数据表，用于存储系统枚举类型信息。</summary>
            public const string TableName = "EnumTypeTable";

            /// <summary>枚举类型标识。</summary>
            public const string EnumTypeIdColumnName = "EnumTypeId";

            /// <summary>表示枚举类型的程序集名称。</summary>
            public const string TypeAssemblyCloumnName = "TypeAssembly";

            /// <summary>表示枚举类型的命名空间。</summary>
            public const string TypeNamespaceColumnName = "TypeNamespace";

            /// <summary>表示枚举类型名称。</summary>
            public const string TypeNameColumnName = "TypeName";
        }

        /// <summary>
        /// EnumTypeId ties each value row to its row in EnumTypeTable.
        /// </summary>
        public abstract class EnumValueTable
        {
            public const int TableIndex = 30;
            /// <summary>表示一个数据表，用于存储系统枚举值信息。</summary>
            public const string TableName = "EnumValueTable";

            /// <summary>枚举元素标识。</summary>
            public const string EnumValueIdColumnName = "EnumValueId";

            /// <summary>枚举类型标识。</summary>
            public const string EnumTypeIdColumnName = "EnumTypeId";

            /// <summary>枚举值。</summary>
            public const string ValueColumnName = "Value";

            /// <summary>中文显示文本。</summary>
            public const string ChineseColumnName = "Chinese";
        }

        /// <summary>
        /// TableName "DefenceZoneType" and Id column "TypeId" do not follow the pattern of the
        /// other classes. Lookups must go through these constants.
        /// </summary>
        public abstract class DefenceZoneTypeTable
        {
            public const int TableIndex = 31;
            /// <summary>表示一个数据表，用于存储防区类型数据。</summary>
            public const string TableName = "DefenceZoneType";

            /// <summary>防区类型标识。</summary>
            public const string IdColumnName = "TypeId";

            /// <summary>防区类型名称。</summary>
            public const string TextColumnName = "Text";

            /// <summary>备注。</summary>
            public const string CommentColumnName = "Comment";
        }

        /// <summary>
        /// This table has no Id column. Each row is a zone type id, alarm level id and priority,
        /// copied as they stand into AlarmPriority objects.
        /// </summary>
        public abstract class AlarmPriorityTable
        {
            public const int TableIndex = 32;

            /// <summary>表示一个数据表，用于存储报警优先数据。</summary>
            public const string TableName = "AlarmPriority";

            /// <summary>防区类型标识。</summary>
            public const string DefenceZoneTypeIdColumnName = "DefenceZoneTypeId";

            /// <summary>报警级别标识。</summary>
            public const string AlarmLevelIdColumnName = "AlarmLevelId";

            /// <summary>优先级。</summary>
            public const string PriorityColumnName = "Priority";
        }
        
        /// <summary>
        /// Starts true, so a new instance reports that Analyse is needed. It is cleared only on the
        /// last line of Analyse, so an exception partway through leaves it true.
        /// </summary>
        private bool isDirty = true;
        /// <summary>
        /// Analyse replaces each list field below with a new list, except allNodes, allIPNodes and
        /// allIDNodes, which are cleared and refilled in place. A caller that kept an older list
        /// keeps the older objects.
        /// </summary>
        private List<User> users;
        private List<Role> roles;
        private List<Module> modules;
        private List<Department> departments;
        private List<AlarmPriority> alarmPriorities;
        private List<AppAlarmLevel> alarmLevels;
        private List<DictionaryItem> alarmMeasureItems;
        private List<DictionaryItem> alarmResultItems;
        private List<DefenceLevel> defenceLevels;
        private List<AudioFile> audioFiles;
        private List<DefenceZoneType> defenceZoneTypes;
        private List<DeviceDefenceZone> deviceDefenceZones;
        private List<CustomerDefenceZone> customerDefenceZones;
        private List<DeviceControlBox> controlBoxes;
        private List<AnchorPoint> anchorPoints;
        /// <summary>
        /// Holds the union of the IP and ID node lists, built by MergeIPNodes and MergeIDNodes. All
        /// topology relations resolve node ids against it.
        /// </summary>
        private List<Node> allNodes;
        private List<Computer> computers;
        private List<CAN_Adapter> _CAN_Adapters;
        private List<DigitalIOController> _ioControllers;
        private List<AudioVideoCodec> avCodecs;
        private List<IPNode> allIPNodes;
        private List<IDNode> allIDNodes;
        private List<PowerSwitch> powerSwitches;
        private List<Light> lights;
        private List<Speaker> speakers;
        private List<Camera> cameras;
        /// <summary>
        /// Assigned by DatamappingDNs in Analyse. It is also read through MultiNodeControllers,
        /// which creates an empty list when it is still null.
        /// </summary>
        public List<DNNode> multiNodeControllers;
        /// <summary>
        /// The source of all mapping. It is set by ChangeTablesName, or created empty by the
        /// DictionaryDataSet property and then filled table by table through FillTableData.
        /// </summary>
        private DataSet dictionaryDataSet;

        /// <summary>
        /// Reset at the start of DatamappingAudioFiles and set to the last row flagged
        /// IsDefaultItem. It stays null when no row is flagged, which leaves unmatched alarm levels
        /// with no sound.
        /// </summary>
        private AudioFile defaultAudioFile = null;

        /// <summary>
        /// Like every list property here, it returns an empty list created on first read until
        /// Analyse assigns the field. The created list is kept, so items a caller adds survive only
        /// until the next Analyse replaces it.
        /// </summary>
        public List<User> Users
        {
            get { return users ?? (users = new List<User>()); }
        }

        public List<Role> Roles
        {
            get { return roles ?? (roles = new List<Role>()); }
        }

        public List<Module> Modules
        {
            get { return modules ?? (modules = new List<Module>()); }
        }

        public List<Department> Departments
        {
            get { return departments ?? (departments = new List<Department>()); }
        }

        public List<AlarmPriority> AlarmPriorities
        {
            get { return alarmPriorities ?? (alarmPriorities = new List<AlarmPriority>()); }
        }

        public List<AppAlarmLevel> AlarmLevels
        {
            get { return alarmLevels ?? (alarmLevels = new List<AppAlarmLevel>()); }
        }

        public List<DictionaryItem> AlarmMeasureItems
        {
            get { return alarmMeasureItems ?? (alarmMeasureItems = new List<DictionaryItem>()); }
        }

        public List<DictionaryItem> AlarmResultItems
        {
            get { return alarmResultItems ?? (alarmResultItems = new List<DictionaryItem>()); }
        }

        public List<DefenceLevel> DefenceLevels
        {
            get { return defenceLevels ?? (defenceLevels = new List<DefenceLevel>()); }
        }

        public List<AudioFile> AudioFiles
        {
            get { return audioFiles ?? (audioFiles = new List<AudioFile>()); }
        }

        public List<DefenceZoneType> DefenceZoneTypes
        {
            get { return defenceZoneTypes ?? (defenceZoneTypes = new List<DefenceZoneType>()); }
        }

        public List<DeviceDefenceZone> DeviceDefenceZones
        {
            get
            {
                return deviceDefenceZones ?? (deviceDefenceZones = new List<DeviceDefenceZone>());
            }
        }

        public List<CustomerDefenceZone> CustomerDefenceZones
        {
            get
            {
                return customerDefenceZones ?? (customerDefenceZones = new List<CustomerDefenceZone>());
            }
        }

        public List<DeviceControlBox> ControlBoxes
        {
            get { return controlBoxes ?? (controlBoxes = new List<DeviceControlBox>()); }
        }

        public List<AnchorPoint> AnchorPoints
        {
            get { return anchorPoints ?? (anchorPoints = new List<AnchorPoint>()); }
        }

        /// <summary>
        /// Filled only by the two Merge methods. Anchor points, zones and control boxes are not
        /// nodes and never appear here.
        /// </summary>
        public List<Node> AllNodes
        {
            get { return allNodes ?? (allNodes = new List<Node>()); }
        }

        public List<Computer> Computers
        {
            get { return computers ?? (computers = new List<Computer>()); }
        }

        public List<CAN_Adapter> CAN_Adapters
        {
            get { return _CAN_Adapters ?? (_CAN_Adapters = new List<CAN_Adapter>()); }
        }
        public List<DigitalIOController> IOController
        {
            get { return _ioControllers ?? (_ioControllers = new List<DigitalIOController>()); }
        }

        public List<AudioVideoCodec> AVCodecs
        {
            get { return avCodecs ?? (avCodecs = new List<AudioVideoCodec>()); }
        }
        
        /// <summary>
        /// Holds computers, CAN adapters, IO controllers and codecs, in that order, after
        /// MergeIPNodes.
        /// </summary>
        public List<IPNode> AllIPNodes
        {
            get { return allIPNodes ?? (allIPNodes = new List<IPNode>()); }
        }

        /// <summary>
        /// Holds switches, lights, cameras, speakers and DN nodes, in that order, after
        /// MergeIDNodes.
        /// </summary>
        public List<IDNode> AllIDNodes
        {
            get { return allIDNodes ?? (allIDNodes = new List<IDNode>()); }
        }
            
        public List<PowerSwitch> PowerSwitches
        {
            get { return powerSwitches ?? (powerSwitches = new List<PowerSwitch>()); }
        }

        public List<Light> Lights
        {
            get { return lights ?? (lights = new List<Light>()); }
        }

        public List<Speaker> Speakers
        {
            get { return speakers ?? (speakers = new List<Speaker>()); }
        }

        public List<Camera> Cameras
        {
            get { return cameras ?? (cameras = new List<Camera>()); }
        }

        /// <summary>
        /// 报警主机
        /// </summary>
        public List<DNNode> MultiNodeControllers
        {
            get { return multiNodeControllers ?? (multiNodeControllers = new List<DNNode>()); }
        }

        /// <summary>
        /// Becomes false only after a complete Analyse. Dirty sets it back to true. FillDataItems
        /// and the two simulation methods leave it unchanged.
        /// </summary>
        public bool IsDirty
        { get { return isDirty; } }

        /// <summary>
        /// Sets the flag only. Rebuilding the lists waits until someone calls Analyse.
        /// </summary>
        public void Dirty()
        {
            isDirty = true;
        }

        /// <summary>
        /// Creates an empty set on first read when none has been supplied, so FillTableData works
        /// on a new instance. Analyse and the simulation methods read the field directly, so the
        /// set must already exist when they run.
        /// </summary>
        public DataSet DictionaryDataSet
        {
            get { return dictionaryDataSet ?? (dictionaryDataSet = new DataSet()); }
        }

        public GlobalDictionary()
        { }

        /// <summary>
        /// Takes the given DataSet as the dictionary and names its tables by position. The set must
        /// hold at least 33 tables in the order of the TableIndex constants, 0 for roles up to 32
        /// for alarm priorities, or the indexer throws.
        /// </summary>
        public void ChangeTablesName(DataSet dictionaryDS)
        {
            // The caller's DataSet object itself becomes the dictionary. Later row edits made by
            // this class are therefore seen by anyone else holding the same object.
            dictionaryDataSet = dictionaryDS;

            // A table at the wrong position simply receives the wrong name. Its columns then fail
            // to match the constants when Analyse reads it.
            dictionaryDataSet.Tables[RoleTable.TableIndex].TableName = RoleTable.TableName;
            dictionaryDataSet.Tables[ModuleTable.TableIndex].TableName = ModuleTable.TableName;
            dictionaryDataSet.Tables[ModulesAndRolesTable.TableIndex].TableName = ModulesAndRolesTable.TableName;
            dictionaryDataSet.Tables[UserTable.TableIndex].TableName = UserTable.TableName;
            dictionaryDataSet.Tables[UsersAndRolesTable.TableIndex].TableName = UsersAndRolesTable.TableName;
            dictionaryDataSet.Tables[DepartmentTable.TableIndex].TableName = DepartmentTable.TableName;

            dictionaryDataSet.Tables[AudioFileTable.TableIndex].TableName = AudioFileTable.TableName;
            dictionaryDataSet.Tables[AlarmLevelTable.TableIndex].TableName = AlarmLevelTable.TableName;
            dictionaryDataSet.Tables[AlarmPretreatmentMeasureItemTable.TableIndex].TableName = AlarmPretreatmentMeasureItemTable.TableName;
            dictionaryDataSet.Tables[AlarmPetreatmentResultItemTable.TableIndex].TableName = AlarmPetreatmentResultItemTable.TableName;
            dictionaryDataSet.Tables[DefenceLevelTable.TableIndex].TableName = DefenceLevelTable.TableName;
            dictionaryDataSet.Tables[CustomerDefenceZoneTable.TableIndex].TableName = CustomerDefenceZoneTable.TableName;
            dictionaryDataSet.Tables[DeviceDefenceZoneTable.TableIndex].TableName = DeviceDefenceZoneTable.TableName;
            dictionaryDataSet.Tables[DeviceControlBoxTable.TableIndex].TableName = DeviceControlBoxTable.TableName;
            dictionaryDataSet.Tables[AnchorPointTable.TableIndex].TableName = AnchorPointTable.TableName;

            dictionaryDataSet.Tables[NodeInDDZTable.TableIndex].TableName = NodeInDDZTable.TableName;
            dictionaryDataSet.Tables[NodeLocationRelationTable.TableIndex].TableName = NodeLocationRelationTable.TableName;
            dictionaryDataSet.Tables[NodeDataLinkRelationTable.TableIndex].TableName = NodeDataLinkRelationTable.TableName;
            dictionaryDataSet.Tables[PowerSupplyRelationTable.TableIndex].TableName = PowerSupplyRelationTable.TableName;
            dictionaryDataSet.Tables[NodePhysicalLinkRelationTable.TableIndex].TableName = NodePhysicalLinkRelationTable.TableName;

            dictionaryDataSet.Tables[ComputerTable.TableIndex].TableName = ComputerTable.TableName;
            dictionaryDataSet.Tables[CANTable.TableIndex].TableName = CANTable.TableName;
            dictionaryDataSet.Tables[IOControllerTable.TableIndex].TableName = IOControllerTable.TableName;
            dictionaryDataSet.Tables[AudioVideoCodecTable.TableIndex].TableName = AudioVideoCodecTable.TableName;

            dictionaryDataSet.Tables[SwitchTable.TableIndex].TableName = SwitchTable.TableName;
            dictionaryDataSet.Tables[LightTable.TableIndex].TableName = LightTable.TableName;
            dictionaryDataSet.Tables[MultiNodeTable.TableIndex].TableName = MultiNodeTable.TableName;
            dictionaryDataSet.Tables[CameraTable.TableIndex].TableName = CameraTable.TableName;
            dictionaryDataSet.Tables[SpeakerTable.TableIndex].TableName = SpeakerTable.TableName;

            dictionaryDataSet.Tables[EnumTypeTable.TableIndex].TableName = EnumTypeTable.TableName;
            dictionaryDataSet.Tables[EnumValueTable.TableIndex].TableName = EnumValueTable.TableName;

            dictionaryDataSet.Tables[DefenceZoneTypeTable.TableIndex].TableName = DefenceZoneTypeTable.TableName;
            dictionaryDataSet.Tables[AlarmPriorityTable.TableIndex].TableName = AlarmPriorityTable.TableName;
        }

        /// <summary>
        /// Rebuilds every object list from the current tables. Each mapping resolves ids against
        /// lists built before it, so the order of the calls below must be kept. Every named table
        /// must exist, because each mapping uses Tables[name] directly.
        /// </summary>
        public void Analyse()
        {
            //枚举分析
            EnumTranslation.Init(dictionaryDataSet.Tables[EnumTypeTable.TableName],
                dictionaryDataSet.Tables[EnumValueTable.TableName]);

            //数据映射
            audioFiles = DatamappingAudioFiles();
            // Needs audioFiles and defaultAudioFile from the line above, because each level
            // attaches its sound file while it is mapped.
            alarmLevels = DatamappingAlarmLevels();
            // Priorities only copy ids. They can be mapped before the zone types and alarm levels
            // they refer to are checked, because nothing here checks them.
            alarmPriorities = DatamappingAlarmPriorities();
            alarmMeasureItems = DatamappingAlarmMeasures();
            alarmResultItems = DatamappingAlarmResults();
            // Defence levels and zone types must exist before device zones are mapped, since
            // DatamappingDeviceDefenceZone looks both up by id.
            defenceLevels = DatamappingDefenceLevels();
            defenceZoneTypes = DatamappingDefenceZoneTypes();
            // Customer zones come before device zones so that each device zone can attach to its
            // parent customer zone.
            customerDefenceZones = DatamappingCustomerDefenceZones();
            // Device zones must exist before any node is mapped, because every node mapper except
            // the computer one adds the node to a zone found in deviceDefenceZones.
            deviceDefenceZones = DatamappingDeviceDefenceZones();
            // Control boxes must also exist before the nodes, which join a box through their BoxId
            // column.
            controlBoxes = DatamappingControlBoxes();


            //计算机数据
            computers = DatamappingComputers();
            // Computers, mapped just above, join no zone or box. The CAN, IO and codec mappings
            // below join both.
            _CAN_Adapters = DatamappingCANs();
            _ioControllers = DatamappingIOControllers();
            avCodecs = DatamappingAVCodecs();

            powerSwitches = DatamappingPowerSwitches();
            lights = DatamappingLights();
            // DatamappingCameras also runs CheckMainCameraInDDZ after its rows are mapped, so
            // every zone's main camera is settled here.
            cameras = DatamappingCameras();
            speakers = DatamappingSpeakers();

            multiNodeControllers = DatamappingDNs();
            // Anchor points only have to exist before AnalyseLocationRelations. Mapping them after
            // the devices is therefore enough.
            anchorPoints = DatamappingAnchorpoints();

            // These three lists are reused rather than replaced. Without clearing them, a second
            // Analyse would add every node again.
            AllNodes.Clear();
            AllIPNodes.Clear();
            AllIDNodes.Clear();

            // IP nodes go in first, then ID nodes, which gives AllNodes a fixed order. Find on it
            // returns the first node with a matching GlobalId.
            MergeIPNodes();
            MergeIDNodes();

            //设备关系分析

            AnalyseLocationRelations();
            // The relation analyses resolve ids against AllNodes and PowerSwitches, so they must
            // follow the merge above.
            AnalysePowerSupplyRelations();
            AnalyseDataLinkRelations();
            AnalysePhysicalLinkRelations();

            //权限数据
            departments = DatamappingDepartments();
            // Departments are mapped just before this line because DatamappingUser attaches each
            // user to its department by id.
            users = DatamappingUsers();
            roles = DatamappingRoles();
            modules = DatamappingModules();

            // Needs both roles and modules from the lines above. AnalyseUserRoleRelation needs
            // users and roles.
            AnalyseRoleModuleRelation();
            AnalyseUserRoleRelation();

            // Reached only when every step above has succeeded.
            isDirty = false;
        }

        #region 报警配置数据

        /// <summary>
        /// 报警音乐文件数据映射
        /// </summary>
        /// <returns></returns>
        private List<AudioFile> DatamappingAudioFiles()
        {
            List<AudioFile> items = new List<AudioFile>();
            // Cleared before the loop so that a default from an earlier Analyse never survives.
            // When several rows are flagged, each one overwrites this field and the last one wins.
            defaultAudioFile = null;
            DataTable dt = dictionaryDataSet.Tables[AudioFileTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                items.Add(DatamappingAudioFile(newRow));
            }
            return items;
        }

        /// <summary>
        /// Converts each column through DataTypeHelper into the matching AudioFile property. The
        /// object's ApplyToAlarmLevels list is filled later by DatamappingAlarmLevel.
        /// </summary>
        private AudioFile DatamappingAudioFile(DataRow dr)
        {
            AudioFile item = new AudioFile();
            item.Id = DataTypeHelper.Convert<Guid>(dr[AudioFileTable.IdColumnName]);
            item.Caption = DataTypeHelper.Convert<string>(dr[AudioFileTable.TextColumnName]);
            item.FileName = DataTypeHelper.Convert<string>(dr[AudioFileTable.FileNameColumnName]);
            item.FilePath = DataTypeHelper.Convert<string>(dr[AudioFileTable.FilePathColumnName]);
            item.FileStatus = DataTypeHelper.Convert<AudioFileStatus>(dr[AudioFileTable.FileStatusColumnName]);
            item.IsDefaultItem = DataTypeHelper.Convert<bool>(dr[AudioFileTable.IsDefaultItemColumnName]);
            item.Interval = DataTypeHelper.Convert<int>(dr[AudioFileTable.IntervalColumnName]);
            item.Comment = DataTypeHelper.Convert<string>(dr[AudioFileTable.CommentColumnName]);

            // Records this file as the fallback. DatamappingAlarmLevels runs after all files are
            // mapped, so the fallback is final by then.
            if (item.IsDefaultItem)
            {
                defaultAudioFile = item;
            }
            return item;
        }

        /// <summary>
        /// 报警级别数据映射
        /// </summary>
        /// <returns></returns>
        private List<AppAlarmLevel> DatamappingAlarmLevels()
        {
            List<AppAlarmLevel> items = new List<AppAlarmLevel>();
            DataTable dt = dictionaryDataSet.Tables[AlarmLevelTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                items.Add(DatamappingAlarmLevel(newRow));
            }
            return items;
        }

        /// <summary>
        /// Maps one alarm level, attaches its sound file, and decodes its core level bit set into
        /// CoreAlarmLevels.
        /// </summary>
        private AppAlarmLevel DatamappingAlarmLevel(DataRow dr)
        {
            AppAlarmLevel item = new AppAlarmLevel();
            item.Id = DataTypeHelper.Convert<Guid>(dr[AlarmLevelTable.IdColumnName]);
            item.Title = DataTypeHelper.Convert<string>(dr[AlarmLevelTable.TextColumnName]);
            item.Comment = DataTypeHelper.Convert<string>(dr[AlarmLevelTable.CommentColumnName]);

            Guid audioFileId = DataTypeHelper.Convert<Guid>(dr[AlarmLevelTable.AudioFileIdColumnName]);
            // FirstOrDefault gives null when no file has this id. The level then falls back to the
            // default file.
            AudioFile currentAudioFile = audioFiles.FirstOrDefault(p => p.Id == audioFileId);
            if (currentAudioFile == null)
            {
                currentAudioFile = defaultAudioFile;
            }

            // With no match and no default file, AudioFile stays unset and the level is not listed
            // under any file.
            if(currentAudioFile != null)
            {
                item.AudioFile = currentAudioFile;
                // Adds the back reference so that the file knows which levels use it. Each level
                // object is new, so no file can list it twice.
                currentAudioFile.ApplyToAlarmLevels.Add(item);
            }

            // Each set bit i adds i to CoreAlarmLevels. For example, 10 (binary 1010) gives [1,
            // 3], 5 gives [0, 2], and 0 gives an empty list.
            int bitMapping = DataTypeHelper.Convert<int>(dr[AlarmLevelTable.CoreLevelMappingColumnName]);
            int mask = 0;
            // mask counts the bit position while the value is shifted right one bit per pass. For
            // 10: bit 0 is clear, bit 1 adds 1, bit 2 is clear, bit 3 adds 3, and the value then
            // reaches 0.
            while (bitMapping != 0)
            {
                if ((bitMapping & 0x01) != 0)
                {
                    item.CoreAlarmLevels.Add(mask);
                }
                bitMapping = bitMapping >> 1;
                ++mask;
            }
            return item;
        }

        /// <summary>
        /// 报警处理优先级数据映射
        /// </summary>
        /// <returns></returns>
        private List<AlarmPriority> DatamappingAlarmPriorities()
        {
            // Each row is copied as it stands. Nothing here checks AlarmLevelId or ZoneTypeId
            // against alarmLevels or defenceZoneTypes.
            List<AlarmPriority> items = new List<AlarmPriority>();
            DataTable dt = dictionaryDataSet.Tables[AlarmPriorityTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                items.Add(DatamappingAlarmPriority(newRow));
            }
            return items;
        }

        private AlarmPriority DatamappingAlarmPriority(DataRow dr)
        {
            AlarmPriority item = new AlarmPriority()
            {
                AlarmLevelId = DataTypeHelper.Convert<Guid>(dr[AlarmPriorityTable.AlarmLevelIdColumnName]),
                ZoneTypeId =  DataTypeHelper.Convert<Guid>(dr[AlarmPriorityTable.DefenceZoneTypeIdColumnName]),
                Priority = DataTypeHelper.Convert<int>(dr[AlarmPriorityTable.PriorityColumnName]),
            };
            return item;
        }
        /// <summary>
        /// 报警预处理措施数据映射
        /// </summary>
        /// <returns></returns>
        private List<DictionaryItem> DatamappingAlarmMeasures()
        {
            List<DictionaryItem> items = new List<DictionaryItem>();
            DataTable dt = dictionaryDataSet.Tables[AlarmPretreatmentMeasureItemTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                items.Add(DatamappingAlarmMeasure(newRow));
            }
            return items;
        }

        /// <summary>
        /// This method and DatamappingAlarmResult are static because they read only the row. The
        /// Default flag is copied but not used to pick a fallback, unlike audio files.
        /// </summary>
        private static DictionaryItem DatamappingAlarmMeasure(DataRow dr)
        {
            DictionaryItem item = new DictionaryItem
            {
                Id = DataTypeHelper.Convert<Guid>(dr[AlarmPretreatmentMeasureItemTable.IdColumnName]),
                Text = DataTypeHelper.Convert<string>(dr[AlarmPretreatmentMeasureItemTable.TextColumnName]),
                Default = DataTypeHelper.Convert<bool>(dr[AlarmPretreatmentMeasureItemTable.IsDefaultItemColumnName]),
                Comment = DataTypeHelper.Convert<string>(dr[AlarmPretreatmentMeasureItemTable.CommentColumnName]),
                SortIndex = DataTypeHelper.Convert<int>(dr[AlarmPretreatmentMeasureItemTable.SortIndexColumnName]),
            };
            return item;
        }

        /// <summary>
        /// 报警终结果数据映射
        /// </summary>
        /// <returns></returns>
        private List<DictionaryItem> DatamappingAlarmResults()
        {
            List<DictionaryItem> items = new List<DictionaryItem>();
            DataTable dt = dictionaryDataSet.Tables[AlarmPetreatmentResultItemTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                items.Add(DatamappingAlarmResult(newRow));
            }
            return items;
        }

        private static DictionaryItem DatamappingAlarmResult(DataRow dr)
        {
            DictionaryItem item = new DictionaryItem
            {
                Id = DataTypeHelper.Convert<Guid>(dr[AlarmPetreatmentResultItemTable.IdColumnName]),
                Text = DataTypeHelper.Convert<string>(dr[AlarmPetreatmentResultItemTable.TextColumnName]),
                Default = DataTypeHelper.Convert<bool>(dr[AlarmPetreatmentResultItemTable.IsDefaultItemColumnName]),
                Comment = DataTypeHelper.Convert<string>(dr[AlarmPetreatmentResultItemTable.CommentColumnName]),
                SortIndex = DataTypeHelper.Convert<int>(dr[AlarmPetreatmentResultItemTable.SortIndexColumnName]),
            };
            return item;
        }

        #endregion

        #region 防区数据

        private List<DefenceLevel> DatamappingDefenceLevels()
        {
            List<DefenceLevel> items = new List<DefenceLevel>();
            DataTable dt = dictionaryDataSet.Tables[DefenceLevelTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                items.Add(DatamappingDefenceLevel(row));
            }
            return items;
        }

        /// <summary>
        /// The table's Priority column becomes Level on the DefenceLevel object.
        /// </summary>
        private DefenceLevel DatamappingDefenceLevel(DataRow levelRow)
        {
            return new DefenceLevel
            {
                Id = DataTypeHelper.Convert<Guid>(levelRow[DefenceLevelTable.IdColumnName]),
                Text = DataTypeHelper.Convert<string>(levelRow[DefenceLevelTable.TextColumnName]),
                Comment = DataTypeHelper.Convert<string>(levelRow[DefenceLevelTable.CommentColumnName]),
                Level = DataTypeHelper.Convert<int>(levelRow[DefenceLevelTable.PriorityColumnName])
            };
        }

        private List<DefenceZoneType> DatamappingDefenceZoneTypes()
        {
            List<DefenceZoneType> items = new List<DefenceZoneType>();
            DataTable dt = dictionaryDataSet.Tables[DefenceZoneTypeTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                items.Add(DatamappingDefenceZoneType(row));
            }
            return items;
        }

        private DefenceZoneType DatamappingDefenceZoneType(DataRow typeRow)
        {
            return new DefenceZoneType()
            {
                Id = DataTypeHelper.Convert<Guid>(typeRow[DefenceZoneTypeTable.IdColumnName]),
                Text = DataTypeHelper.Convert<string>(typeRow[DefenceZoneTypeTable.TextColumnName]),
                Comment = DataTypeHelper.Convert<string>(typeRow[DefenceZoneTypeTable.CommentColumnName]),
            };
        }

        /// <summary>
        /// Works in two passes. The first creates every zone, and the second links parents to
        /// children, so a child row that comes before its parent row is still linked.
        /// </summary>
        private List<CustomerDefenceZone> DatamappingCustomerDefenceZones()
        {
            List<CustomerDefenceZone> items = new List<CustomerDefenceZone>();
            DataTable dt = dictionaryDataSet.Tables[CustomerDefenceZoneTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                items.Add(DatamappingCDZ(row));
            }
            foreach (var cdz in items)
            {
                // Builds a filter like "ParentZoneId='<id>'" from the Guid's string form. The
                // table is scanned once per zone, so the work grows with the square of the row
                // count.
                DataRow[] rows = dt.Select(CustomerDefenceZoneTable.ParentZoneIdColumnName + "='" + cdz.Id + "'");
                foreach (var row in rows)
                {
                    var childId = DataTypeHelper.Convert<Guid>(row[CustomerDefenceZoneTable.IdColumnName]);
                    // Looks the child up in items so that the link joins the same objects that are
                    // returned. A row whose object is missing is skipped.
                    CustomerDefenceZone childCdz = items.Find(p => p.Id == childId);
                    if (childCdz != null)
                    {
                        CreateDefenceZoneRouter(cdz, childCdz);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// ParentZoneId is not read here. The parent link is set only by CreateDefenceZoneRouter
        /// during the second pass.
        /// </summary>
        private CustomerDefenceZone DatamappingCDZ(DataRow zoneRow)
        {
            return new CustomerDefenceZone
            {
                Id = DataTypeHelper.Convert<Guid>(zoneRow[CustomerDefenceZoneTable.IdColumnName]),
                Code = DataTypeHelper.Convert<string>(zoneRow[CustomerDefenceZoneTable.CodeColumnName]),
                Name = DataTypeHelper.Convert<string>(zoneRow[CustomerDefenceZoneTable.TextColumnName]),
                Comment = DataTypeHelper.Convert<string>(zoneRow[CustomerDefenceZoneTable.CommentColumnName]),
            };
        }

        /// <summary>
        /// Sets both directions of the link. Nothing checks for duplicates, so each qualifying row
        /// adds one child entry.
        /// </summary>
        private void CreateDefenceZoneRouter(CustomerDefenceZone parent, CustomerDefenceZone child)
        {
            parent.CDZChildren.Add(child);
            child.ParentCDZ = parent;
        }

        private List<DeviceDefenceZone> DatamappingDeviceDefenceZones()
        {
            List<DeviceDefenceZone> items = new List<DeviceDefenceZone>();
            DataTable dt = dictionaryDataSet.Tables[DeviceDefenceZoneTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                items.Add(DatamappingDeviceDefenceZone(row));
            }
            return items;
        }

        /// <summary>
        /// Maps one device zone and resolves its level, type and customer zone by id. This relies
        /// on defenceLevels, defenceZoneTypes and customerDefenceZones being mapped already.
        /// </summary>
        private DeviceDefenceZone DatamappingDeviceDefenceZone(DataRow dzRow)
        {
            var zone = new DeviceDefenceZone()
            {
                Id = DataTypeHelper.Convert<Guid>(dzRow[DeviceDefenceZoneTable.IdColumnName]),
                Name = DataTypeHelper.Convert<string>(dzRow[DeviceDefenceZoneTable.TextColumnName]),
                Code = DataTypeHelper.Convert<string>(dzRow[DeviceDefenceZoneTable.CodeColumnName]),
                GIS_X = DataTypeHelper.Convert<double>(dzRow[DeviceDefenceZoneTable.GIS_XColumnName]),
                GIS_Y = DataTypeHelper.Convert<double>(dzRow[DeviceDefenceZoneTable.GIS_YColumnName]),
                GIS_Z = DataTypeHelper.Convert<double>(dzRow[DeviceDefenceZoneTable.GIS_ZColumnName]),
            };

            // The integer column is cast to DefenceZoneStatus and handed to CopyZoneStatus instead
            // of being assigned to a property.
            zone.CopyZoneStatus((DefenceZoneStatus) DataTypeHelper.Convert<int>(dzRow[DeviceDefenceZoneTable.ZoneStatusColumnName]));

            Guid levelId = DataTypeHelper.Convert<Guid>(dzRow[DeviceDefenceZoneTable.DefenceLevelIdColumnName]);
            Guid cdzId = DataTypeHelper.Convert<Guid>(dzRow[DeviceDefenceZoneTable.CustomerZoneIdColumnName]);
            Guid typeId = DataTypeHelper.Convert<Guid>(dzRow[DeviceDefenceZoneTable.DefenceZoneTypeIdColumnName]);
            // Find returns null when no level or type has the id, which leaves DefenceLevel or
            // ZoneType null on the zone.
            zone.DefenceLevel = defenceLevels.Find(p => p.Id == levelId);
            zone.ZoneType = defenceZoneTypes.Find(p => p.Id == typeId);
            CustomerDefenceZone cdz = customerDefenceZones.Find(p => p.Id == cdzId);
            // A zone whose customer zone id matches nothing keeps no parent and is not listed
            // under any customer zone.
            if (cdz != null)
            {
                zone.ParentDefenceZone = cdz;
                cdz.DDZChildren.Add(zone);
            }
            return zone;
        }

        /// <summary>
        /// Used for every node type except cameras. Repeat calls do not duplicate list entries, but
        /// BelongsToDefenceZone is always overwritten and the node is not removed from an earlier
        /// zone's lists.
        /// </summary>
        private static void AddToDeviceDefenceZone(DeviceDefenceZone zone, Node node)
        {
            // 如果节点不在设防区中，就放入设防区
            if (!zone.Nodes.Contains(node))
            {
                zone.Nodes.Add(node);
            }

            // Lights and speakers are also kept in typed lists on the zone. The choice is made by
            // NodeType, not by the object's runtime type.
            if (node.NodeType == NodeType.Light && !zone.Lights.Contains((Light)node))
            {
                zone.Lights.Add((Light)node);
            }

            if (node.NodeType == NodeType.Speaker && !zone.Speakers.Contains((Speaker)node))
            {
                zone.Speakers.Add((Speaker)node);
            }
            node.BelongsToDefenceZone = zone;
        }

        /// <summary>
        /// Camera version, in which a main membership beats any other. A non-main row only places
        /// the camera in a zone when it has none yet.
        /// </summary>
        private static void AddToDeviceDefenceZone(DeviceDefenceZone zone, Node node, bool isMain)
        {
            if (isMain)
            {
                // For example, rows for zone A (non-main) then zone B (main): A first takes the
                // camera, then B moves it out of A.Nodes and into B.Nodes.
                if (node.BelongsToDefenceZone != null && node.BelongsToDefenceZone != zone)
                {
                    node.BelongsToDefenceZone.Nodes.Remove(node);
                    zone.Nodes.Add(node);
                    node.BelongsToDefenceZone = zone;
                }
                else if (node.BelongsToDefenceZone == null)
                {
                    zone.Nodes.Add(node);
                    node.BelongsToDefenceZone = zone;
                }
            }
            else if (node.BelongsToDefenceZone == null)
            {
                zone.Nodes.Add(node);
                node.BelongsToDefenceZone = zone;
            }
        }

        /// <summary>
        /// An id that matches no zone is ignored, so the node stays outside every zone.
        /// </summary>
        private static void AddToDeviceDefenceZone(List<DeviceDefenceZone> zones, Guid zoneId, Node node)
        {
            var zone = zones.Find(p => p.Id == zoneId);
            if (zone != null)
            {
                AddToDeviceDefenceZone(zone, node);
            }
        }

        /// <summary>
        /// 根据设备ID找到其所在设防区的ID
        /// </summary>
        /// <param name="ds">数据来源</param>
        /// <param name="nodeGlobalId">设备ID</param>
        /// <returns></returns>
        private static Guid? FindMainDDZ(DataSet ds, Guid nodeGlobalId)
        {
            // Each call scans the NodeInDDZ table once with Select, so mapping N nodes costs N
            // scans.
            var nodeTable = ds.Tables[NodeInDDZTable.TableName];

            var nodeRelations = nodeTable.Select(NodeInDDZTable.NodeGlobalIdColumnName + "='" + nodeGlobalId + "'");
            // A node with no rows gets null and joins no zone.
            if (nodeRelations.Length == 0)
                return null;

            DataRow mainRow = null;
            // The IsMainNode flag is read only when there are several rows. A single row is used
            // even when its flag is false.
            if (nodeRelations.Length > 1)
            {
                foreach (var dataRow in nodeRelations)
                {
                    if (DataTypeHelper.Convert<bool>(dataRow[NodeInDDZTable.IsMainNodeColumnName]))
                    {
                        mainRow = dataRow;
                        break;
                    }
                }
            }
            // For rows A(false) and B(true) the result is B. For rows A(false) and B(false) it
            // falls back to A, the first row Select returned.
            if (mainRow == null)
            {
                mainRow = nodeRelations[0];
            }

            // Whether this id matches a mapped zone is checked later by the list overload of
            // AddToDeviceDefenceZone.
            return DataTypeHelper.Convert<Guid?>(mainRow[NodeInDDZTable.ZoneIdColumnName]);
        }
        #endregion
        
        #region 设备数据

        private List<DeviceControlBox> DatamappingControlBoxes()
        {
            List<DeviceControlBox> items = new List<DeviceControlBox>();
            DataTable dt = dictionaryDataSet.Tables[DeviceControlBoxTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                items.Add(DatamappingControlBox(row));
            }
            return items;
        }

        private DeviceControlBox DatamappingControlBox(DataRow dzRow)
        {
            return new DeviceControlBox
            {
                Id = DataTypeHelper.Convert<Guid>(dzRow[DeviceControlBoxTable.IdColumnName]),
                Name = DataTypeHelper.Convert<string>(dzRow[DeviceControlBoxTable.TextColumnName]),
                Code = DataTypeHelper.Convert<string>(dzRow[DeviceControlBoxTable.CodeColumnName]),
                Comment = DataTypeHelper.Convert<string>(dzRow[DeviceControlBoxTable.CommentColumnName])
            };
        }

        /// <summary>
        /// ControlBox is set only when the node is first added, so a repeat call for the same box
        /// changes nothing.
        /// </summary>
        private void AddNodeToControlBox(DeviceControlBox controlBox, Node node)
        {
            if (!controlBox.Nodes.Contains(node))
            {
                controlBox.Nodes.Add(node);
                node.ControlBox = controlBox;
            }
        }

        /// <summary>
        /// A BoxId that matches no mapped box is ignored.
        /// </summary>
        private void AddNodeToControlBox(Guid controlBoxId, Node node)
        {
            var controlBox = controlBoxes.Find(p => p.Id == controlBoxId);
            if (controlBox != null)
            {
                AddNodeToControlBox(controlBox, node);
            }
        }

        private void ApplyStatus(Node node, int status)
        { }

        /// <summary>
        /// 计算机数据映射
        /// </summary>
        /// <returns></returns>
        private List<Computer> DatamappingComputers()
        {
            List<Computer> items = new List<Computer>();
            DataTable dt = dictionaryDataSet.Tables[ComputerTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                var item = DatamappingComputer(newRow);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Unlike the other node mappers, this one does not consult NodeInDDZ or BoxId, so
        /// computers never join a zone or control box here.
        /// </summary>
        private Computer DatamappingComputer(DataRow computerRow)
        {
            var computer = new Computer();
            computer.GlobalId = DataTypeHelper.Convert<Guid>(computerRow[ComputerTable.NodeGlobalIdColumnName]);
            computer.NodeType = DataTypeHelper.Convert<NodeType>(computerRow[ComputerTable.NodeTypeColumnName]);
            computer.IPAddress = DataTypeHelper.Convert<string>(computerRow[ComputerTable.IPColumnName]);
            computer.Title = DataTypeHelper.Convert<string>(computerRow[ComputerTable.NameColumnName]);
            computer.Code = DataTypeHelper.Convert<string>(computerRow[ComputerTable.CodeColumnName]);

            // The integer status is cast to DeviceStatus and passed to CopyDeviceStatus instead of
            // being assigned.
            computer.CopyDeviceStatus((DeviceStatus) DataTypeHelper.Convert<int>(computerRow[ComputerTable.NodeStatusColumnName]));

            // When the core id has no value, CoreNodeId is left unset and a debug line records the
            // node's type and global id.
            var coreId = DataTypeHelper.Convert<Guid?>(computerRow[ComputerTable.NodeIdColumnName]);
            if (!coreId.HasValue)
            {
                DebugHelper.Write("类型为 {0} 的节点 {1} 没有注册核心系统设备编号", computer.NodeType, computer.GlobalId);
            }
            else
            {
                computer.CoreNodeId = coreId;
            }
            return computer;
        }
        /// <summary>
        /// CAN适配器数据映射
        /// </summary>
        /// <returns></returns>
        private List<CAN_Adapter> DatamappingCANs()
        {
            List<CAN_Adapter> items = new List<CAN_Adapter>();
            DataTable dt = dictionaryDataSet.Tables[CANTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                var item = DatamappingCAN(newRow);
                if(item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Follows the shared node pattern: basic columns, status, core id, then zone membership
        /// through FindMainDDZ, then the control box from BoxId.
        /// </summary>
        private CAN_Adapter DatamappingCAN(DataRow dr)
        {
            var node = new CAN_Adapter();
            
            node.GlobalId = DataTypeHelper.Convert<Guid>(dr[CANTable.NodeGlobalIdColumnName]);
            node.NodeType = DataTypeHelper.Convert<NodeType>(dr[CANTable.NodeTypeColumnName]);
            node.IPAddress = DataTypeHelper.Convert<string>(dr[CANTable.IPColumnName]);
            node.Title = DataTypeHelper.Convert<string>(dr[CANTable.NameColumnName]);
            node.Code = DataTypeHelper.Convert<string>(dr[CANTable.CodeColumnName]);

            node.CopyDeviceStatus((DeviceStatus)DataTypeHelper.Convert<int>(dr[CANTable.NodeStatusColumnName]));

            var coreId = DataTypeHelper.Convert<Guid?>(dr[CANTable.NodeIdColumnName]);
            if (!coreId.HasValue)
            {
                DebugHelper.Write("类型为 {0} 的节点 {1} 没有注册核心系统设备编号", node.NodeType, node.GlobalId);
            }
            else
            {
                node.CoreNodeId = coreId;
            }

            // The zone comes from NodeInDDZ rows, not from a column on this table. It is resolved
            // against the deviceDefenceZones list mapped earlier in Analyse.
            Guid? mainDDZId = FindMainDDZ(dictionaryDataSet, node.GlobalId);
            if (mainDDZId != null)
            {
                AddToDeviceDefenceZone(deviceDefenceZones, mainDDZId.Value, node);
            }

            // The box id is nullable, so a node with no box value skips the lookup.
            Guid? controlBoxId = DataTypeHelper.Convert<Guid?>(dr[CANTable.BoxIdColumnName]);
            if (controlBoxId != null)
            {
                AddNodeToControlBox(controlBoxId.Value, node);
            }

            return node;
        }

        /// <summary>
        /// IO控制器数据映射
        /// </summary>
        /// <returns></returns>
        private List<DigitalIOController> DatamappingIOControllers()
        {
            List<DigitalIOController> items = new List<DigitalIOController>();
            DataTable dt = dictionaryDataSet.Tables[IOControllerTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                var item = DatamappingIOController(newRow);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Same steps as DatamappingCAN, reading the IO controller table's columns.
        /// </summary>
        private DigitalIOController DatamappingIOController(DataRow dr)
        {
            var node = new DigitalIOController();

            node.GlobalId = DataTypeHelper.Convert<Guid>(dr[IOControllerTable.NodeGlobalIdColumnName]);
            node.NodeType = DataTypeHelper.Convert<NodeType>(dr[IOControllerTable.NodeTypeColumnName]);
            node.IPAddress = DataTypeHelper.Convert<string>(dr[IOControllerTable.IPColumnName]);
            node.Title = DataTypeHelper.Convert<string>(dr[IOControllerTable.NameColumnName]);
            node.Code = DataTypeHelper.Convert<string>(dr[IOControllerTable.CodeColumnName]);

            node.CopyDeviceStatus((DeviceStatus)DataTypeHelper.Convert<int>(dr[IOControllerTable.NodeStatusColumnName]));

            var coreId = DataTypeHelper.Convert<Guid?>(dr[IOControllerTable.NodeIdColumnName]);
            if (!coreId.HasValue)
            {
                DebugHelper.Write("类型为 {0} 的节点 {1} 没有注册核心系统设备编号", node.NodeType, node.GlobalId);
            }
            else
            {
                node.CoreNodeId = coreId;
            }

            Guid? mainDDZId = FindMainDDZ(dictionaryDataSet, node.GlobalId);
            if (mainDDZId != null)
            {
                AddToDeviceDefenceZone(deviceDefenceZones, mainDDZId.Value, node);
            }

            Guid? controlBoxId = DataTypeHelper.Convert<Guid?>(dr[IOControllerTable.BoxIdColumnName]);
            if (controlBoxId != null)
            {
                AddNodeToControlBox(controlBoxId.Value, node);
            }

            return node;
        }

        /// <summary>
        /// 音视频编码器数据映射
        /// </summary>
        /// <returns></returns>
        private List<AudioVideoCodec> DatamappingAVCodecs()
        {
            List<AudioVideoCodec> items = new List<AudioVideoCodec>();
            DataTable dt = dictionaryDataSet.Tables[AudioVideoCodecTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                var item = DatamappingAVCodec(newRow);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Same steps as DatamappingCAN, reading the codec table's columns.
        /// </summary>
        private AudioVideoCodec DatamappingAVCodec(DataRow dr)
        {
            var node = new AudioVideoCodec();

            node.GlobalId = DataTypeHelper.Convert<Guid>(dr[AudioVideoCodecTable.NodeGlobalIdColumnName]);
            node.NodeType = DataTypeHelper.Convert<NodeType>(dr[AudioVideoCodecTable.NodeTypeColumnName]);
            node.IPAddress = DataTypeHelper.Convert<string>(dr[AudioVideoCodecTable.IPColumnName]);
            node.Title = DataTypeHelper.Convert<string>(dr[AudioVideoCodecTable.NameColumnName]);
            node.Code = DataTypeHelper.Convert<string>(dr[AudioVideoCodecTable.CodeColumnName]);

            node.CopyDeviceStatus((DeviceStatus)DataTypeHelper.Convert<int>(dr[AudioVideoCodecTable.NodeStatusColumnName]));

            var coreId = DataTypeHelper.Convert<Guid?>(dr[AudioVideoCodecTable.NodeIdColumnName]);
            if (!coreId.HasValue)
            {
                DebugHelper.Write("类型为 {0} 的节点 {1} 没有注册核心系统设备编号", node.NodeType, node.GlobalId);
            }
            else
            {
                node.CoreNodeId = coreId;
            }
                       
            Guid? mainDDZId = FindMainDDZ(dictionaryDataSet, node.GlobalId);
            if (mainDDZId != null)
            {
                AddToDeviceDefenceZone(deviceDefenceZones, mainDDZId.Value, node);
            }

            Guid? controlBoxId = DataTypeHelper.Convert<Guid?>(dr[AudioVideoCodecTable.BoxIdColumnName]);
            if (controlBoxId != null)
            {
                AddNodeToControlBox(controlBoxId.Value, node);
            }

            return node;
        }

        /// <summary>
        /// 可视警报装置数据映射
        /// </summary>
        /// <returns></returns>
        private List<Speaker> DatamappingSpeakers()
        {
            List<Speaker> items = new List<Speaker>();
            DataTable dt = dictionaryDataSet.Tables[SpeakerTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                var item = DatamappingSpeaker(newRow);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Reads the name, code, status, core id, zone and box from the speaker row. Joining a zone
        /// adds the node to zone.Speakers only when its NodeType is Speaker.
        /// </summary>
        private Speaker DatamappingSpeaker(DataRow speakerDR)
        {
            var node = new Speaker();
            node.GlobalId = DataTypeHelper.Convert<Guid>(speakerDR[SpeakerTable.NodeGlobalIdColumnName]);
            node.Title = DataTypeHelper.Convert<string>(speakerDR[SpeakerTable.NameColumnName]);
            node.Code = DataTypeHelper.Convert<string>(speakerDR[SpeakerTable.CodeColumnName]);
            node.CopyDeviceStatus((DeviceStatus)DataTypeHelper.Convert<int>(speakerDR[SpeakerTable.NodeStatusColumnName]));
            var coreId = DataTypeHelper.Convert<Guid?>(speakerDR[SpeakerTable.NodeIdColumnName]);
            if (!coreId.HasValue)
            {
                DebugHelper.Write("类型为 {0} 的节点 {1} 没有注册核心系统设备编号", node.NodeType, node.GlobalId);
            }
            else
            {
                node.CoreNodeId = coreId;
            }

            Guid? mainDDZId = FindMainDDZ(dictionaryDataSet, node.GlobalId);
            if (mainDDZId != null)
            {
                AddToDeviceDefenceZone(deviceDefenceZones, mainDDZId.Value, node);
            }

            Guid? speakerControlBoxId = DataTypeHelper.Convert<Guid?>(speakerDR[SpeakerTable.BoxIdColumnName]);
            if (speakerControlBoxId != null)
            {
                AddNodeToControlBox(speakerControlBoxId.Value, node);
            }

            return node;
        }

        /// <summary>
        /// 电源开关数据映射
        /// </summary>
        /// <returns></returns>
        private List<PowerSwitch> DatamappingPowerSwitches()
        {
            List<PowerSwitch> items = new List<PowerSwitch>();
            DataTable dt = dictionaryDataSet.Tables[SwitchTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                var item = DatamappingPowerSwitch(newRow);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Besides the shared steps, it copies the Number column into NodeNumber. The switch later
        /// supplies power to nodes through CreatePowerSupplyRelation.
        /// </summary>
        private PowerSwitch DatamappingPowerSwitch(DataRow dr)
        {
            var node = new PowerSwitch();
            node.GlobalId = DataTypeHelper.Convert<Guid>(dr[SwitchTable.NodeGlobalIdColumnName]);
            node.NodeType = DataTypeHelper.Convert<NodeType>(dr[SwitchTable.NodeTypeColumnName]);
            node.NodeNumber = DataTypeHelper.Convert<int>(dr[SwitchTable.NumberColumnName]);
            node.Title = DataTypeHelper.Convert<string>(dr[SwitchTable.NameColumnName]);
            node.Code = DataTypeHelper.Convert<string>(dr[SwitchTable.CodeColumnName]);

            node.CopyDeviceStatus((DeviceStatus)DataTypeHelper.Convert<int>(dr[SwitchTable.NodeStatusColumnName]));

            var coreId = DataTypeHelper.Convert<Guid?>(dr[SwitchTable.NodeIdColumnName]);
            if (!coreId.HasValue)
            {
                DebugHelper.Write("类型为 {0} 的节点 {1} 没有注册核心系统设备编号", node.NodeType, node.GlobalId);
            }
            else
            {
                node.CoreNodeId = coreId;
            }

            Guid? mainDDZId = FindMainDDZ(dictionaryDataSet, node.GlobalId);
            if (mainDDZId != null)
            {
                AddToDeviceDefenceZone(deviceDefenceZones, mainDDZId.Value, node);
            }

            Guid? controlBoxId = DataTypeHelper.Convert<Guid?>(dr[SwitchTable.BoxIdColumnName]);
            if (controlBoxId != null)
            {
                AddNodeToControlBox(controlBoxId.Value, node);
            }

            return node;
        }

        /// <summary>
        /// 灯光闪烁数据映射
        /// </summary>
        /// <returns></returns>
        private List<Light> DatamappingLights()
        {
            List<Light> items = new List<Light>();
            DataTable dt = dictionaryDataSet.Tables[LightTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                var item = DatamappingLight(newRow);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// After joining a zone through the non-camera path, a node whose NodeType is Light is also
        /// added to zone.Lights.
        /// </summary>
        private Light DatamappingLight(DataRow dr)
        {
            var node = new Light();
            node.GlobalId = DataTypeHelper.Convert<Guid>(dr[LightTable.NodeGlobalIdColumnName]);
            node.NodeType = DataTypeHelper.Convert<NodeType>(dr[LightTable.NodeTypeColumnName]);
            node.Title = DataTypeHelper.Convert<string>(dr[LightTable.NameColumnName]);
            node.Code = DataTypeHelper.Convert<string>(dr[LightTable.CodeColumnName]);

            node.CopyDeviceStatus((DeviceStatus)DataTypeHelper.Convert<int>(dr[LightTable.NodeStatusColumnName]));

            var coreId = DataTypeHelper.Convert<Guid?>(dr[LightTable.NodeIdColumnName]);
            if (!coreId.HasValue)
            {
                DebugHelper.Write("类型为 {0} 的节点 {1} 没有注册核心系统设备编号", node.NodeType, node.GlobalId);
            }
            else
            {
                node.CoreNodeId = coreId;
            }

            Guid? mainDDZId = FindMainDDZ(dictionaryDataSet, node.GlobalId);
            if (mainDDZId != null)
            {
                AddToDeviceDefenceZone(deviceDefenceZones, mainDDZId.Value, node);
            }

            Guid? controlBoxId = DataTypeHelper.Convert<Guid?>(dr[LightTable.BoxIdColumnName]);
            if (controlBoxId != null)
            {
                AddNodeToControlBox(controlBoxId.Value, node);
            }

            return node;
        }

        /// <summary>
        /// 摄像机数据映射
        /// </summary>
        /// <returns></returns>
        private List<Camera> DatamappingCameras()
        {
            List<Camera> items = new List<Camera>();
            DataTable dt = dictionaryDataSet.Tables[CameraTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                var item = DatamappingCamera(newRow);
                if (item != null)
                {
                    items.Add(item);
                }
            }

            // Runs after all camera rows are mapped, because a zone's main row may come after its
            // beside rows.
            CheckMainCameraInDDZ();

            return items;
        }

        /// <summary>
        /// Cameras differ from the other nodes: every NodeInDDZ row for the camera is applied, so a
        /// camera can be the main or a beside camera in several zones.
        /// </summary>
        private Camera DatamappingCamera(DataRow dr)
        {
            var node = new Camera();
            node.GlobalId = DataTypeHelper.Convert<Guid>(dr[CameraTable.NodeGlobalIdColumnName]);
            node.NodeType = DataTypeHelper.Convert<NodeType>(dr[CameraTable.NodeTypeColumnName]);
            node.Title = DataTypeHelper.Convert<string>(dr[CameraTable.NameColumnName]);
            node.Code = DataTypeHelper.Convert<string>(dr[CameraTable.CodeColumnName]);

            node.CopyDeviceStatus((DeviceStatus)DataTypeHelper.Convert<int>(dr[CameraTable.NodeStatusColumnName]));

            var coreId = DataTypeHelper.Convert<Guid?>(dr[CameraTable.NodeIdColumnName]);
            if (!coreId.HasValue)
            {
                DebugHelper.Write("类型为 {0} 的节点 {1} 没有注册核心系统设备编号", node.NodeType, node.GlobalId);
            }
            else
            {
                node.CoreNodeId = coreId;
            }

            DataRow[] nodeRelations =
                dictionaryDataSet.Tables[NodeInDDZTable.TableName].Select(NodeInDDZTable.NodeGlobalIdColumnName + "='" + node.GlobalId + "'");
            foreach (DataRow relationRow in nodeRelations)
            {
                Guid zoneId = DataTypeHelper.Convert<Guid>(relationRow[NodeInDDZTable.ZoneIdColumnName]);
                // DeviceDefenceZones reads the same list that Analyse assigned to
                // deviceDefenceZones earlier.
                DeviceDefenceZone zone = DeviceDefenceZones.Find(p => p.Id == zoneId);
                if (zone != null)
                {
                    // Each row's own flag decides the camera's role in that zone, independent of
                    // its other rows.
                    bool isMain = DataTypeHelper.Convert<bool>(relationRow[NodeInDDZTable.IsMainNodeColumnName]);
                    AddCameraToDeviceDefenceZone(zone, node, isMain);
                }
            }

            Guid? controlBoxId = DataTypeHelper.Convert<Guid?>(dr[CameraTable.BoxIdColumnName]);
            if (controlBoxId != null)
            {
                AddNodeToControlBox(controlBoxId.Value, node);
            }

            return node;
        }

        /// <summary>
        /// A later main row for the same zone replaces MainCamera. Beside rows append without a
        /// duplicate check.
        /// </summary>
        private static void AddCameraToDeviceDefenceZone(DeviceDefenceZone zone, Camera camera, bool isMain)
        {
            if (isMain)
            {
                zone.MainCamera = camera;
            }
            else
            {
                zone.BesideCameras.Add(camera);
            }

            // MainCamera and BesideCameras are set before membership is decided. A camera can
            // therefore be a beside camera of one zone while belonging to another.
            AddToDeviceDefenceZone(zone, camera, isMain);
        }

        /// <summary>
        /// For example, a zone with no main camera and beside cameras [c1, c2] ends with main c1
        /// and beside [c2]. Zones that already have a main camera, or have no cameras, are left as
        /// they are.
        /// </summary>
        private void CheckMainCameraInDDZ()
        {
            foreach (var zone in deviceDefenceZones)
            {
                if (zone.MainCamera == null && zone.BesideCameras.Count > 0)
                {
                    zone.MainCamera = zone.BesideCameras[0];
                    zone.BesideCameras.Remove(zone.MainCamera);
                }
            }
        }

        /// <summary>
        /// 多端接口设备 / DN节点数据映射
        /// </summary>
        private List<DNNode> DatamappingDNs()
        {
            List<DNNode> items = new List<DNNode>();
            DataTable dt = dictionaryDataSet.Tables[MultiNodeTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                var item = DatamappingDN(newRow);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Same steps as the switch mapping, including copying Number into NodeNumber.
        /// </summary>
        private DNNode DatamappingDN(DataRow dr)
        {
            var node = new DNNode();
            node.GlobalId = DataTypeHelper.Convert<Guid>(dr[MultiNodeTable.NodeGlobalIdColumnName]);
            node.NodeType = DataTypeHelper.Convert<NodeType>(dr[MultiNodeTable.NodeTypeColumnName]);
            node.NodeNumber = DataTypeHelper.Convert<int>(dr[MultiNodeTable.NumberColumnName]);
            node.Title = DataTypeHelper.Convert<string>(dr[MultiNodeTable.NameColumnName]);
            node.Code = DataTypeHelper.Convert<string>(dr[MultiNodeTable.CodeColumnName]);

            node.CopyDeviceStatus((DeviceStatus)DataTypeHelper.Convert<int>(dr[MultiNodeTable.NodeStatusColumnName]));

            var coreId = DataTypeHelper.Convert<Guid?>(dr[MultiNodeTable.NodeIdColumnName]);
            if (!coreId.HasValue)
            {
                DebugHelper.Write("类型为 {0} 的节点 {1} 没有注册核心系统设备编号", node.NodeType, node.GlobalId);
            }
            else
            {
                node.CoreNodeId = coreId;
            }

            Guid? mainDDZId = FindMainDDZ(dictionaryDataSet, node.GlobalId);
            if (mainDDZId != null)
            {
                AddToDeviceDefenceZone(deviceDefenceZones, mainDDZId.Value, node);
            }

            Guid? controlBoxId = DataTypeHelper.Convert<Guid?>(dr[MultiNodeTable.BoxIdColumnName]);
            if (controlBoxId != null)
            {
                AddNodeToControlBox(controlBoxId.Value, node);
            }

            return node;
        }
        
        private List<AnchorPoint> DatamappingAnchorpoints()
        {
            List<AnchorPoint> items = new List<AnchorPoint>();
            DataTable dt = dictionaryDataSet.Tables[AnchorPointTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                items.Add(DatamappingAnchorPoint(row));
            }
            return items;
        }

        /// <summary>
        /// Nodes are attached later by AnalyseLocationRelations, once AllNodes has been built.
        /// </summary>
        private AnchorPoint DatamappingAnchorPoint(DataRow dzRow)
        {
            return new AnchorPoint
            {
                Id = DataTypeHelper.Convert<Guid>(dzRow[AnchorPointTable.IdColumnName]),
                Name = DataTypeHelper.Convert<string>(dzRow[AnchorPointTable.TextColumnName]),
                Code = DataTypeHelper.Convert<string>(dzRow[AnchorPointTable.CodeColumnName]),
                Comment = DataTypeHelper.Convert<string>(dzRow[AnchorPointTable.CommentColumnName])
            };
        }

        /// <summary>
        /// Adds each node to both AllIPNodes and AllNodes. It relies on Analyse having cleared both
        /// lists first.
        /// </summary>
        private void MergeIPNodes()
        {
            foreach (var node in computers)
            {
                AllIPNodes.Add(node);
                AllNodes.Add(node);
            }

            foreach (var node in _CAN_Adapters)
            {
                AllIPNodes.Add(node);
                AllNodes.Add(node);
            }

            foreach (var node in _ioControllers)
            {
                AllIPNodes.Add(node);
                AllNodes.Add(node);
            }

            foreach (var node in avCodecs)
            {
                AllIPNodes.Add(node);
                AllNodes.Add(node);
            }
        }

        /// <summary>
        /// Runs after MergeIPNodes, so the ID nodes follow the IP nodes in AllNodes.
        /// </summary>
        private void MergeIDNodes()
        {
            foreach (var node in powerSwitches)
            {
                AllIDNodes.Add(node);
                AllNodes.Add(node);
            }

            foreach (var node in lights)
            {
                AllIDNodes.Add(node);
                AllNodes.Add(node);
            }

            foreach (var node in cameras)
            {
                AllIDNodes.Add(node);
                AllNodes.Add(node);
            }

            foreach (var node in speakers)
            {
                AllIDNodes.Add(node);
                AllNodes.Add(node);
            }

            foreach (var node in multiNodeControllers)
            {
                AllIDNodes.Add(node);
                AllNodes.Add(node);
            }
        }

        #endregion

        #region 拓扑关系（节点与设防区、开关与用电设备、节点到设备端的数据通路）

        private void AnalyseLocationRelations()
        {
            DataTable dt = dictionaryDataSet.Tables[NodeLocationRelationTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                Guid anchorId = DataTypeHelper.Convert<Guid>(row[NodeLocationRelationTable.AnchorPointIdColumnName]);
                Guid nodeId = DataTypeHelper.Convert<Guid>(row[NodeLocationRelationTable.NodeGlobalIdColumnName]);
                CreateLocationRelation(anchorId, nodeId);
            }
        }

        /// <summary>
        /// Builds a many-to-many link. Both sides are guarded by Contains, so a repeated row adds
        /// nothing, and a row with an unknown anchor or node id is skipped.
        /// </summary>
        private void CreateLocationRelation(Guid anchorId, Guid nodeId)
        {
            var anchor = AnchorPoints.Find(p => p.Id == anchorId);
            var node = AllNodes.Find(p => p.GlobalId == nodeId);
            if (anchor != null && node != null)
            {
                if (!node.AnchorPoints.Contains(anchor))
                {
                    node.AnchorPoints.Add(anchor);
                }
                if (!anchor.Nodes.Contains(node))
                {
                    anchor.Nodes.Add(node);
                }
            }
        }

        private void AnalysePowerSupplyRelations()
        {
            DataTable dt = dictionaryDataSet.Tables[PowerSupplyRelationTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                Guid switchId = DataTypeHelper.Convert<Guid>(row[PowerSupplyRelationTable.PowerNodeIdColumnName]);
                Guid electrictId = DataTypeHelper.Convert<Guid>(row[PowerSupplyRelationTable.ElectricityNodeIdColumnName]);
                CreatePowerSupplyRelation(switchId, electrictId);
            }
        }

        /// <summary>
        /// The switch is looked up only among PowerSwitches, while the consumer can be any node in
        /// AllNodes.
        /// </summary>
        private void CreatePowerSupplyRelation(Guid switchId, Guid electrictId)
        {
            var powerSwitch = PowerSwitches.Find(p => p.GlobalId == switchId);
            var electrict = AllNodes.Find(p => p.GlobalId == electrictId);
            // A switch listed as its own consumer is skipped.
            if (powerSwitch != null && electrict != null && powerSwitch != electrict)
            {
                // A repeated row adds nothing. If a node is listed under two switches, PowerSwitch
                // ends as the later switch while both switches list the node.
                if (!powerSwitch.ElectrictNodes.Contains(electrict))
                {
                    powerSwitch.ElectrictNodes.Add(electrict);
                    electrict.PowerSwitch = powerSwitch;
                }
            }
        }

        private void AnalyseDataLinkRelations()
        {
            DataTable dt = dictionaryDataSet.Tables[NodeDataLinkRelationTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                Guid parentId =
                    DataTypeHelper.Convert<Guid>(row[NodeDataLinkRelationTable.ParentNodeGlobalIdColumnName]);
                Guid childId = DataTypeHelper.Convert<Guid>(row[NodeDataLinkRelationTable.ChildNodeGlobalIdColumnName]);
                CreateDataLinkRelation(parentId, childId);
            }
        }

        /// <summary>
        /// Only the child's DataLink is edited. The parent object is not changed directly here.
        /// Rows whose parent or child id is not in AllNodes are skipped.
        /// </summary>
        private void CreateDataLinkRelation(Guid parentId, Guid childId)
        {
            var parent = AllNodes.Find(p => p.GlobalId == parentId);
            var child = AllNodes.Find(p => p.GlobalId == childId);
            if (parent != null && child != null)
            {
                // The Parent assignment sits between BeginUpdate and EndUpdate(false) on the
                // child's DataLink. The three calls belong together.
                child.DataLink.BeginUpdate();
                child.DataLink.Parent = parent;
                child.DataLink.EndUpdate(false);
            }
        }

        private void AnalysePhysicalLinkRelations()
        {
            DataTable dt = dictionaryDataSet.Tables[NodePhysicalLinkRelationTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                Guid parentId =
                    DataTypeHelper.Convert<Guid>(row[NodePhysicalLinkRelationTable.ParentNodeGlobalIdColumnName]);
                Guid childId =
                    DataTypeHelper.Convert<Guid>(row[NodePhysicalLinkRelationTable.ChildNodeGlobalIdColumnName]);
                CreatePhysicalLinkRelation(parentId, childId);
            }
        }

        /// <summary>
        /// Same shape as CreateDataLinkRelation, applied to PhysicalLink.
        /// </summary>
        private void CreatePhysicalLinkRelation(Guid parentId, Guid childId)
        {
            var parent = AllNodes.Find(p => p.GlobalId == parentId);
            var child = AllNodes.Find(p => p.GlobalId == childId);
            if (parent != null && child != null)
            {
                child.PhysicalLink.BeginUpdate();
                child.PhysicalLink.Parent = parent;
                child.PhysicalLink.EndUpdate(false);
            }
        }

        #endregion

        #region 部门数据

        /// <summary>
        /// Uses the same two passes as customer zones: create every department, then link each one
        /// to the rows whose ParentId equals its Id.
        /// </summary>
        private List<Department> DatamappingDepartments()
        {
            List<Department> items = new List<Department>();
            DataTable dt = dictionaryDataSet.Tables[DepartmentTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                items.Add(DatamappingDepartment(newRow));
            }

            foreach (var department in items)
            {
                // Uses one Select scan per department. A department that no row names as its child
                // keeps Parent unset and acts as a root.
                DataRow[] rows = dt.Select(DepartmentTable.ParentIdColumnName + "='" + department.Id + "'");
                foreach (var row in rows)
                {
                    var childId = DataTypeHelper.Convert<Guid>(row[DepartmentTable.IdColumnName]);
                    Department childDept = items.Find(p => p.Id == childId);
                    if (childDept != null)
                    {
                        CreateDepartmentRouter(department, childDept);
                    }
                }
            }
            return items;
        }

        private Department DatamappingDepartment(DataRow dr)
        {
            return new Department
            {
                Id = DataTypeHelper.Convert<Guid>(dr[DepartmentTable.IdColumnName]),
                Name = DataTypeHelper.Convert<string>(dr[DepartmentTable.NameColumnName]),
                Comment = DataTypeHelper.Convert<string>(dr[DepartmentTable.CommentsColumnName]),
                SortIndex = DataTypeHelper.Convert<int>(dr[DepartmentTable.SortIndexColumnName]),
            };
        }

        /// <summary>
        /// 建立部门与部门的父子关联关系
        /// </summary>
        /// <param name="parent">父部门</param>
        /// <param name="child">子部门</param>
        private void CreateDepartmentRouter(Department parent, Department child)
        {
            // Links both directions with no duplicate check.
            parent.Children.Add(child);
            child.Parent = parent;
        }

        #endregion

        #region 用户数据

        private List<User> DatamappingUsers()
        {
            List<User> items = new List<User>();
            DataTable dt = dictionaryDataSet.Tables[UserTable.TableName];
            // Set when any mapped row is a super admin. Otherwise the shared default account is
            // appended after the table's rows.
            bool foundSuperAdmin = false;
            foreach (DataRow newRow in dt.Rows)
            {
                User user = DatamappingUser(newRow);
                if (user.IsSuperAdmin)
                {
                    foundSuperAdmin = true;
                }
                items.Add(user);
            }
            if (!foundSuperAdmin)
            {
                // The default account joins the list like any other user, so a UsersAndRoles row
                // carrying its UserID links roles to it too.
                items.Add(User.DefaultSuperAdmin);
            }
            return items;
        }

        private User DatamappingUser(DataRow dr)
        {
            User item = new User();
            item.UserID = DataTypeHelper.Convert<Guid>(dr[UserTable.IdColumnName]);
            item.LoginName = DataTypeHelper.Convert<string>(dr[UserTable.LoginNameColumnName]);
            item.Alias = DataTypeHelper.Convert<string>(dr[UserTable.AliasColumnName]);
            item.Enable = DataTypeHelper.Convert<bool>(dr[UserTable.EnableColumnName]);

            Guid? deptId = DataTypeHelper.Convert<Guid?>(dr[UserTable.DepartmentIdColumnName]);
            if (deptId != null)
            {
                // Reads the departments field, so DatamappingDepartments must run first. An
                // unknown department id leaves Department unset and adds the user to no
                // department.
                Department dept = departments.Find(p => p.Id == deptId.Value);
                if (dept != null)
                {
                    item.Department = dept;
                    dept.Users.Add(item);
                }
            }
            return item;
        }

        #endregion

        #region 角色数据

        private List<Role> DatamappingRoles()
        {
            List<Role> items = new List<Role>();
            DataTable dt = dictionaryDataSet.Tables[RoleTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                items.Add(DatamappingRole(newRow));
            }
            return items;
        }

        /// <summary>
        /// Copies all five role columns. Modules and users are linked afterwards by the two
        /// relation analyses.
        /// </summary>
        private Role DatamappingRole(DataRow dr)
        {
            Role item = new Role();
            item.Id = DataTypeHelper.Convert<Guid>(dr[RoleTable.IdColumnName]);
            item.Name = DataTypeHelper.Convert<string>(dr[RoleTable.NameColumnName]);
            item.Comment = DataTypeHelper.Convert<string>(dr[RoleTable.CommentsColumnName]);
            item.SortIndex = DataTypeHelper.Convert<int>(dr[RoleTable.SortIndexColumnName]);
            item.Enable = DataTypeHelper.Convert<bool>(dr[RoleTable.EnableColumnName]);
            return item;
        }

        private List<Module> DatamappingModules()
        {
            List<Module> items = new List<Module>();
            DataTable dt = dictionaryDataSet.Tables[ModuleTable.TableName];
            foreach (DataRow newRow in dt.Rows)
            {
                items.Add(DatamappingModule(newRow));
            }
            return items;
        }

        private Module DatamappingModule(DataRow dr)
        {
            Module item = new Module();
            item.Id = DataTypeHelper.Convert<Guid>(dr[ModuleTable.IdColumnName]);
            item.Name = DataTypeHelper.Convert<string>(dr[ModuleTable.NameColumnName]);
            item.Comment = DataTypeHelper.Convert<string>(dr[ModuleTable.CommentsColumnName]);
            item.SortIndex = DataTypeHelper.Convert<int>(dr[ModuleTable.SortIndexColumnName]);
            item.Enable = DataTypeHelper.Convert<bool>(dr[ModuleTable.EnableColumnName]);
            return item;
        }

        /// <summary>
        /// Only the role side is filled, and nothing checks for duplicates, so a repeated row adds
        /// the module twice.
        /// </summary>
        private void AnalyseRoleModuleRelation()
        {
            DataTable dt = dictionaryDataSet.Tables[ModulesAndRolesTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                Guid roleId = DataTypeHelper.Convert<Guid>(row[ModulesAndRolesTable.RoleIdColumnName]);
                Guid moduleId = DataTypeHelper.Convert<Guid>(row[ModulesAndRolesTable.ModuleIdColumnName]);
                var role = roles.Find(p => p.Id == roleId);
                var module = modules.Find(p => p.Id == moduleId);
                if (role != null && module != null)
                {
                    role.Modules.Add(module);
                }
            }
        }

        /// <summary>
        /// Links both sides with no duplicate check. Rows whose user or role id is unknown are
        /// skipped.
        /// </summary>
        private void AnalyseUserRoleRelation()
        {
            DataTable dt = dictionaryDataSet.Tables[UsersAndRolesTable.TableName];
            foreach (DataRow row in dt.Rows)
            {
                Guid userId = DataTypeHelper.Convert<Guid>(row[UsersAndRolesTable.UserIdColumnName]);
                Guid roleId = DataTypeHelper.Convert<Guid>(row[UsersAndRolesTable.RoleIdColumnName]);
                var role = roles.Find(p => p.Id == roleId);
                var user = users.Find(p => p.UserID == userId);
                if (role != null && user != null)
                {
                    role.Users.Add(user);
                    user.Roles.Add(role);
                }
            }
        }

        #endregion

        #region 仿真

        /// <summary>
        /// Simulation helper that writes an integer status into the matching node row. For example,
        /// Camera with id g sets NodeStatus on the first CameraTable row whose NodeGlobalId is g.
        /// Mapped node objects change only when Analyse runs again.
        /// </summary>
        public void ChangeNodeStatus(NodeType nodeType, Guid nodeId, int status)
        {
            DataTable dt = null;
            DataRow[] rows = null;

            string keyName = string.Empty;
            string statusName = string.Empty;

            switch (nodeType)
            {
                case NodeType.Camera:
                    dt = dictionaryDataSet.Tables[CameraTable.TableName];
                    keyName = CameraTable.NodeGlobalIdColumnName;
                    statusName = CameraTable.NodeStatusColumnName;
                    break;
                case NodeType.CAN:
                    dt = dictionaryDataSet.Tables[CANTable.TableName];
                    keyName = CANTable.NodeGlobalIdColumnName;
                    statusName = CANTable.NodeStatusColumnName;
                    break;
                // Two node types share the IO controller table.
                case NodeType.ICPCON:
                case NodeType.ioLogic:
                    dt = dictionaryDataSet.Tables[IOControllerTable.TableName];
                    keyName = IOControllerTable.NodeGlobalIdColumnName;
                    statusName = IOControllerTable.NodeStatusColumnName;
                    break;
                case NodeType.Light:
                    dt = dictionaryDataSet.Tables[LightTable.TableName];
                    keyName = LightTable.NodeGlobalIdColumnName;
                    statusName = LightTable.NodeStatusColumnName;
                    break;
                case NodeType.Multi_Node:
                    dt = dictionaryDataSet.Tables[MultiNodeTable.TableName];
                    keyName = MultiNodeTable.NodeGlobalIdColumnName;
                    statusName = MultiNodeTable.NodeStatusColumnName;
                    break;
                case NodeType.Server:
                    dt = dictionaryDataSet.Tables[ComputerTable.TableName];
                    keyName = ComputerTable.NodeGlobalIdColumnName;
                    statusName = ComputerTable.NodeStatusColumnName;
                    break;
                case NodeType.Speaker:
                    dt = dictionaryDataSet.Tables[SpeakerTable.TableName];
                    keyName = SpeakerTable.NodeGlobalIdColumnName;
                    statusName = SpeakerTable.NodeStatusColumnName;
                    break;
                case NodeType.Switch:
                    dt = dictionaryDataSet.Tables[SwitchTable.TableName];
                    keyName = SwitchTable.NodeGlobalIdColumnName;
                    statusName = SwitchTable.NodeStatusColumnName;
                    break;
                case NodeType.VerintAudioCodec:
                    dt = dictionaryDataSet.Tables[AudioVideoCodecTable.TableName];
                    keyName = AudioVideoCodecTable.NodeGlobalIdColumnName;
                    statusName = AudioVideoCodecTable.NodeStatusColumnName;
                    break;
            }
            // Any NodeType not listed above leaves dt null, and the call does nothing.
            if (dt != null)
            {
                // Only the first matching row is changed. An id with no row changes nothing.
                rows = dt.Select(keyName + "='" + nodeId + "'");
                if (rows.Length > 0)
                {
                    rows[0][statusName] = status;
                    // AcceptChanges makes the new value the row's original value, so the edit is
                    // not reported as a pending change afterwards.
                    dt.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Same as ChangeNodeStatus for the device zone table. The DeviceDefenceZone object gets
        /// the new status only when Analyse maps it again.
        /// </summary>
        public void ChangeDefenceZoneStatus(Guid dzId, int status)
        {
            DataTable dt = dictionaryDataSet.Tables[DeviceDefenceZoneTable.TableName];
            DataRow[] rows = dt.Select(DeviceDefenceZoneTable.IdColumnName + "='" + dzId + "'");
            if (rows.Length > 0)
            {
                rows[0][DeviceDefenceZoneTable.ZoneStatusColumnName] = status;
                dt.AcceptChanges();
            }
        }

        #endregion
        
        #region 分步加载数据

        /// <summary>
        /// Puts the cursor before the first item. The next MoveNextDataItem then stays on index 0
        /// instead of advancing.
        /// </summary>
        public void ResetDataItemIndex()
        {
            currentDataItemIndex = 0;
            dataIndexIsHead = true;
        }

        /// <summary>
        /// Together with dataIndexIsHead, this is the step-wise loading cursor. It is per instance,
        /// while ItemsSequence is shared by all instances.
        /// </summary>
        private int currentDataItemIndex = 0;
        private bool dataIndexIsHead = true;

        /// <summary>
        /// The order in which MoveNextDataItem visits the 19 data groups. Get and Fill pick their
        /// handler by type, so only this array decides the visiting order.
        /// </summary>
        private static GlobalDataItemType[] ItemsSequence = new[]
        {
            GlobalDataItemType.AlarmConfig,
            GlobalDataItemType.Cameraes,
            GlobalDataItemType.CANNodes,
            GlobalDataItemType.Codecs,
            GlobalDataItemType.EnumDisplay,
            GlobalDataItemType.IOControlls,
            GlobalDataItemType.Lights,
            GlobalDataItemType.LocationConfig,
            GlobalDataItemType.MultiNodes,
            GlobalDataItemType.NodeDataLinkRef,

            GlobalDataItemType.NodeInDDZ,
            GlobalDataItemType.NodeLocationRef,
            GlobalDataItemType.NodePhysicalLinkRef,
            GlobalDataItemType.NodePowerSupplyRef,
            GlobalDataItemType.SecurityConfig,
            GlobalDataItemType.ServerNodes,
            GlobalDataItemType.Speakers,
            GlobalDataItemType.Switches,
            GlobalDataItemType.AlarmPriority, 
        };
        
        /// <summary>
        /// Each handler returns true when it handles the given item type. Returning false passes
        /// the request on to the next handler in the array.
        /// </summary>
        private delegate bool GetSequenceDataDelegate(GlobalDataItemType itemType, ref DataSet ds);

        /// <summary>
        /// Built on the first GetDataItems call. Each handler checks its own type, so the array
        /// order does not change results.
        /// </summary>
        private GetSequenceDataDelegate[] GetSequenceDataMethods = null;

        private delegate bool FillSequenceDataDelegate(GlobalDataItemType itemType, DataSet ds);

        private FillSequenceDataDelegate[] FillSequenceDataMethods = null;

        /// <summary>
        /// Clamps the index into the sequence. For example, with 19 items an index of 25 reports
        /// the last item, AlarmPriority.
        /// </summary>
        public GlobalDataItemType CurrentDataItemType
        {
            get
            {
                if (currentDataItemIndex < 0)
                    return ItemsSequence[0];
                if (currentDataItemIndex >= ItemsSequence.Length)
                    return ItemsSequence[ItemsSequence.Length - 1];
                return ItemsSequence[currentDataItemIndex];
            }
        }

        /// <summary>
        /// 移动到下一个数据项，如果有下一个数据项则返回true，否则返回false
        /// </summary>
        /// <returns></returns>
        public bool MoveNextDataItem()
        {
            // Walking from a reset with 19 items: call 1 only clears the head flag (index 0,
            // AlarmConfig), calls 2 to 19 advance to indexes 1 to 18, and call 20 returns false.
            if (currentDataItemIndex >= ItemsSequence.Length - 1)
            {
                return false;
            }
            // Skipping the increment on the first call lets a loop of "while MoveNextDataItem"
            // start at item 0.
            if (dataIndexIsHead)
            {
                dataIndexIsHead = false;
            }
            else
            {
                ++currentDataItemIndex;
            }
            return true;
        }

        /// <summary>
        /// Returns a new DataSet holding copies of the tables for one data group. Changes the
        /// caller makes to it do not reach the dictionary.
        /// </summary>
        public DataSet GetDataItems(GlobalDataItemType dataItemType)
        {
            DataSet ds = new DataSet();

            if (GetSequenceDataMethods == null)
            {
                GetSequenceDataMethods = new GetSequenceDataDelegate[]
                {
                    GetAlarmConfig,
                    GetCameraes,
                    GetCANNodes,
                    GetCodecs,
                    GetEnumDisplay,
                    GetIOControlls,
                    GetLights,
                    GetLocationConfig,
                    GetMultiNodes,
                    GetNodeDataLinkRef,

                    GetNodeInDDZ,
                    GetNodeLocationRef,
                    GetNodePhysicalLinkRef,
                    GetNodePowerSupplyRef,
                    GetSecurityConfig,
                    GetServerNodes,
                    GetSpeakers,
                    GetSwitches,
                    GetAlarmPriority,
                };
            }

            // Stops at the first handler that accepts the type. A type that no handler accepts
            // returns an empty set.
            foreach (var method in GetSequenceDataMethods)
            {
                if ( method(dataItemType,ref ds))
                    break;
            }

            return ds;
        }

        /// <summary>
        /// The tables are added in a fixed order (audio files, levels, measures, results).
        /// FillAlarmConfig reads them back by the same positions.
        /// </summary>
        private bool GetAlarmConfig(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.AlarmConfig)
            {
                // Copy brings both structure and rows and keeps the table name. Each table must
                // exist by name in the dictionary, or the Copy call fails.
                ds.Tables.Add(DictionaryDataSet.Tables[AudioFileTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[AlarmLevelTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[AlarmPretreatmentMeasureItemTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[AlarmPetreatmentResultItemTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetCameraes(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.Cameraes)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[CameraTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetCANNodes(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.CANNodes)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[CANTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetCodecs(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.Codecs)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[AudioVideoCodecTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetEnumDisplay(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.EnumDisplay)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[EnumTypeTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[EnumValueTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetIOControlls(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.IOControlls)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[IOControllerTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetLights(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.Lights)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[LightTable.TableName].Copy());
                return true;
            }
            return false;
        }

        /// <summary>
        /// The positions used here are 0 defence levels, 1 customer zones, 2 device zones, 3
        /// control boxes and 4 anchor points. FillLocationConfig expects the same order.
        /// </summary>
        private bool GetLocationConfig(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.LocationConfig)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[DefenceLevelTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[CustomerDefenceZoneTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[DeviceDefenceZoneTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[DeviceControlBoxTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[AnchorPointTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetMultiNodes(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.MultiNodes)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[MultiNodeTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetNodeDataLinkRef(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.NodeDataLinkRef)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[NodeDataLinkRelationTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetNodeInDDZ(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.NodeInDDZ)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[NodeInDDZTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetNodeLocationRef(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.NodeLocationRef)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[NodeLocationRelationTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetNodePhysicalLinkRef(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.NodePhysicalLinkRef)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[NodePhysicalLinkRelationTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetNodePowerSupplyRef(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.NodePowerSupplyRef)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[PowerSupplyRelationTable.TableName].Copy());
                return true;
            }
            return false;
        }

        /// <summary>
        /// The positions used here are 0 roles, 1 modules, 2 module-role links, 3 users, 4
        /// user-role links and 5 departments. FillSecurityConfig expects the same order.
        /// </summary>
        private bool GetSecurityConfig(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.SecurityConfig)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[RoleTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[ModuleTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[ModulesAndRolesTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[UserTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[UsersAndRolesTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[DepartmentTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetServerNodes(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.ServerNodes)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[ComputerTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetSpeakers(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.Speakers)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[SpeakerTable.TableName].Copy());
                return true;
            }
            return false;
        }

        private bool GetSwitches(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.Switches)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[SwitchTable.TableName].Copy());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Zone types are at position 0 and priorities at position 1, matching FillAlarmPriority.
        /// </summary>
        private bool GetAlarmPriority(GlobalDataItemType itemType, ref DataSet ds)
        {
            if (itemType == GlobalDataItemType.AlarmPriority)
            {
                ds.Tables.Add(DictionaryDataSet.Tables[DefenceZoneTypeTable.TableName].Copy());
                ds.Tables.Add(DictionaryDataSet.Tables[AlarmPriorityTable.TableName].Copy());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores one data group, received from GetDataItems on another instance, into this
        /// dictionary. Object lists are not rebuilt and IsDirty is not set, so Analyse must run to
        /// see the new rows.
        /// </summary>
        public void FillDataItems(GlobalDataItemType dataItemType, DataSet ds)
        {
            if (FillSequenceDataMethods == null)
            {
                FillSequenceDataMethods = new FillSequenceDataDelegate[]
                {
                    FillAlarmConfig,
                    FillCameraes,
                    FillCANNodes,
                    FillCodecs,
                    FillEnumDisplay,
                    FillIOControlls,
                    FillLights,
                    FillLocationConfig,
                    FillMultiNodes,
                    FillNodeDataLinkRef,

                    FillNodeInDDZ,
                    FillNodeLocationRef,
                    FillNodePhysicalLinkRef,
                    FillNodePowerSupplyRef,
                    FillSecurityConfig,
                    FillServerNodes,
                    FillSpeakers,
                    FillSwitches,
                    FillAlarmPriority,
                };
            }

            // The first handler that accepts the type stores the tables and ends the call. An
            // unknown type changes nothing.
            foreach (var method in FillSequenceDataMethods)
            {
                if (method(dataItemType, ds))
                    return;
            }
        }

        /// <summary>
        /// Replaces a table's rows while keeping the existing table object, or adds a renamed copy
        /// when the name is not present yet.
        /// </summary>
        private void FillTableData(string tableName, DataTable sourceTable)
        {
            if (DictionaryDataSet.Tables.Contains(tableName))
            {
                // Clear removes the rows but keeps the schema. Merge then adds the source rows,
                // with any extra source columns added by Merge's default schema handling.
                DictionaryDataSet.Tables[tableName].Clear();
                DictionaryDataSet.Tables[tableName].Merge(sourceTable);
            }
            else
            {
                // The copy is renamed so that the table can be found by the constant even when the
                // source table carried another name.
                DataTable dataTable = sourceTable.Copy();
                dataTable.TableName = tableName;
                DictionaryDataSet.Tables.Add(dataTable);
            }
        }

        /// <summary>
        /// Reads tables by position, so the incoming set must hold them in the order GetAlarmConfig
        /// added them. A shorter set makes the indexer throw.
        /// </summary>
        private bool FillAlarmConfig(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.AlarmConfig)
            {
                FillTableData(AudioFileTable.TableName, ds.Tables[0]);
                FillTableData(AlarmLevelTable.TableName, ds.Tables[1]);
                FillTableData(AlarmPretreatmentMeasureItemTable.TableName, ds.Tables[2]);
                FillTableData(AlarmPetreatmentResultItemTable.TableName, ds.Tables[3]);
                // Each Fill handler accepts changes on the whole dictionary, so rows merged in are
                // marked unchanged.
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        /// <summary>
        /// This and the other single-table handlers below read only ds.Tables[0] and ignore any
        /// further tables.
        /// </summary>
        private bool FillCameraes(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.Cameraes)
            {
                FillTableData(CameraTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillCANNodes(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.CANNodes)
            {
                FillTableData(CANTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillCodecs(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.Codecs)
            {
                FillTableData(AudioVideoCodecTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillEnumDisplay(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.EnumDisplay)
            {
                FillTableData(EnumTypeTable.TableName, ds.Tables[0]);
                FillTableData(EnumValueTable.TableName, ds.Tables[1]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillIOControlls(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.IOControlls)
            {
                FillTableData(IOControllerTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillLights(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.Lights)
            {
                FillTableData(LightTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Expects the five location tables in the order GetLocationConfig adds them. A set built
        /// in another order puts rows under the wrong names.
        /// </summary>
        private bool FillLocationConfig(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.LocationConfig)
            {
                FillTableData(DefenceLevelTable.TableName, ds.Tables[0]);
                FillTableData(CustomerDefenceZoneTable.TableName, ds.Tables[1]);
                FillTableData(DeviceDefenceZoneTable.TableName, ds.Tables[2]);
                FillTableData(DeviceControlBoxTable.TableName, ds.Tables[3]);
                FillTableData(AnchorPointTable.TableName, ds.Tables[4]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillMultiNodes(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.MultiNodes)
            {
                FillTableData(MultiNodeTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillNodeDataLinkRef(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.NodeDataLinkRef)
            {
                FillTableData(NodeDataLinkRelationTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillNodeInDDZ(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.NodeInDDZ)
            {
                FillTableData(NodeInDDZTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillNodeLocationRef(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.NodeLocationRef)
            {
                FillTableData(NodeLocationRelationTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillNodePhysicalLinkRef(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.NodePhysicalLinkRef)
            {
                FillTableData(NodePhysicalLinkRelationTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillNodePowerSupplyRef(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.NodePowerSupplyRef)
            {
                FillTableData(PowerSupplyRelationTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Expects the six security tables in the order GetSecurityConfig adds them. Users are
        /// stored at position 3 and departments at position 5.
        /// </summary>
        private bool FillSecurityConfig(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.SecurityConfig)
            {
                FillTableData(RoleTable.TableName, ds.Tables[0]);
                FillTableData(ModuleTable.TableName, ds.Tables[1]);
                FillTableData(ModulesAndRolesTable.TableName, ds.Tables[2]);
                FillTableData(UserTable.TableName, ds.Tables[3]);
                FillTableData(UsersAndRolesTable.TableName, ds.Tables[4]);
                FillTableData(DepartmentTable.TableName, ds.Tables[5]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillServerNodes(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.ServerNodes)
            {
                FillTableData(ComputerTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillSpeakers(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.Speakers)
            {
                FillTableData(SpeakerTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        private bool FillSwitches(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.Switches)
            {
                FillTableData(SwitchTable.TableName, ds.Tables[0]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Zone types are read from position 0 and priorities from position 1. Both are needed
        /// before Analyse can map device zones and alarm priorities.
        /// </summary>
        private bool FillAlarmPriority(GlobalDataItemType itemType, DataSet ds)
        {
            if (itemType == GlobalDataItemType.AlarmPriority)
            {
                FillTableData(DefenceZoneTypeTable.TableName, ds.Tables[0]);
                FillTableData(AlarmPriorityTable.TableName, ds.Tables[1]);
                DictionaryDataSet.AcceptChanges();
                return true;
            }
            return false;
        }

        #endregion
    }
}
