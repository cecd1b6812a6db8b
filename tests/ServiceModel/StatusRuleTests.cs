/*
 * Unit tests that pin down how device and defence-zone models behave, judging only through their
 * public surface. The covered behaviour is status flag application and cancellation, all-or-any
 * status matching, power-switch delegation, shallow cloning with identity-based equality, zone
 * node lookups, and parent/child link syncing. Each test builds fresh objects and asserts a
 * sequence of state changes in order, so later assertions depend on the earlier steps in the same
 * method.
 */
using System;
using CYLETOR.Ants.App.Service.Model;
using Xunit;

namespace CYLETOR.Ants.App.Tests.ServiceModel
{
    public class StatusRuleTests
    {
        [Fact]
        public void NodeStatusesApplyCancelAndExcludeEachOther()
        {
            // A new camera starts as Normal and Enable, so applying Normal again reports no change
            // and returns an empty result.
            var node = new Camera();
            Assert.True(node.IsInStatus(DeviceStatus.Normal | DeviceStatus.Enable));
            Assert.Empty(node.ApplyDeviceStatus(DeviceStatus.Normal));

            // Abnormal and Normal exclude each other; when both are passed, only Abnormal is
            // reported as changed, so Abnormal takes precedence.
            Assert.Equal(new[] { DeviceStatus.Abnormal }, node.ApplyDeviceStatus(DeviceStatus.Abnormal | DeviceStatus.Normal));
            Assert.Empty(node.ApplyDeviceStatus(DeviceStatus.Abnormal));
            Assert.True(node.IsInStatus(DeviceStatus.Abnormal | DeviceStatus.Enable));
            Assert.False(node.IsInStatus(DeviceStatus.Normal));
            // Reapplying Normal replaces Abnormal, and the returned list names only the newly set
            // flag.
            Assert.Equal(new[] { DeviceStatus.Normal }, node.ApplyDeviceStatus(DeviceStatus.Normal));
            Assert.False(node.IsInStatus(DeviceStatus.Abnormal));

            // Disable beats Enable when both are passed, and it leaves the Normal health flag
            // untouched.
            Assert.Equal(new[] { DeviceStatus.Disable }, node.ApplyDeviceStatus(DeviceStatus.Disable | DeviceStatus.Enable));
            Assert.True(node.IsInStatus(DeviceStatus.Normal | DeviceStatus.Disable));
            // Cancelling Disable restores Enable rather than leaving the pair empty.
            node.CancelDeviceStatus(DeviceStatus.Disable);
            Assert.True(node.IsInStatus(DeviceStatus.Enable));

            // Abnormal wins over Unknown when both are passed.
            Assert.Equal(new[] { DeviceStatus.Abnormal }, node.ApplyDeviceStatus(DeviceStatus.Abnormal | DeviceStatus.Unknown));
            node.CancelDeviceStatus(DeviceStatus.Abnormal);
            // Unknown can be applied on its own, and it clears Normal.
            Assert.Equal(new[] { DeviceStatus.Unknown }, node.ApplyDeviceStatus(DeviceStatus.Unknown));
            Assert.True(node.IsInStatus(DeviceStatus.Unknown));
            Assert.False(node.IsInStatus(DeviceStatus.Normal));
            // Cancelling Unknown falls back to Normal, which is the same fallback seen for Disable
            // returning to Enable.
            node.CancelDeviceStatus(DeviceStatus.Unknown);
            Assert.True(node.IsInStatus(DeviceStatus.Normal));
        }

        [Fact]
        public void NodeStatusMatchesAllOrAny()
        {
            var node = new Camera();
            node.ApplyDeviceStatus(DeviceStatus.Abnormal);
            // With no second argument, a mask matches only when every flag in it is set. The node
            // lacks Disable, so the check fails.
            Assert.False(node.IsInStatus(DeviceStatus.Abnormal | DeviceStatus.Disable));
            Assert.False(node.IsInStatus(DeviceStatus.Abnormal | DeviceStatus.Disable, true));
            // Passing false switches to any-match, so Abnormal alone satisfies the mask.
            Assert.True(node.IsInStatus(DeviceStatus.Abnormal | DeviceStatus.Disable, false));
            Assert.False(node.IsInStatus(DeviceStatus.Normal | DeviceStatus.Disable, false));
            // An empty mask never matches, in either mode.
            Assert.False(node.IsInStatus((DeviceStatus)0));
            Assert.False(node.IsInStatus((DeviceStatus)0, false));

            // The static overload takes a raw status value and applies the same all-or-any rule as
            // the instance method.
            Assert.True(Node.IsInStatus(node.NodeStatus, DeviceStatus.Abnormal | DeviceStatus.Enable));
            Assert.True(Node.IsInStatus(node.NodeStatus, DeviceStatus.Unknown | DeviceStatus.Enable, false));
            Assert.False(Node.IsInStatus(node.NodeStatus, DeviceStatus.Unknown | DeviceStatus.Enable, true));
        }

