/*
 * Feeds the sample DataSet into GlobalDictionary and checks the object graph that Analyse builds
 * from it. A dictionary gets its tables through ChangeTablesName, or one item type at a time
 * through FillDataItems, before Analyse; status changes made in between show up in the analysed
 * objects. AssertSite holds the shared expectations, so the direct load and the item-by-item
 * transfer are held to the same graph. EnumTranslation is filled by Analyse, so its test runs an
 * analysis first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CYLETOR.Ants.App.Helper;
using CYLETOR.Ants.App.Service.Model;
using Xunit;
using Data = CYLETOR.Ants.App.Tests.ServiceModel.DictionaryData;

namespace CYLETOR.Ants.App.Tests.ServiceModel
{
    /// <summary>Shares the static enum translation book that Analyse fills.</summary>
    [CollectionDefinition("Global dictionary", DisableParallelization = true)]
    public class GlobalDictionaryCollection { }

    [Collection("Global dictionary")]
    public class GlobalDictionaryTests
    {
        /// <summary>
        /// Tables must be loaded before Analyse, which builds the objects from them.
        /// </summary>
        static GlobalDictionary Analysed(DataSet ds)
        {
            var dictionary = new GlobalDictionary();
            dictionary.ChangeTablesName(ds);
            dictionary.Analyse();
            return dictionary;
        }

        static void AssertSite(GlobalDictionary dictionary)
        {
            // A freshly analysed dictionary reports no pending changes.
            Assert.False(dictionary.IsDirty);
            CustomerDefenceZone site = dictionary.CustomerDefenceZones.Single(z => z.Id == Data.SiteZone);
            CustomerDefenceZone north = site.CDZChildren.Single();
            Assert.Equal(Data.NorthZone, north.Id);
            Assert.Same(site, north.ParentCDZ);
            Assert.True(site.IsDefenceZoneRoot);
            Assert.Equal(new[] { Data.GateZone, Data.YardZone }, north.DDZChildren.Select(z => z.Id));
            // The speaker sits in Gate, a device zone of North. Site holds only North and no
            // device zone, so Site has no nodes of its own.
            Assert.True(north.HasNodes(NodeType.Speaker));
            Assert.False(site.HasNodes());

            DeviceDefenceZone gate = dictionary.DeviceDefenceZones.Single(z => z.Id == Data.GateZone);
            Assert.Equal(Data.MainCamera, gate.MainCamera.GlobalId);
            // Gate's non-main camera becomes a beside camera and points back at Gate as its zone.
            Assert.Equal(new[] { Data.SideCamera }, gate.BesideCameras.Select(c => c.GlobalId));
            Assert.Equal("First", gate.DefenceLevel.Text);
            Assert.Equal("Perimeter", gate.ZoneType.Text);
            Assert.Equal(1.5, gate.GIS_X);
            Assert.Single(gate.Speakers);
            Assert.Single(gate.Lights);
            Assert.Same(gate, dictionary.Cameras.Single(c => c.GlobalId == Data.SideCamera).BelongsToDefenceZone);

            DeviceDefenceZone yard = dictionary.DeviceDefenceZones.Single(z => z.Id == Data.YardZone);
            // Yard's only camera isn't flagged main in the data but still becomes Yard's main
            // camera, which leaves no beside cameras.
            Assert.Equal(Data.YardCamera, yard.MainCamera.GlobalId);
            Assert.Empty(yard.BesideCameras);
            Assert.True(yard.HasNodes(NodeType.Multi_Node));
            // YardCamera's NodeId is null in the data.
            Assert.Null(dictionary.Cameras.Single(c => c.GlobalId == Data.YardCamera).CoreNodeId);

            PowerSwitch powerSwitch = dictionary.PowerSwitches.Single();
            Speaker speaker = dictionary.Speakers.Single();
            Light light = dictionary.Lights.Single();
            // The fed nodes keep the order of their links in the data: the speaker, then the
            // light.
            Assert.Equal(new Node[] { speaker, light }, powerSwitch.ElectrictNodes);
            Assert.Same(powerSwitch, speaker.PowerSwitch);
            Assert.Equal(Data.IOController, powerSwitch.PhysicalLinkParent.GlobalId);
            Assert.True(speaker.NeedPowerControl);
            // Both fed devices report the switch's Number, 3.
            Assert.Equal(3, speaker.NodeNumber);
            Assert.Equal(3, light.NodeNumber);
            Assert.Equal(9, dictionary.MultiNodeControllers.Single().NodeNumber);
            // Box B1 holds the I/O controller, the switch and the main camera.
            Assert.Equal(3, dictionary.ControlBoxes.Single().Nodes.Count);

            Camera mainCamera = gate.MainCamera;
            Assert.Equal(Data.Server, mainCamera.DataLink.Parent.GlobalId);
            Assert.Contains(mainCamera, dictionary.Computers.Single().DataLink.Children);
            Assert.Equal("Pillar", mainCamera.AnchorPoints.Single().Name);
            // 2 IP nodes (server and I/O controller) plus 7 ID nodes (switch, light, detector,
            // speaker and three cameras) make 9.
            Assert.Equal(2, dictionary.AllIPNodes.Count);
            Assert.Equal(7, dictionary.AllIDNodes.Count);
            Assert.Equal(9, dictionary.AllNodes.Count);

            AppAlarmLevel level = dictionary.AlarmLevels.Single();
            // LevelMapping 5, binary 101, yields core levels 0 and 2.
            Assert.Equal(new[] { 0, 2 }, level.CoreAlarmLevels);
            Assert.Equal("siren.wav", level.AudioFile.FileName);
            Assert.Equal(7, dictionary.AlarmPriorities.Single().Priority);
            Assert.True(dictionary.AlarmMeasureItems.Single().Default);
            Assert.Equal("False alarm", dictionary.AlarmResultItems.Single().Text);

            // The guard reaches the alarm module through the Operator role, and department and
            // role links hold in both directions.
            Department security = dictionary.Departments.Single(d => d.Id == Data.Security);
            Department nightShift = security.Children.Single();
            User guard = dictionary.Users.Single(u => u.UserID == Data.Guard);
            Assert.Same(nightShift, guard.Department);
            Assert.Contains(guard, nightShift.Users);
            Role role = guard.Roles.Single();
            Assert.Equal("Operator", role.Name);
            Assert.Equal(Data.Module, role.Modules.Single().Id);
            Assert.Contains(guard, role.Users);
            Assert.True(guard.IsAuthorize(Data.Module));
        }

        [Fact]
        public void AnalyseBuildsTheSiteGraph()
        {
            GlobalDictionary dictionary = Analysed(Data.Create());
            AssertSite(dictionary);
            // The data has two users, so the default super admin isn't added.
            Assert.Equal(2, dictionary.Users.Count);
            Assert.DoesNotContain(User.DefaultSuperAdmin, dictionary.Users);

            GlobalDictionary withoutUsers = Analysed(Data.Create(withUsers: false));
            // With empty user tables, the default super admin is the only user.
            Assert.Same(User.DefaultSuperAdmin, withoutUsers.Users.Single());
        }

        [Fact]
        public void StepLoadingCarriesEveryItemToANewDictionary()
        {
            var source = new GlobalDictionary();
            source.ChangeTablesName(Data.Create());
            var target = new GlobalDictionary();

            // Records each item type in the order the source hands them out.
            var types = new List<GlobalDataItemType>();
            // The index must be reset before MoveNextDataItem walks the items.
            source.ResetDataItemIndex();
            while (source.MoveNextDataItem())
            {
                GlobalDataItemType type = source.CurrentDataItemType;
                types.Add(type);
                // Each item goes through DataTypeHelper and CompressHelper and back before the
                // target takes it.
                byte[] carried = CompressHelper.CompressToBytes(DataTypeHelper.Convert(source.GetDataItems(type)));
                target.FillDataItems(type, DataTypeHelper.Convert(CompressHelper.DecompressToBytes(carried)));
            }

            // 19 distinct item types, from AlarmConfig to AlarmPriority, fill all 33 tables in the
            // target.
            Assert.Equal(19, types.Distinct().Count());
            Assert.Equal(GlobalDataItemType.AlarmConfig, types.First());
            Assert.Equal(GlobalDataItemType.AlarmPriority, types.Last());
            // Once past the last item, MoveNextDataItem keeps returning false.
            Assert.False(source.MoveNextDataItem());
            Assert.Equal(33, target.DictionaryDataSet.Tables.Count);
            target.Analyse();
            AssertSite(target);
            // The source was loaded but never analysed, and it still reports itself dirty.
            Assert.True(source.IsDirty);
        }

        /// <summary>The stored status is a node's or zone's own status value, as it keeps it.</summary>
        [Fact]
        public void StatusChangesShowAfterAnalyse()
        {
            // Throwaway objects turn status flags into the stored value that ChangeNodeStatus and
            // ChangeDefenceZoneStatus take.
            var faulty = new Camera();
            faulty.ApplyDeviceStatus(DeviceStatus.Abnormal | DeviceStatus.Disable);
            var broken = new Speaker();
            broken.ApplyDeviceStatus(DeviceStatus.Abnormal);
            var testing = new DeviceDefenceZone();
            testing.ApplyDeviceStatus(DefenceZoneStatus.Disalarm | DefenceZoneStatus.InTesting);

            var dictionary = new GlobalDictionary();
            dictionary.ChangeTablesName(Data.Create());
            // The changes go into the tables before Analyse, so the built objects carry them.
            dictionary.ChangeNodeStatus(NodeType.Camera, Data.SideCamera, (int)faulty.NodeStatus);
            dictionary.ChangeNodeStatus(NodeType.Speaker, Data.Speaker, (int)broken.NodeStatus);
            dictionary.ChangeDefenceZoneStatus(Data.GateZone, (int)testing.ZoneStatus);
            dictionary.Analyse();

            Assert.True(dictionary.Cameras.Single(c => c.GlobalId == Data.SideCamera).IsInStatus(DeviceStatus.Abnormal | DeviceStatus.Disable));
            // MainCamera keeps its data status of 0, which reads as Normal and Enable.
            Assert.True(dictionary.Cameras.Single(c => c.GlobalId == Data.MainCamera).IsInStatus(DeviceStatus.Normal | DeviceStatus.Enable));
            Assert.True(dictionary.Speakers.Single().IsInStatus(DeviceStatus.Abnormal));
            DeviceDefenceZone gate = dictionary.DeviceDefenceZones.Single(z => z.Id == Data.GateZone);
            Assert.True(gate.IsInStatus(DefenceZoneStatus.Disalarm | DefenceZoneStatus.InTesting));
            // Yard's stored DefenceZoneStatus.Normal reads as Disalarm.
            Assert.True(dictionary.DeviceDefenceZones.Single(z => z.Id == Data.YardZone).IsInStatus(DefenceZoneStatus.Disalarm));

            // Dirty marks an analysed dictionary as changed.
            dictionary.Dirty();
            Assert.True(dictionary.IsDirty);
        }

        [Fact]
        public void EnumTranslationUsesTheAnalysedTables()
        {
            // Only the static translation tables filled by Analyse are needed, so the returned
            // dictionary is dropped.
            Analysed(Data.Create());
            Assert.Equal("摄像机", EnumTranslation.Translate(NodeType.Camera));
            Assert.Equal("喇叭", EnumTranslation.Translate(typeof(NodeType), "Speaker"));
            // Light has no translation row, so its member name comes back; a name that isn't a
            // member comes back as given.
            Assert.Equal("Light", EnumTranslation.Translate(NodeType.Light));
            Assert.Equal("Gate", EnumTranslation.Translate(typeof(NodeType), "Gate"));
        }
    }
}
