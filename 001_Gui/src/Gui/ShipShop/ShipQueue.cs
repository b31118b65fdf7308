/*
 * Builds and refreshes the horizontal row of ship pictures in the ship shop, each with three
 * variant buttons beneath it, once the ship list card reports it has loaded. InitIcons collects
 * the shop's ship cards and fixes a display order of hangar IDs. It then creates one ShipImage
 * slot per card and wires its clicks to the onSelect callback. Each PeriodicUpdate rereads the
 * cards, puts each card's texture in the slot given by its position in that order, and records the
 * slot-to-card link in dic. Clicks, variant button textures, tooltips, sale badges and the helmet
 * marker all read that map, so a slot with no entry gets none of them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Gui.ShipShop
{
	internal class ShipQueue : GuiPanel
	{
        /// <summary>
        /// First argument is the card currently mapped to the clicked slot. Second is the card
        /// ShipListCard.Get returns for the hangar ID at that slot's position in shipOrder.
        /// </summary>
        public delegate void SelectCallback(ShipCard selected, ShipCard actual);

	    /// <summary>
	    /// Variant button textures: varNormal when no variant exists, varOver when it exists but
	    /// isn't owned, varPressed when owned. Normal, over and pressed states all get the same
	    /// one.
	    /// </summary>
	    public const string varNormal = @"GUI/BuyShip/ShipConfig/Button_dark";
        public const string varOver = @"GUI/BuyShip/ShipConfig/Button_light";
        public const string varPressed = @"GUI/BuyShip/ShipConfig/Buttons_fill";

        private ShipListCard card;
        private List<ShipCard> shipCards;
        private ShipImage[] ships;
        private ShipCard selected;
	    /// <summary>
	    /// Indexed [slot, variant], with three variants per slot and the same slot index as ships.
	    /// </summary>
	    public GuiButton[,] variantIcons;
	    private SelectCallback onSelect;
	    private readonly Color selectedColor = Tools.Color(200, 200, 200);
	    private readonly Color overColor =
	        Game.Me.Faction == Faction.Colonial ? Tools.Color(192, 211, 240) : Tools.Color(255, 184, 120);

        private readonly QueueHorizontalWithRows queue = new QueueHorizontalWithRows();
        /// <summary>
        /// Maps each slot image to the card shown in it. It is filled only in PeriodicUpdate, not
        /// when slots are built.
        /// </summary>
        private readonly Dictionary<GuiImageActive, ShipCard> dic = new Dictionary<GuiImageActive, ShipCard>();
        /// <summary>
        /// Hangar IDs in display order; a card's slot index is the position of its HangarID in this
        /// list.
        /// </summary>
        private readonly List<uint> shipOrder = new List<uint>();

        public ShipQueue(Vector2 Position, Vector2 Size, SelectCallback onSelect)
        {
            this.Position = Position;
            this.Size = Size;

            AddChild(queue, Align.MiddleLeft, new Vector2(0f, -14f));
            card = StaticCards.Instance.ShipListCard;
	        this.onSelect = onSelect;
            // Icons are built only after the card has loaded, since InitIcons reads its ShipCards.
            card.IsLoaded.AddHandler(InitIcons);

        }

        private void UpdateShipCards()
        {
            // Rebuilds the list in the card's order, keeping only ships the current shop sells.
            // Where the owned hangar ship is upgraded, the upgraded card at the same index is used
            // instead.
            shipCards.Clear();
            var shop = GameLevel.Instance.Shop;
            for (int i = 0; i < card.ShipCards.Length; i++)
            {
                if (shop.GetByGUID(card.ShipCards[i].CardGUID) != null)
                {
                    if (card.ShipCards[i].HaveShip && card.ShipCards[i].GetHangarShip.IsUpgraded)
                        shipCards.Add(card.UpgradeShipCards[i]);
                    else
                        shipCards.Add(card.ShipCards[i]);
                }
            }
        }

        private void InitIcons()
        {
            shipCards = new List<ShipCard>();
            UpdateShipCards();

            // IDs 16 and 17 are listed only when such a card is on sale, so every later ID moves
            // up one slot when they are absent. For example, without 16, ID 7 lands in slot 2
            // instead of 3.
            shipOrder.Add(1);
            shipOrder.Add(4);
            if (shipCards.Exists(shipcard => (shipcard.HangarID == 16))) shipOrder.Add(16);
            shipOrder.Add(7);
            shipOrder.Add(11);
            if (shipCards.Exists(shipcard => (shipcard.HangarID == 17))) shipOrder.Add(17);
            shipOrder.Add(2);
            shipOrder.Add(5);
            shipOrder.Add(8);
            shipOrder.Add(13);
            shipOrder.Add(3);
            shipOrder.Add(6);
            shipOrder.Add(9);
            shipOrder.Add(14);
            shipOrder.Add(15);

            selected = Game.Me.Hangar.ActiveShip.Card;
            // Slot arrays are sized by the card count. PeriodicUpdate skips any card whose order
            // index falls outside them.
            variantIcons = new GuiButton[shipCards.Count, 3];
            ships = new ShipImage[shipCards.Count];

            Reposition();

            for (int i = 0; i < shipCards.Count; i++)
            {
                var card = shipCards[i];
				// Fixed when the slot is built, whereas the clicked card is looked up in dic at
				// click time and so follows later updates.
				var ordered = this.card.Get((byte)shipOrder[i]);

                ships[i] = new ShipImage();
                ships[i].Image.ColorOver = overColor;
                ships[i].Image.OnClickAction = el =>
                {
                    // A slot no ship was placed in has no card to select.
                    ShipCard clicked;
                    if (!dic.TryGetValue(el as GuiImageActive, out clicked))
                        return;
                    selected = clicked;
					if (onSelect != null)
					{
						onSelect(selected, ordered);
					}
                };
                ships[i].Name = card.HangarID + "_" + card.ItemGUICard.Name;
                queue.AddChild(ships[i], Align.MiddleLeft);
                for (var j = 0; j < 3; j++)
                {
                    // Added to this panel rather than the queue, and positioned in PeriodicUpdate
                    // relative to their ship.
                    variantIcons[i, j] = new GuiButton(string.Empty, varNormal, varNormal, varNormal);
                    var item = variantIcons[i, j];
                    AddChild(item); 
                }
            }
            // Runs one update at once, so slots have textures and cards before the next periodic
            // tick.
            PeriodicUpdate();
        }

        public override void PeriodicUpdate()
        {
            // Does nothing until InitIcons has created the slots.
            if (ships == null) return;
            UpdateShipCards();

            float Width = 0f;
            // Texture path is the faction folder plus the hangar ID, with _upgraded for an owned
            // upgraded ship or _notbought for one not owned. For example, Cylon ship 7 not owned
            // loads GUI/InfoJournal/Ships/Cylon7_notbought.
            string folder = "GUI/InfoJournal/Ships/"
                + (Game.Me.Faction == Faction.Colonial ? "Human" : "Cylon");

            foreach (var sc in shipCards)
            {
                string name = folder + sc.HangarID;
                if (sc.HaveShip)
                {
                    if (sc.GetHangarShip.Card.IsUpgraded)
                    {
                        name = name + "_upgraded";
                    }
                }
                else
                {
                    name = name + "_notbought";
                }

                var tex = ResourceLoader.Load<Texture2D>(name);
                // A missing texture is logged, and the slot's texture is set to null.
                if (tex == null)
                {
                    UnityEngine.Debug.LogError("Texture " + name + " not found for " + sc.ItemGUICard.Key);
                }
                else
                {
                    Width += tex.width;
                }

                var index = shipOrder.FindIndex(id => (id == sc.HangarID));
                if (index < 0 || index >= ships.Length) continue;
                var item = ships[index].Image;
                item.Texture = tex;
                dic[item] = sc;

                var selected = (sc == this.selected);
                // Only the selected card's slot gets the fixed normal color; every other slot gets
                // null.
                item.ColorNormal = selected ? selectedColor : default(Color?);
            }

            for (int i = 0; i < ships.Length; i++)
            {

                var tex = ships[i].Image;
                if (tex.Texture != null)
                {
                    // Slot and image widths follow the texture width, so the queue lays pictures
                    // out at their natural size.
                    tex.SizeX = ships[i].SizeX = tex.Texture.width;
                }
                // Slots that no card reached keep no variant buttons, tooltip or sale state.
                if (!dic.ContainsKey(tex)) continue;

                for (int j = 0; j < 3; j++)
                {
                    var item = variantIcons[i, j];

                    var card = dic[tex];
                    var variant = this.card.GetVariantShipCard(card, (uint)j);

                    if (variant != null)
                    {
                        if (variant.HaveShip)
                            item.NormalTexture = ResourceLoader.Load<Texture2D>(varPressed);
                        else
                            item.NormalTexture = ResourceLoader.Load<Texture2D>(varOver); 
                    }
                    else
                    {
                        item.NormalTexture = ResourceLoader.Load<Texture2D>(varNormal); 
                    }
                    item.PressedTexture = item.NormalTexture;
                    item.OverTexture = item.NormalTexture;

                    // Buttons sit 72 below the ship's PositionY, spaced by 0.7 of a button texture
                    // width and centered on the ship, so j = 0, 1 and 2 land at -w, 0 and +w. For
                    // example, a 40-wide texture gives offsets -28, 0 and 28.
                    var w = item.NormalTexture.width*0.7f;
                    var h = 72;

                    item.PositionCenter = ships[i].PositionCenter + new Vector2(w * (j - 1), 0);
                    item.PositionY = ships[i].PositionY + h;
                }

                var shipCard = dic[ships[i].Image];
                ships[i].Image.SetShipToolTip(shipCard, ShopInventoryContainer.Store);
                
                // A ship not owned shows the sale state when its item has a discount. An owned
                // ship with a next card shows it when a ship upgrade discount is found. An owned
                // ship without one never shows it.
                if (!shipCard.HaveShip)
                {
                    ships[i].SetSaleState(Shop.FindItemDiscount(shipCard.ItemGUICard.CardGUID) != null);
                }
                else
                {
                    if (shipCard.NextCard != null)
                    {
                        ships[i].SetSaleState(Shop.FindUpgradeDiscount(ShopItemType.Ship, 1) != null);
                    }
                    else
                    {
                        ships[i].SetSaleState(false);
                    }
                }

                // The helmet marks the slot holding the player's active ship.
                ships[i].IsHelmetRendered = (shipCard.HaveShip && shipCard.GetHangarShip == Game.Me.ActiveShip);
                ships[i].PeriodicUpdate();
            }
        }

        public override void Reposition()
        {
            base.Reposition();
            queue.Size = this.Size;
        }

        private Color? GetHasColor()
        {
            // Colonial players get no color override (null), Cylon players a half-transparent
            // white.
            return (Game.Me.Faction == Faction.Colonial) ? default(Color?) : Tools.Color(255, 255, 255, 145);
        }

        private Color? GetUpgradedColor()
        {
            return (Game.Me.Faction == Faction.Colonial) ? Tools.Color(255, 200, 0) : Tools.Color(255, 255, 255);
        }
    }
}
