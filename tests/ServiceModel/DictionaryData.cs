/*
 * Each call to Create builds a fresh DataSet whose tables are named Table0 to Table32, with the
 * columns listed in Columns and typed by a naming rule, then fills it row by row with the sample
 * site. The Guid fields are drawn once per run and shared, so tests can find the zones, nodes,
 * users and departments they expect after analysis. Node rows take their ids from these fields,
 * and link tables join them by id.
 */
using System;
using System.Data;
using CYLETOR.Ants.App.Service.Model;
using D = CYLETOR.Ants.App.Service.Model.GlobalDictionary;

namespace CYLETOR.Ants.App.Tests.ServiceModel
{
    /// <summary>
    /// The 33-table DataSet that the data provider hands to GlobalDictionary.ChangeTablesName, in
    /// index order, with a small site: two customer zones, two device zones, a server, an I/O
    /// controller, a power switch feeding a speaker and a light, three cameras, users and roles.
    /// </summary>
    public static class DictionaryData
    {
        /// <summary>
        /// Guid.NewGuid runs once, when the class is first used, so every Create call in a run
        /// reuses the same ids.
        /// </summary>
        public static readonly Guid SiteZone = Guid.NewGuid(), NorthZone = Guid.NewGuid();
        public static readonly Guid GateZone = Guid.NewGuid(), YardZone = Guid.NewGuid();
        public static readonly Guid Level = Guid.NewGuid(), ZoneType = Guid.NewGuid(), AlarmLevel = Guid.NewGuid(), Sound = Guid.NewGuid();
        public static readonly Guid Server = Guid.NewGuid(), IOController = Guid.NewGuid(), Switch = Guid.NewGuid();
        public static readonly Guid Speaker = Guid.NewGuid(), Light = Guid.NewGuid(), Detector = Guid.NewGuid();
        public static readonly Guid MainCamera = Guid.NewGuid(), SideCamera = Guid.NewGuid(), YardCamera = Guid.NewGuid();
        public static readonly Guid Box = Guid.NewGuid(), Anchor = Guid.NewGuid();
        public static readonly Guid Security = Guid.NewGuid(), NightShift = Guid.NewGuid();
        public static readonly Guid Guard = Guid.NewGuid(), Operator = Guid.NewGuid(), Module = Guid.NewGuid();
        public static readonly Guid NodeTypeEnum = Guid.NewGuid();

        /// <summary>
        /// The IP node tables (20 to 23) share one column list and the ID node tables (24 to 28)
        /// share another; the ID list ends with the switch table's Number column.
        /// </summary>
        static readonly string[] IPNodeColumns = { D.IPNodeTable.NodeGlobalIdColumnName, D.IPNodeTable.NodeIdColumnName, D.IPNodeTable.IPColumnName,
            D.IPNodeTable.CodeColumnName, D.IPNodeTable.NameColumnName, D.IPNodeTable.BoxIdColumnName, D.IPNodeTable.NodeStatusColumnName, D.IPNodeTable.NodeTypeColumnName };
        static readonly string[] IDNodeColumns = { D.IDNodeTable.NodeGlobalIdColumnName, D.IDNodeTable.NodeIdColumnName, D.IDNodeTable.CodeColumnName,
            D.IDNodeTable.NameColumnName, D.IDNodeTable.BoxIdColumnName, D.IDNodeTable.NodeStatusColumnName, D.IDNodeTable.NodeTypeColumnName, D.SwitchTable.NumberColumnName };

