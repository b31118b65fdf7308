/*
 * Checks Price against the currency held in the player's hold. The stacks of one resource are
 * summed, so the amount a player can buy is the total divided by the unit price. A Sales reply
 * parsed by ShopProtocol then discounts the item, and that raises the count.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests.Cards
{
    [Collection("Cards")]
    public class PriceTests
    {
        private static ItemCountable Stack(ushort serverID, ResourceType resource, ushort count)
        {
            ItemCountable stack = new ItemCountable();
            stack.ServerID = serverID;
            // The stack's card GUID is the resource's enum value, which is the GUID of the cubits
            // card fetched below.
            stack.CardGUID = (uint)resource;
            stack.Count = count;
            return stack;
        }

        // The hold's stacks of a currency add up, and an item on sale (from the shop's sales
        // reply) needs only its discounted price covered.
        [Fact]
        public void TheHoldCoversADiscountedPriceItCouldNotPayInFull()
        {
            Game.Create();
            const uint item = 900101u;
            ShipConsumableCard cubits = (ShipConsumableCard)Game.Catalogue.FetchCard((uint)ResourceType.Cubits, CardView.ShipConsumable);
            Price price = new Price();
            price.items.Add(cubits, 30f);
            ShopItemCard card = new ShopItemCard(item);

            Game.Me.Hold._Clear();
            Game.Me.Hold._AddItems(new List<ShipItem> { Stack(901, ResourceType.Cubits, 60), Stack(902, ResourceType.Cubits, 40), Stack(903, ResourceType.Tylium, 500) });
            Assert.Equal(100u, Game.Me.Hold.Cubits);
            // 60 + 40 = 100 cubits at 30 each: 100 / 30 rounds down to 3, and 4 would need 120.
            Assert.Equal(3, price.GetMaxCountWeCanBuy(card));
            Assert.False(price.IsEnoughInHangar(card, 4));
            Assert.Equal(new List<ResourceType> { ResourceType.Cubits }, price.GetMissingResources(4));

            // One sale: 50 percent off for an hour on this item.
            BgoProtocolWriter sales = new BgoProtocolWriter();
            sales.Write((ushort)1);
            sales.Write((byte)50);
            sales.Write(3600);
            sales.Write((ushort)1);
            sales.Write(item);
            // Payload: sale count, percent off, duration, item count, then each item's GUID.
            new ShopProtocol().ParseMessage((ushort)ShopProtocol.Reply.Sales, new BgoProtocolReader(sales.GetBytes(), 0, sales.GetBytes().Length));

            Assert.Equal(50, Shop.FindItemDiscount(item).Percentage);
            // At 50 percent each item costs 15: 6 cost 90, which fits in 100, while 7 cost 105,
            // which does not.
            Assert.True(price.IsEnoughInHangar(card, 6));
            Assert.False(price.IsEnoughInHangar(card, 7));
            Assert.Equal(6, price.GetMaxCountWeCanBuy(card));
            // Empties the hold again for later tests in the collection.
            Game.Me.Hold._Clear();
        }
    }
}
