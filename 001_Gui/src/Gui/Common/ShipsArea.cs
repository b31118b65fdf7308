/*
 * Shows a faction's ships in four tier tabs, three icons per row, each with small variant buttons
 * that mark which variants are owned and which one is active. Nothing is laid out at construction.
 * The first PeriodicUpdate call after the faction's static ship list has loaded builds all the
 * icons, and later calls only recolour the variant buttons through UpdateDisplay. The faction,
 * owned ships and active ship come from the three virtual getters, which read the local player
 * unless a subclass overrides them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gui.Hangar;

namespace Gui.Common
{
    public class ShipsArea : GuiTabsSmall
    {
        /// <summary>
        /// False until PeriodicUpdate has built the icons; UpdateDisplay needs that layout, and the
        /// layout must be built only once.
        /// </summary>
        private bool alreadyLoaded = false;
        public  bool isMe = false;
        private List<GuiPanel> shipTierPanel;
        /// <summary>
        /// The key is the tier minus one (0 to 3), which is also the index into shipTierPanel; each
        /// list holds that tier's icons in HangarID order.
        /// </summary>
        private Dictionary<int, List<ShipIcon>> shipLayoutArray = new Dictionary<int, List<ShipIcon>>();

        public ShipsArea()
		{
			this.Size = new UnityEngine.Vector2(281f, 216f);
			this.InitPanels();
        }

		private void InitPanels()
		{
			GuiImage back = new GuiImage(ResourceLoader.Load<UnityEngine.Texture2D>("GUI/InfoJournal/friendsbackground"));
			back.NineSliceEdge = new GuiElementPadding(new UnityEngine.Rect(5, 5,5,5));
			back.Size = new UnityEngine.Vector2(292, 136);
			back.Position = new UnityEngine.Vector2(-2, 30);
			AddChild(back);
			// This is the final size, replacing the one the constructor set before it called
			// InitPanels.
			this.Size = new UnityEngine.Vector2(292, 216);
			
			shipTierPanel = new List<GuiPanel>();
			// Tabs are added for tiers 1 to 4, so tab and panel index i - 1 is the tier index that
			// PeriodicUpdate fills.
			for (int i = 1; i < 5; i++)
			{
				GuiPanel panel = new GuiPanel();
				panel.Size = new UnityEngine.Vector2(280, 130);
				panel.Position = new UnityEngine.Vector2(0, 30);
				shipTierPanel.Add(panel);
				AddTab(Tools.ParseMessage("%$bgo.slottooltip.tier%") + " " + i, panel);
			}
			SelectIndex(0);
		}

        protected virtual Faction GetFaction()
        {
            return Game.Me.Faction;
        }

        protected virtual ShipCard[] GetOwnedCards()
        {
            return Array.ConvertAll(new List<HangarShip>(Game.Me.Hangar.Ships).ToArray(), h => h.Card);
        }

        protected virtual ShipCard GetActiveShip()
        {
            return Game.Me.Hangar.ActiveShip.Card;
        }

        /// <summary>
        /// Returns the owned instance equal to the given card, which is the one carrying
        /// IsUpgraded, or null when the ship is not owned; GetOwnedCards builds a fresh array on
        /// each call, so every lookup is a linear scan.
        /// </summary>
        private ShipCard getCard(ShipCard card)
        {
            ShipCard[] shipCards = GetOwnedCards();
            for (int i = 0; i < shipCards.Length; i++)
            {
                if (shipCards[i].Equals(card))
                {
                    return shipCards[i];
                }
            }
            return null;
        }
        
		public void UpdateDisplay()
		{
			if (!alreadyLoaded) return;
			
			var shipList = StaticCards.Instance.GetShipList(GetFaction());
			foreach (KeyValuePair<int, List<ShipIcon>> kv in shipLayoutArray)
			{
				foreach (ShipIcon icon in kv.Value)
				{
					if (icon == null)
					    continue;
					icon.PeriodicUpdate();
					for (uint j = 0; j < icon.variantIcons.Length; j++)
					{
						GuiButton button = icon.variantIcons[j];
						// Variant slot j of this icon's ship: with no card, or no owned match, the
						// button gets the dark texture; the owned active ship gets the fill
						// texture, and any other owned variant gets the light texture.
						ShipCard card = shipList.GetVariantShipCard(icon.Card, j);
						if (card != null && getCard(card) != null)
						{
						    if (GetActiveShip().Equals(card))
						    {
						        button.NormalTexture = ResourceLoader.Load<UnityEngine.Texture2D>("GUI/BuyShip/ShipConfig/Buttons_fill");
						    }
                            else
						    {
						        button.NormalTexture = ResourceLoader.Load<UnityEngine.Texture2D>("GUI/BuyShip/ShipConfig/Button_light");
						    }
						}
						else
						{
						    button.NormalTexture = ResourceLoader.Load<UnityEngine.Texture2D>("GUI/BuyShip/ShipConfig/Button_dark");
						}
						// Over and pressed share the state texture, so hovering or clicking does
						// not change the look.
						button.OverTexture = button.NormalTexture;
                        button.PressedTexture = button.NormalTexture;
					}
				}
			}
		}
	public override void PeriodicUpdate()
		{
			UpdateDisplay();
			if (alreadyLoaded)
			{
				return;
			}
			ShipListCard shipList = StaticCards.Instance.GetShipList(this.GetFaction());
			if (!(bool)shipList.IsLoaded)
			{
				return;
			}
			Faction faction = this.GetFaction();
		    for (int i = 0; i < 4; i++)
			{
				int innerTier = i;
				IOrderedEnumerable<ShipCard> tierShips = 
				    from sh in shipList.ShipCards
						where sh.Tier == (innerTier + 1)
						orderby sh.HangarID
						select sh;
				this.shipLayoutArray[i] = new List<ShipIcon>();
				int x = 0;
				int y = 0;
				foreach (ShipCard card in tierShips)
				{
					// Three icons per row in 90 by 55 pixel cells. For the fifth ship of a tier
					// the counter has wrapped once, so x = 1, y = 1 and the icon is placed at (90,
					// 55).
					if (x == 3)
					{
						y++;
						x = 0;
					}
					ShipCard cardFromAll = this.getCard(card);
					bool have = cardFromAll != null;
					bool upgraded = have && cardFromAll.IsUpgraded;
					ShipIcon shipIcon = new ShipIcon(faction, card, have, upgraded, this.GetActiveShip(), isMe);
					this.shipLayoutArray[i].Add(shipIcon);
					shipIcon.Size = shipIcon.Size;
					shipIcon.Position = new UnityEngine.Vector2((float)(x * 90), (float)(y * 55));

					shipIcon.OnSelected = null;
					shipIcon.ShowText(false);
					shipIcon.ShowOverlay(false);
					// Custom names show only in the player's own view: an empty name gives the
					// class name alone, otherwise the name followed by the class name in
					// parentheses on the next line.
					if (shipIcon.Card.HaveShip && isMe)
					{
						shipIcon.SetTooltip((shipIcon.GetHangarShip().Name == string.Empty) ? shipIcon.GetHangarShip().GUICard.Name : (shipIcon.GetHangarShip().Name + "\n(" + shipIcon.GetHangarShip().GUICard.Name + ")"));
					}
					else
					{
						shipIcon.SetTooltip(shipIcon.Card.ItemGUICard.Name);
					}
					this.shipTierPanel[i].AddChild(shipIcon);
					this.AddVariantButtons(shipIcon,this.shipTierPanel[i]);
					x++;
				}
			}
            // Set only after all four tiers are filled, so later calls skip the build.
            this.alreadyLoaded = true;
		}
        /// <summary>
        /// Puts the icon's variant buttons in a 40 by 20 panel placed 30 right and 55 down from the
        /// icon; button centres run 15 pixels apart from x = 5, so three buttons sit at 5, 20 and
        /// 35.
        /// </summary>
        private void AddVariantButtons(ShipIcon icon,GuiPanel panel)
        {
            var varinatPanel = new GuiPanel();
            varinatPanel.Size = new UnityEngine.Vector2(40, 20);

            for (int i = 0; i < icon.variantIcons.Length; i++)
            { 
                GuiButton button  = icon.variantIcons[i];
                varinatPanel.AddChild(button);
                button.PositionCenter = new UnityEngine.Vector2(5 + (i * 15), 10);
            }
            varinatPanel.Position = new UnityEngine.Vector2(icon.PositionX + 30, icon.PositionY + 55);
            panel.AddChild(varinatPanel);
        }
    }
}