        /// <summary>
        /// One column list per table; a list's position in this array becomes the table's index and
        /// name.
        /// </summary>
        static readonly string[][] Columns =
        {
            new[] { "Id", "Name", "Comments", "Enable", "SortIndex" },
            new[] { "Id", "Name", "Comments", "Enable", "SortIndex" },
            new[] { "Id", "RoleId", "ModuleId" },
            new[] { "Id", "LoginName", "Alias", "Enable", "DepartmentId" },
            new[] { "Id", "RoleId", "UserId" },
            new[] { "Id", "Name", "Comments", "SortIndex", "ParentId" },
            new[] { "Id", "Text", "FilePath", "FileName", "FileStatus", "IsDefaultItem", "Comment", "Interval" },
            new[] { "Id", "Text", "Priority", "LevelMapping", "AudioFileId", "Comment" },
            new[] { "Id", "Text", "SortIndex", "IsDefaultItem", "Comment" },
            new[] { "Id", "Text", "SortIndex", "IsDefaultItem", "Comment" },
            new[] { "Id", "Text", "Priority", "Comment" },
            new[] { "Id", "Code", "Text", "ParentZoneId", "Comment" },
            new[] { "Id", "Code", "Text", "DefenceLevelId", "CustomerZoneId", "Comment", "GIS_X", "GIS_Y", "GIS_Z", "ZoneStatus", "DefenceZoneTypeId" },
            new[] { "Id", "Code", "Text", "Comment" },
            new[] { "Id", "Code", "Text", "Comment" },
            new[] { "Id", "ZoneId", "NodeGlobalId", "IsMainNode" },
            new[] { "Id", "AnchorPointId", "NodeGlobalId" },
            new[] { "Id", "ParentNodeGlobalId", "ChildNodeGlobalId" },
            new[] { "Id", "PowerNodeId", "ElectricityNodeId" },
            new[] { "Id", "ParentNodeGlobalId", "ChildNodeGlobalId" },
            IPNodeColumns, IPNodeColumns, IPNodeColumns, IPNodeColumns,
            IDNodeColumns, IDNodeColumns, IDNodeColumns, IDNodeColumns, IDNodeColumns,
            new[] { "EnumTypeId", "TypeAssembly", "TypeNamespace", "TypeName" },
            new[] { "EnumValueId", "EnumTypeId", "Value", "Chinese" },
            new[] { "TypeId", "Text", "Comment" },
            new[] { "DefenceZoneTypeId", "AlarmLevelId", "Priority" },
        };

        /// <summary>
        /// Shorthand for a database null among row values.
        /// </summary>
        static readonly object No = DBNull.Value;

        /// <summary>Column types as the database gives them.</summary>
        static Type ColumnType(string column)
        {
            // Order matters: the Id suffix is tested first, so names like ParentZoneId or
            // EnumValueId become Guid. Enable and names starting with Is become bool, GIS_
            // coordinates become double, and the listed counters become int; anything else, such
            // as Code or FilePath, stays string.
            if (column.EndsWith("Id")) return typeof(Guid);
            if (column == "Enable" || column.StartsWith("Is")) return typeof(bool);
            if (column.StartsWith("GIS_")) return typeof(double);
            if (Array.IndexOf(new[] { "SortIndex", "FileStatus", "Interval", "Priority", "LevelMapping", "ZoneStatus", "NodeStatus", "NodeType", "Number" }, column) >= 0)
                return typeof(int);
            return typeof(string);
        }

        static void Row(DataSet ds, int table, params object[] values)
        {
            // Values fill columns by position from the first. Null becomes DBNull, and columns
            // past the last value stay DBNull, as the light row's Number in Table25 does.
            DataRow row = ds.Tables[table].NewRow();
            for (int i = 0; i < values.Length; i++) row[i] = values[i] ?? DBNull.Value;
            ds.Tables[table].Rows.Add(row);
        }

        /// <summary>
        /// A link row is a fresh Id followed by the two joined ids.
        /// </summary>
        static void Link(DataSet ds, int table, Guid first, Guid second)
        {
            Row(ds, table, Guid.NewGuid(), first, second);
        }

