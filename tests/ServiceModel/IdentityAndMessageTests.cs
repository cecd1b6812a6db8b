/*
 * Exercises service model types that decide access or carry state: user permissions through roles
 * and modules; Identity equality, cloning and sorting; ServiceExceptionDetail chains;
 * NetworkStatusManagement change events; StationInfo for this machine; alarm and status message
 * setup; and the XML round trip of an Alarm. Serialization goes through XmlSerializerHerlper. The
 * network status test uses the shared CurrentInstance and disposes it at the end, so a later call
 * gets a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using CYLETOR.Ants.App.Helper;
using CYLETOR.Ants.App.Service.Model;
using Xunit;

namespace CYLETOR.Ants.App.Tests.ServiceModel
{
    public class IdentityAndMessageTests
    {
        [Fact]
        public void PermissionsComeFromEnabledModulesOfTheUsersRoles()
        {
            // The default super admin holds device management but not alarm processing.
            Assert.True(User.DefaultSuperAdmin.IsAuthorize(Permissions.DEVICE_MANAGE));
            Assert.False(User.DefaultSuperAdmin.IsAuthorize(Permissions.ALARM_PROCESS));
            // The upper-case name ADMIN counts as the default admin; null doesn't.
            Assert.True(User.IsDefaultAdmin("ADMIN"));
            Assert.False(User.IsDefaultAdmin(null));
            Assert.True(User.DefaultSuperAdmin.IsSuperAdmin);

            var guard = new User { UserID = Guid.NewGuid(), LoginName = "guard" };
            // A user with no roles has no permissions.
            Assert.False(guard.IsAuthorize(Permissions.ALARM_PROCESS));
            var role = new Role();
            role.Modules.Add(new Module { Id = Permissions.ALARM_PROCESS, Enable = true });
            role.Modules.Add(new Module { Id = Permissions.DEVICE_MANAGE, Enable = false });
            guard.Roles.Add(role);
            // Only enabled modules of a role grant access; the disabled device module and the
            // absent defence module don't.
            Assert.True(guard.IsAuthorize(Permissions.ALARM_PROCESS));
            Assert.False(guard.IsAuthorize(Permissions.DEVICE_MANAGE));
            Assert.False(guard.IsAuthorize(Permissions.DEFENSE_MANAGE));
        }

        [Fact]
        public void IdentitiesCompareByUserCloneAndSortByAlarmCount()
        {
            var guard = new User { UserID = Guid.NewGuid(), LoginName = "guard", Alias = "Guard" };
            var first = new Identity { Id = Guid.NewGuid(), User = guard, AlarmCount = 5, IsReady = true, SessionId = "s1" };
            var sameUser = new Identity { Id = Guid.NewGuid(), User = new User { LoginName = "guard" } };
            var other = new Identity { User = new User { UserID = Guid.NewGuid(), LoginName = "chief" }, AlarmCount = 2 };
            // first and sameUser differ in Id and UserID and share only the login name, yet they
            // are equal and have equal hash codes; other has a different login name.
            Assert.Equal(first, sameUser);
            Assert.NotEqual(first, other);
            Assert.Equal(first.GetHashCode(), sameUser.GetHashCode());

            // CloneSimple keeps Id, AlarmCount, IsReady and the user's id in a new User, and drops
            // the alias and the session id.
            Identity clone = first.CloneSimple();
            Assert.Equal(first.Id, clone.Id);
            Assert.Equal(5, clone.AlarmCount);
            Assert.True(clone.IsReady);
            Assert.Equal(guard.UserID, clone.User.UserID);
            Assert.Null(clone.User.Alias);
            Assert.Null(clone.SessionId);
            Assert.NotSame(guard, clone.User);

            var list = new List<Identity> { first, null, other };
            // AlarmCountCompare puts null first, then ascending alarm counts, so 2 comes before 5.
            list.Sort(new AlarmCountCompare());
            Assert.Equal(new[] { null, other, first }, list);
        }

        [Fact]
        public void ExceptionDetailKeepsTheChainAndErrorNumber()
        {
            Exception error;
            try
            {
                // The outer exception is a plain one and the inner one carries an error number, so
                // the detail chain has two levels.
                throw new InvalidOperationException("outer", new CustomException(ExceptionNumber.USER_DISABLED, "inner"));
            }
            catch (Exception ex)
            {
                error = ex;
            }
            var detail = new ServiceExceptionDetail(error);
            Assert.Equal("outer", detail.Message);
            Assert.Equal(typeof(InvalidOperationException).AssemblyQualifiedName, detail.Type);
            // Only the CustomException level has an error number; the outer level shows DEFAULT.
            Assert.Equal(ExceptionNumber.DEFAULT, detail.ErrorNumber);
            Assert.NotNull(detail.StackTrace);
            Assert.Equal("inner", detail.InnerException.Message);
            Assert.Equal(ExceptionNumber.USER_DISABLED, detail.InnerException.ErrorNumber);
            Assert.Null(detail.InnerException.InnerException);

            // ToString lists the outer message before the inner one, joined by an arrow, and names
            // the inner error number.
            string text = detail.ToString();
            Assert.True(text.IndexOf("outer") < text.IndexOf("--->"));
            Assert.True(text.IndexOf("--->") < text.IndexOf("inner"));
            Assert.Contains("ErrorNumber:USER_DISABLED", text);

            // The inner error number survives the XML round trip.
            var back = XmlSerializerHerlper.XmlSerializerToObject<ServiceExceptionDetail>(XmlSerializerHerlper.ObjectToXmlSerializer(detail));
            Assert.Equal(ExceptionNumber.USER_DISABLED, back.InnerException.ErrorNumber);
        }

        [Fact]
        public void NetworkStatusRaisesOnlyOnAChange()
        {
            // CurrentInstance is shared, and disposing it in finally makes the next call build a
            // new instance.
            NetworkStatusManagement management = NetworkStatusManagement.CurrentInstance;
            try
            {
                int raised = 0;
                management.StatusChanged += (sender, e) => raised++;
                var view = new NetworkViewFromClient();
                // A fresh view matches the initial status, so nothing is raised.
                management.Change(view);
                Assert.Equal(0, raised);

                view.AppServer = DeviceStatus.Normal;
                view.VideoServer = DeviceStatus.Abnormal;
                view.VideoServerErrorType = NvrErrorReason.LogginFailure;
                // Two changed devices still raise a single event, and passing the same view again
                // raises none.
                management.Change(view);
                Assert.Equal(1, raised);
                Assert.Equal(DeviceStatus.Abnormal, management.CurrentStatus.VideoServer);
                Assert.Equal(NvrErrorReason.LogginFailure, management.CurrentStatus.VideoServerErrorType);
                management.Change(view);
                Assert.Equal(1, raised);

                view.CoreServer = DeviceStatus.Normal;
                // With a device name, only that device is compared: the CoreServer change raises
                // nothing when AppServer is named and raises once when CoreServer is named.
                management.Change(view, NetworkViewFromClient.AppServerDeviceName);
                Assert.Equal(1, raised);
                management.Change(view, NetworkViewFromClient.CoreServerDeviceName);
                Assert.Equal(2, raised);

                // The data provider's status is compared too.
                view.AppDataProvider = DeviceStatus.Abnormal;
                management.Change(view);
                Assert.Equal(3, raised);
                Assert.Equal(DeviceStatus.Abnormal, management.CurrentStatus.AppDataProvider);
            }
            finally
            {
                management.Dispose();
            }
            Assert.NotSame(management, NetworkStatusManagement.CurrentInstance);
        }

        [Fact]
        public void StationInfoDescribesThisMachine()
        {
            StationInfo local = StationInfo.GetLocalStationInfo();
            // The title is the host name; an upper-case copy of it still matches, while null and
            // other names don't.
            Assert.Equal(Dns.GetHostName(), local.Title);
            Assert.True(local.IsMe(Dns.GetHostName().ToUpper()));
            Assert.False(local.IsMe("other-host"));
            Assert.False(local.IsMe(null));
            // Only IPv4 addresses are listed.
            Assert.All(local.StationIPs, ip => Assert.Equal(System.Net.Sockets.AddressFamily.InterNetwork, ip.AddressFamily));

            var station = new StationInfo { StationIPs = new[] { IPAddress.Parse("127.0.0.1"), IPAddress.Parse("127.0.0.2") } };
            // IPsString joins the addresses with semicolons; with no addresses it gives a fixed
            // placeholder text.
            Assert.Equal("127.0.0.1;127.0.0.2", station.IPsString);
            Assert.Equal("未知", new StationInfo().IPsString);
        }

        [Fact]
        public void AlarmsInitialiseTheirPartsAndCompareById()
        {
            // A new alarm has no process, so it isn't assigned.
            var alarm = new Alarm { Id = Guid.NewGuid() };
            Assert.Equal(DeviceMessageType.Alarm, alarm.MessageType);
            Assert.False(alarm.HasAssigned);
            // InitProcess creates the process when there is none; with false it keeps the existing
            // one, and with true it replaces it, which drops the owner.
            alarm.InitProcess();
            AlarmProcess process = alarm.Process;
            alarm.InitProcess(false);
            Assert.Same(process, alarm.Process);
            Assert.False(alarm.HasAssigned);
            alarm.Process.Owner = new Identity();
            // An alarm counts as assigned once its process has an owner.
            Assert.True(alarm.HasAssigned);
            alarm.InitProcess(true);
            Assert.NotSame(process, alarm.Process);
            Assert.False(alarm.HasAssigned);

            // Pretreatment follows the same rule: a plain call keeps an existing one, and true
            // replaces it.
            alarm.InitPretreatment();
            AlarmPretreatment pretreatment = alarm.Pretreatment;
            alarm.InitPretreatment();
            Assert.Same(pretreatment, alarm.Pretreatment);
            alarm.InitPretreatment(true);
            Assert.NotSame(pretreatment, alarm.Pretreatment);

            // Alarms compare by Id only, so different content doesn't matter.
            Assert.Equal(alarm, new Alarm { Id = alarm.Id, Content = "other" });
            Assert.NotEqual(alarm, new Alarm { Id = Guid.NewGuid() });
            Assert.Equal(TimeSpan.FromMinutes(10), Alarm.TimeSpanBeforeHistory);

            var level = new AppAlarmLevel();
            level.CoreAlarmLevels.AddRange(new[] { 2, 5 });
            // InRange checks membership, not a span: 3 lies between 2 and 5 yet is out of range.
            Assert.True(level.InRange(5));
            Assert.False(level.InRange(3));
        }

        [Fact]
        public void ReceiverListsKeepOrRenewTheirEntries()
        {
            var message = new DeviceStatusMessage();
            Assert.Equal(DeviceMessageType.StatusChange, message.MessageType);
            // Neither a plain call nor false clears a filled list; only true empties it.
            message.InitReceiverList();
            message.RecevierList.Add(new Identity());
            message.InitReceiverList();
            message.InitReceiverList(false);
            Assert.Single(message.RecevierList);
            message.InitReceiverList(true);
            Assert.Empty(message.RecevierList);

            // The zone status message keeps or clears its list the same way.
            var zoneMessage = new DefenceStatusMessage();
            zoneMessage.InitReceiverList(false);
            zoneMessage.RecevierList.Add(new Identity());
            zoneMessage.InitReceiverList(false);
            Assert.Single(zoneMessage.RecevierList);
            zoneMessage.InitReceiverList(true);
            Assert.Empty(zoneMessage.RecevierList);
        }

        [Fact]
        public void AlarmWithNodesTravelsAsADataContract()
        {
            // The CameraCode set here is read back through Code after the round trip.
            var camera = new Camera { GlobalId = Guid.NewGuid(), CameraCode = "C1" };
            var detector = new DNNode { GlobalId = Guid.NewGuid(), NodeNumber = 9 };
            var alarm = new Alarm
            {
                Id = Guid.NewGuid(),
                Content = "Intrusion",
                OccurTime = new DateTime(2026, 3, 4, 5, 6, 7),
                MainNode = camera,
                Nodes = new List<Node> { camera, detector },
                Priority = 3,
                AlarmLevel = new AppAlarmLevel { Id = Guid.NewGuid() },
                BelongsToDefenceZone = new DeviceDefenceZone { Id = Guid.NewGuid() },
            };
            alarm.InitProcess();
            alarm.Process.Owner = new Identity { User = new User { LoginName = "guard" } };
            alarm.InitPretreatment();
            alarm.Pretreatment.Result = new DictionaryItem { Id = Guid.NewGuid(), Text = "False alarm", Default = true, Comment = "checked", SortIndex = 2 };

            // Serialized as the DeviceMessage base type, it must come back as an Alarm with its
            // node subtypes intact.
            var back = XmlSerializerHerlper.XmlSerializerToObject<DeviceMessage>(XmlSerializerHerlper.ObjectToXmlSerializer<DeviceMessage>(alarm));
            var alarmBack = Assert.IsType<Alarm>(back);
            Assert.Equal(alarm, alarmBack);
            Assert.Equal("Intrusion", alarmBack.Content);
            Assert.Equal(alarm.OccurTime, alarmBack.OccurTime);
            Assert.Equal(DeviceMessageType.Alarm, alarmBack.MessageType);
            Assert.Equal("C1", Assert.IsType<Camera>(alarmBack.MainNode).Code);
            // The nodes keep their order and types, and the detector keeps its NodeNumber of 9.
            Assert.Equal(new Node[] { camera, detector }, alarmBack.Nodes);
            Assert.Equal(9, ((DNNode)alarmBack.Nodes[1]).NodeNumber);
            Assert.Equal(3, alarmBack.Priority);
            Assert.Equal(alarm.BelongsToDefenceZone, alarmBack.BelongsToDefenceZone);
            // The process owner survives, so the copy counts as assigned.
            Assert.True(alarmBack.HasAssigned);
            Assert.Equal("guard", alarmBack.Process.Owner.User.LoginName);
            // Every field of the pretreatment result survives the round trip.
            DictionaryItem result = alarmBack.Pretreatment.Result;
            Assert.Equal(alarm.Pretreatment.Result.Id, result.Id);
            Assert.Equal("False alarm", result.Text);
            Assert.True(result.Default);
            Assert.Equal("checked", result.Comment);
            Assert.Equal(2, result.SortIndex);
        }
    }
}
