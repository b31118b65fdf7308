/*
 * Checks the path from a shop inventory message to a buy message. An item list decoded by
 * ItemFactory reaches EventShopMediator through the facade, and the mediator fills the grid of a
 * window built here by hand. A click on the first grid entry must then send a single EventShopBuy
 * carrying that item and amount 1.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Cards
{
    public class EventShopTests
    {
        // The event shop's list, as EventShopMediator hands it to the window that its prefab holds
        // (a grid for the entries); a click on an entry, which NGUI sends only to a collider, buys
        // one of its item.
        [Fact]
        public void AClickOnAnEventShopEntryBuysOneOfItsItem()
        {
            Game.Create();
            GameObject go = new GameObject("TradeInWindow");
            TradeInWindowWidget window = go.AddComponent<TradeInWindowWidget>();
            UIGrid grid = new GameObject("Grid").AddComponent<UIGrid>();
            grid.transform.SetParent(go.transform);
            // The private fields are set by reflection so that the window and the mediator use
            // this grid and window.
            typeof(TradeInWindowWidget).GetField("itemGrid", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, grid);
            EventShopMediator mediator = (EventShopMediator)FacadeFactory.GetInstance().FetchView(EventShopMediator.NAME);
            typeof(EventShopMediator).GetField("tradeInWindow", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mediator, window);
            RecordingView view = new RecordingView(Message.EventShopBuy);
            FacadeFactory.GetInstance().AttachView(view);
            try
            {
                BgoProtocolWriter items = new BgoProtocolWriter();
                // Same layout as the shop's Items reply: count 1, then kind 4, server id 7 and
                // card GUID 4901.
                items.Write((ushort)1);
                items.Write((byte)4);
                items.Write((ushort)7);
                items.Write(4901u);
                byte[] bytes = items.GetBytes();
                FacadeFactory.GetInstance().SendMessage(Message.EventShopInventory, ItemFactory.ReadItemList(new BgoProtocolReader(bytes, 0, bytes.Length)));

                // Click returns true only when the entry handled it.
                Assert.True(UICamera.Click(grid.transform.GetChild(0).gameObject));
                ItemAmountTupel bought = Assert.IsType<ItemAmountTupel>(Assert.Single(view.Received).Data);
                Assert.Equal(7, bought.Item.ServerID);
                Assert.Equal(1u, bought.Amount);
            }
            finally
            {
                FacadeFactory.GetInstance().DetachView(view.Name);
                // Destroying the window also destroys the grid and its entries, because they are
                // its children.
                Object.DestroyImmediate(go);
            }
        }
    }
}