        /// <summary>
        /// withUsers: false leaves the user table (3) and the role-to-user table (4) empty, which
        /// the tests use to see the default super admin take their place.
        /// </summary>
        public static DataSet Create(bool withUsers = true)
        {
            var ds = new DataSet();
            // Tables are added in order, so each gets index i and the name "Table" + i.
            for (int i = 0; i < Columns.Length; i++)
            {
                DataTable table = ds.Tables.Add("Table" + i);
                foreach (string column in Columns[i])
                    table.Columns.Add(column, ColumnType(column));
            }

            // Table 0 holds the Operator role, and the Table 2 link grants it the module in Table
            // 1.
            Row(ds, 0, Operator, "Operator", "", true, 1);
            Row(ds, 1, Module, "Alarm processing", "", true, 1);
            Link(ds, 2, Operator, Module);
            // Departments: Security has no parent, and Night shift sits under it.
            Row(ds, 5, Security, "Security", "", 1, No);
            Row(ds, 5, NightShift, "Night shift", "", 2, Security);
            if (withUsers)
            {
                // The guard belongs to Night shift and gets the Operator role; the admin user has
                // no department.
                Row(ds, 3, Guard, "guard", "Guard", true, NightShift);
                Row(ds, 3, Guid.NewGuid(), "admin", "Administrator", true, No);
                Link(ds, 4, Operator, Guard);
            }

            Row(ds, 6, Sound, "Siren", "sounds", "siren.wav", 0, true, "", 5);
            // LevelMapping 5 is binary 101, and the tests expect core alarm levels 0 and 2 from
            // it.
            Row(ds, 7, AlarmLevel, "High", 1, 5, Guid.NewGuid(), "");
            Row(ds, 8, Guid.NewGuid(), "Call the guard", 1, true, "");
            Row(ds, 9, Guid.NewGuid(), "False alarm", 1, false, "");
            Row(ds, 10, Level, "First", 1, "");
            // Customer zones: North's parent is Site, and Site's null parent makes it the one the
            // tests expect as root.
            Row(ds, 11, SiteZone, "S", "Site", No, "");
            Row(ds, 11, NorthZone, "N", "North", SiteZone, "");
            // Both device zones sit under North with level First and zone type Perimeter. Gate
            // carries GIS_X 1.5 and GIS_Y 2.5 and status 0, while Yard's status is
            // DefenceZoneStatus.Normal.
            Row(ds, 12, GateZone, "G", "Gate", Level, NorthZone, "", 1.5, 2.5, 0, 0, ZoneType);
            Row(ds, 12, YardZone, "Y", "Yard", Level, NorthZone, "", 0, 0, 0, (int)DefenceZoneStatus.Normal, ZoneType);
            Row(ds, 13, Box, "B1", "Box", "");
            Row(ds, 14, Anchor, "P1", "Pillar", "");

            // Zone membership: MainCamera is flagged main in Gate and SideCamera isn't.
            // YardCamera, Yard's only camera, isn't flagged either, yet the tests expect it as
            // Yard's main camera.
            Row(ds, 15, Guid.NewGuid(), GateZone, MainCamera, true);
            Row(ds, 15, Guid.NewGuid(), GateZone, SideCamera, false);
            Row(ds, 15, Guid.NewGuid(), YardZone, YardCamera, false);
            Row(ds, 15, Guid.NewGuid(), GateZone, Speaker, false);
            Row(ds, 15, Guid.NewGuid(), GateZone, Light, false);
            Row(ds, 15, Guid.NewGuid(), YardZone, Detector, true);
            // The pillar holds MainCamera, the server is MainCamera's data link parent, the switch
            // feeds the speaker and the light, and the I/O controller is the switch's physical
            // parent.
            Link(ds, 16, Anchor, MainCamera);
            Link(ds, 17, Server, MainCamera);
            Link(ds, 18, Switch, Speaker);
            Link(ds, 18, Switch, Light);
            Link(ds, 19, IOController, Switch);

            // Tables 21 and 23 stay empty, so the site has two IP nodes and seven ID nodes.
            Row(ds, 20, Server, Guid.NewGuid(), "127.0.0.1", "S1", "Server", No, 0, (int)NodeType.Server);
            Row(ds, 22, IOController, Guid.NewGuid(), "127.0.0.11", "IO1", "Gate I/O", Box, 0, (int)NodeType.ICPCON);
            // The switch's Number is 3, and the tests expect the speaker and light it feeds to
            // report 3 as well.
            Row(ds, 24, Switch, Guid.NewGuid(), "SW1", "Gate power", Box, 0, (int)NodeType.Switch, 3);
            Row(ds, 25, Light, Guid.NewGuid(), "L1", "Gate light", No, 0, (int)NodeType.Light);
            Row(ds, 26, Detector, Guid.NewGuid(), "M1", "Yard detector", No, 0, (int)NodeType.Multi_Node, 9);
            // Box B1 holds the I/O controller, the switch and this camera, three nodes in all.
            Row(ds, 27, MainCamera, Guid.NewGuid(), "C1", "Gate camera", Box, 0, (int)NodeType.Camera);
            Row(ds, 27, SideCamera, Guid.NewGuid(), "C2", "Gate side camera", No, 0, (int)NodeType.Camera);
            // YardCamera has no NodeId, which the tests expect to show up as a null CoreNodeId.
            Row(ds, 27, YardCamera, No, "C3", "Yard camera", No, 0, (int)NodeType.Camera);
            Row(ds, 28, Speaker, Guid.NewGuid(), "SP1", "Gate speaker", No, 0, (int)NodeType.Speaker);

            // An enum type row naming NodeType, followed by translations for two of its members;
            // no other member has one.
            Row(ds, 29, NodeTypeEnum, "CYLETOR.Ants.App.Service.Model", "CYLETOR.Ants.App.Service.Model", "NodeType");
            Row(ds, 30, Guid.NewGuid(), NodeTypeEnum, "Camera", "摄像机");
            Row(ds, 30, Guid.NewGuid(), NodeTypeEnum, "Speaker", "喇叭");
            // Zone type Perimeter, and its alarm priority of 7 for the High level.
            Row(ds, 31, ZoneType, "Perimeter", "");
            Row(ds, 32, ZoneType, AlarmLevel, 7);
            // Marks every row Unchanged, so the set starts with no pending changes.
            ds.AcceptChanges();
            return ds;
        }
    }
}
