/*
 * Feeds ZoneList replies to ZoneProtocol and checks the zones data provider held by the facade. A
 * reply is a ushort count followed, per zone, by a card id, a zone type byte and a long time.
 */
using Xunit;

namespace Tests.Zones
{
    public class ZoneListTests
    {
        private static void Parse(BgoProtocolWriter reply)
        {
            byte[] bytes = reply.GetBytes();
            new ZoneProtocol().ParseMessage((ushort)ZoneProtocol.Reply.ZoneList, new BgoProtocolReader(bytes, 0, bytes.Length));
        }

        // Each zone list reply replaces the zones the session knows: a running and a coming zone,
        // then an empty list.
        [Fact]
        public void AZoneListReplyGivesTheSessionItsZonesAndALaterOneReplacesThem()
        {
            Game.Create();
            // The provider is fetched once and checked after both replies, so it is the same
            // object each reply updates.
            ZonesDataProvider zones = (ZonesDataProvider)FacadeFactory.GetInstance().FetchDataProvider(ZonesDataProvider.NAME);

            BgoProtocolWriter reply = new BgoProtocolWriter();
            reply.Write((ushort)2);
            reply.Write(700001u);
            reply.Write((byte)ZoneDataType.Active);
            // A time of 0 for an active zone makes it never-ending.
            reply.Write(0L);
            reply.Write(700002u);
            reply.Write((byte)ZoneDataType.Upcoming);
            // For an upcoming zone the long is kept as StartTimeUnix.
            reply.Write(1900000000L);
            Parse(reply);

            Assert.True(zones.HasZones);
            Assert.True(((ZoneActive)zones.Zones[0]).IsNeverEnding);
            // The zone's card is the very instance the catalogue returns for that id in the Zone
            // view.
            Assert.Same(Game.Catalogue.FetchCard(700001u, CardView.Zone), zones.Zones[0].ZoneCard);
            Assert.Equal(1900000000L, ((ZoneUpcoming)zones.Zones[1]).StartTimeUnix);

            BgoProtocolWriter empty = new BgoProtocolWriter();
            empty.Write((ushort)0);
            // A count of zero leaves the provider with no zones, so a later reply replaces the
            // earlier list rather than adding to it.
            Parse(empty);
            Assert.False(zones.HasZones);
        }
    }
}