        [Fact]
        public void PowerSwitchDecidesNumberAndPower()
        {
            var speaker = new Speaker();
            var light = new Light();
            // Without a power switch, a speaker needs no power control and counts as powered on.
            Assert.False(speaker.NeedPowerControl);
            Assert.True(speaker.IsPowerON);
            Assert.True(light.IsPowerON);
            // Without a power switch, NodeNumber throws on both read and write instead of
            // returning a default.
            Assert.Throws<NotSupportedException>(() => speaker.NodeNumber);
            Assert.Throws<NotSupportedException>(() => light.NodeNumber);
            Assert.Throws<NotSupportedException>(() => speaker.NodeNumber = 1);

            var powerSwitch = new PowerSwitch { GlobalId = Guid.NewGuid(), NodeNumber = 4 };
            speaker.PowerSwitch = powerSwitch;
            light.PowerSwitch = powerSwitch;
            // Attaching a switch is not enough on its own; power control is needed only once the
            // switch has a physical parent controller.
            Assert.False(speaker.NeedPowerControl);
            powerSwitch.PhysicalLink.Parent = new DigitalIOController { GlobalId = Guid.NewGuid() };
            Assert.True(speaker.NeedPowerControl);
            // Both devices report the switch's NodeNumber of 4 as their own.
            Assert.Equal(4, speaker.NodeNumber);
            Assert.Equal(4, light.NodeNumber);
            // Power state now comes from the switch, which starts off. Setting the switch on turns
            // on every device attached to it.
            Assert.False(speaker.IsPowerON);
            powerSwitch.IsPowerON = true;
            Assert.True(speaker.IsPowerON);
            Assert.True(light.IsPowerON);
        }

        [Fact]
        public void CloneSimpleKeepsIdentityAndEqualityNeedsTheSameType()
        {
            var camera = new Camera { GlobalId = Guid.NewGuid(), Title = "Gate" };
            camera.ApplyDeviceStatus(DeviceStatus.Abnormal);
            // CloneSimple returns the same concrete type with the same identity, so the clone
            // equals the original.
            var clone = camera.CloneSimple();
            Assert.IsType<Camera>(clone);
            Assert.Equal(camera, clone);
            Assert.Equal(NodeType.Camera, clone.NodeType);
            Assert.Equal(NodeTypeCategory.IDNode, clone.NodeTypeCategory);
            // Title and status flags are not carried into the clone.
            Assert.Null(clone.Title);
            Assert.False(clone.IsInStatus(DeviceStatus.Abnormal));
            // A Light with the same GlobalId is still unequal, so equality needs both a matching
            // type and a matching id.
            Assert.NotEqual<Node>(camera, new Light { GlobalId = camera.GlobalId });
            Assert.Equal(camera.GetHashCode(), clone.GetHashCode());
        }

