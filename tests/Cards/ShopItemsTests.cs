using UnityEngine;
using Xunit;

namespace Tests.Cards
{
    [Collection("Cards")]
    public class ShopItemsTests
    {
        // The Items reply as the server writes it: a count, then per item its kind, its server id
        // and its card GUID (kind 4 is a ship). The room level's shop is the list ShipQueue reads.
        [Fact]
        public void AShipInTheItemsReplyIsListedInTheLevelsShop()
        {
            Game.Create();
            // The login level registers the session's protocols when it connects.
            foreach (BgoProtocol protocol in new BgoProtocol[] { new SceneProtocol(), new ShopProtocol() })
            {
                if (Game.ProtocolManager.GetProtocol(protocol.ID) == null)
                {
                    Game.ProtocolManager.RegisterProtocol(protocol);
                }
            }
            RoomLevel level = new GameObject("RoomLevel").AddComponent<RoomLevel>();
            try
            {
                level.Initialize(new RoomLevelProfile(3001u, 10u));
                BgoProtocolWriter reply = new BgoProtocolWriter();
                reply.Write((ushort)1);
                reply.Write((byte)4);
                reply.Write((ushort)7);
                reply.Write(4901u);
                byte[] bytes = reply.GetBytes();
                ShopProtocol.GetProtocol().ParseMessage((ushort)ShopProtocol.Reply.Items, new BgoProtocolReader(bytes, 0, bytes.Length));

                ItemShip ship = Assert.IsType<ItemShip>(GameLevel.Instance.Shop.GetByGUID(4901u));
                Assert.Equal(7, ship.ServerID);
                Assert.Same(Game.Catalogue.FetchCard(4901u, CardView.Ship), ship.Card);
            }
            finally
            {
                Object.DestroyImmediate(level.gameObject);
            }
        }
    }
}
