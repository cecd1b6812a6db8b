/*
 * Checks three shared model contracts: the int bit mask that ServiceTypeHelper uses for service
 * subscriptions, the XML round trip of request, response and debug packets through
 * XmlSerializerHerlper, and value equality on ComboxItem. Each test builds values, passes them
 * through the helper or operator under test, and compares what comes back.
 */
using System;
using CYLETOR.Ants.App.Helper;
using CYLETOR.Ants.App.Model;
using Xunit;

namespace CYLETOR.Ants.App.Tests.Model
{
    public class ContractTests
    {
        [Fact]
        public void SubscriptionMaskSetsClearsAndTestsBits()
        {
            // Starting from 0, Security and then Manage give 5, so Security holds bit value 1 and
            // Manage holds 4; Alarm is set in neither.
            int mask = ServiceTypeHelper.Subscribe(0, ServiceType.Security);
            mask = ServiceTypeHelper.Subscribe(mask, ServiceType.Manage);
            Assert.Equal(5, mask);
            Assert.True(ServiceTypeHelper.IsSubscribed(mask, ServiceType.Manage));
            Assert.False(ServiceTypeHelper.IsSubscribed(mask, ServiceType.Alarm));
            mask = ServiceTypeHelper.Unsubscribe(mask, ServiceType.Manage);
            Assert.Equal(1, mask);
            // Clearing a service that isn't subscribed leaves the mask unchanged at 1.
            Assert.Equal(1, ServiceTypeHelper.Unsubscribe(mask, ServiceType.Alarm));
        }

        [Fact]
        public void PacketsTravelAsDataContracts()
        {
            // A fixed stamp lets the deserialized time be compared exactly with Assert.Equal.
            var stamp = new DateTime(2026, 1, 2, 3, 4, 5);
            var request = new RequestPacket { serialNbr = Guid.NewGuid(), cmdType = ReqCmdType.ListNodes, appendArg = "zone 1", timeStamp = stamp };
            var requestBack = XmlSerializerHerlper.XmlSerializerToObject<RequestPacket>(XmlSerializerHerlper.ObjectToXmlSerializer(request));
            Assert.Equal(request.serialNbr, requestBack.serialNbr);
            Assert.Equal(ReqCmdType.ListNodes, requestBack.cmdType);
            Assert.Equal("zone 1", requestBack.appendArg);
            Assert.Equal(stamp, requestBack.timeStamp);

            // serialNbrRsp carries the request's serial number, which ties the response to its
            // request; serializeData holds markup as plain text and must come back as the same
            // text.
            var response = new ResponsePacket { serialNbr = Guid.NewGuid(), serialNbrRsp = request.serialNbr, cmdType = ReqCmdType.KickoffUser, timeStamp = stamp, serializeData = "<x/>" };
            var responseBack = XmlSerializerHerlper.XmlSerializerToObject<ResponsePacket>(XmlSerializerHerlper.ObjectToXmlSerializer(response));
            Assert.Equal(request.serialNbr, responseBack.serialNbrRsp);
            Assert.Equal(ReqCmdType.KickoffUser, responseBack.cmdType);
            Assert.Equal("<x/>", responseBack.serializeData);

            // The enum member must survive the round trip as well as the message text.
            var debug = new DebugInfoPacket { strMsg = "started", type = DebugType.RemoteException };
            var debugBack = XmlSerializerHerlper.XmlSerializerToObject<DebugInfoPacket>(XmlSerializerHerlper.ObjectToXmlSerializer(debug));
            Assert.Equal("started", debugBack.strMsg);
            Assert.Equal(DebugType.RemoteException, debugBack.type);
        }

        [Fact]
        public void ComboxItemsAreEqualByValue()
        {
            // Equality goes by the first argument only, so different display texts with the same
            // value are equal; comparing with a bare string is false even when it matches the
            // value, and ToString gives the display text.
            Assert.Equal(new ComboxItem("3", "Gate"), new ComboxItem("3", "North gate"));
            Assert.NotEqual(new ComboxItem("3", "Gate"), new ComboxItem("4", "Gate"));
            Assert.False(new ComboxItem("3", "Gate").Equals("3"));
            Assert.Equal("Gate", new ComboxItem("3", "Gate").ToString());
        }
    }
}