        [Fact]
        public void ZoneStatusesApplyCancelAndMatch()
        {
            var zone = new DeviceDefenceZone();
            // A new zone starts as Normal, Alarm and NotInTesting at once.
            Assert.True(zone.IsInStatus(DefenceZoneStatus.Normal | DefenceZoneStatus.Alarm | DefenceZoneStatus.NotInTesting));

            // Disalarm beats Alarm when both are passed, and it also clears Normal.
            zone.ApplyDeviceStatus(DefenceZoneStatus.Disalarm | DefenceZoneStatus.Alarm);
            Assert.True(zone.IsInStatus(DefenceZoneStatus.Disalarm));
            Assert.False(zone.IsInStatus(DefenceZoneStatus.Normal));
            Assert.False(zone.IsInStatus(DefenceZoneStatus.Alarm));

            zone.ApplyDeviceStatus(DefenceZoneStatus.InTesting | DefenceZoneStatus.NotInTesting);
            Assert.True(zone.IsInStatus(DefenceZoneStatus.Disalarm | DefenceZoneStatus.InTesting));
            // Cancelling Disalarm brings back Alarm, while the testing flag stays as it was.
            zone.CancelZoneStatus(DefenceZoneStatus.Disalarm);
            Assert.True(zone.IsInStatus(DefenceZoneStatus.Alarm | DefenceZoneStatus.InTesting));
            Assert.False(zone.IsInStatus(DefenceZoneStatus.Disalarm | DefenceZoneStatus.InTesting));
            // In any-match mode, InTesting alone satisfies the mask.
            Assert.True(zone.IsInStatus(DefenceZoneStatus.Disalarm | DefenceZoneStatus.InTesting, false));
            // The static any-match check fails here because the zone holds neither Disalarm nor
            // NotInTesting.
            Assert.False(DeviceDefenceZone.IsInStatus(zone.ZoneStatus, DefenceZoneStatus.Disalarm | DefenceZoneStatus.NotInTesting, false));

            zone.CancelZoneStatus(DefenceZoneStatus.InTesting);
            Assert.True(zone.IsInStatus(DefenceZoneStatus.NotInTesting));
            zone.ApplyDeviceStatus(DefenceZoneStatus.Disalarm | DefenceZoneStatus.InTesting);
            // Applying Normal after Disalarm leaves the zone in Normal.
            zone.ApplyDeviceStatus(DefenceZoneStatus.Normal | DefenceZoneStatus.InTesting);
            Assert.True(zone.IsInStatus(DefenceZoneStatus.Normal));
        }

        [Fact]
        public void ZoneHasNodesOfAType()
        {
            var zone = new DeviceDefenceZone { Id = Guid.NewGuid() };
            // HasNodes with no argument checks for any node; with a NodeType it checks for a node
            // of that type only.
            Assert.False(zone.HasNodes());
            Assert.False(zone.HasNodes(NodeType.Camera));
            zone.Nodes.Add(new Camera());
            Assert.True(zone.HasNodes());
            Assert.True(zone.HasNodes(NodeType.Camera));
            Assert.False(zone.HasNodes(NodeType.Light));

            var customer = new CustomerDefenceZone();
            Assert.False(customer.HasNodes());
            // A customer zone answers from its child device zones. The empty child zone does not
            // stop a match found in the other child.
            customer.DDZChildren.Add(new DeviceDefenceZone());
            customer.DDZChildren.Add(zone);
            Assert.True(customer.HasNodes(NodeType.Camera));
            Assert.False(customer.HasNodes(NodeType.Speaker));
            // A zone clone equals its source.
            Assert.Equal(zone, zone.CloneSimple());
        }

        [Fact]
        public void TreeRelationsFollowParentAndChildrenChanges()
        {
            var server = new Computer { GlobalId = Guid.NewGuid() };
            var codec = new AudioVideoCodec { GlobalId = Guid.NewGuid() };
            var camera = new Camera { GlobalId = Guid.NewGuid() };

            // Parent changes are wrapped in BeginUpdate/EndUpdate. Setting the camera's DataLink
            // parent places the camera in the parent's Children.
            camera.DataLink.BeginUpdate();
            camera.DataLink.Parent = server;
            camera.DataLink.EndUpdate(false);
            Assert.Contains(camera, server.DataLink.Children);
            Assert.False(camera.IsDataLinkRoot);
            camera.DataLink.BeginUpdate();
            // Reparenting removes the camera from the old parent's Children and adds it to the new
            // parent's.
            camera.DataLink.Parent = codec;
            camera.DataLink.EndUpdate();
            Assert.DoesNotContain(camera, server.DataLink.Children);
            Assert.Contains(camera, codec.DataLink.Children);

            codec.PhysicalLink.BeginUpdate();
            // Editing Children from the parent side updates the child's Parent and its
            // PhysicalLinkParent shortcut.
            codec.PhysicalLink.Children.Add(camera);
            codec.PhysicalLink.EndUpdate(true);
            Assert.Same(codec, camera.PhysicalLink.Parent);
            Assert.Same(codec, camera.PhysicalLinkParent);
            codec.PhysicalLink.BeginUpdate();
            // Removing the camera from the parent's Children makes it a root again.
            codec.PhysicalLink.Children.Remove(camera);
            codec.PhysicalLink.EndUpdate(true);
            Assert.True(camera.IsPhysicalLinkRoot);
            // The codec has never had a DataLink parent set, so it remains a DataLink root.
            Assert.True(codec.IsDataLinkRoot);
        }
    }
}
