/*
 * Shows one row of the ammo-switch menu for a ship ability. The row holds either a specific
 * countable consumable or, when the consumable is null, the default entry. SetData fills the
 * labels and tooltips from the ability and the consumable. PeriodicUpdate re-reads the count from
 * the player's hold and the ability from the active ship's slot. Draw paints the background, the
 * item icon, a stacked ability icon and the buttons, and it dereferences m_ability, so SetData has
 * to run first. A press and its release are paired through m_isMouseDown, and a release on the buy
 * button, the switch-all button or the row runs the matching action.
 */
using System;
using UnityEngine;

namespace Gui
{
    public class GuiMenuItem : GuiPanel
    {
        GuiImage m_icon;
        GuiLabel m_name;
        GuiLabel m_installed;
        GuiLabel m_count;
        GuiButton m_buyAmmo;
        GuiButton m_switchAll;
        GuiLabel m_allLabel;
        GuiLabel m_buyCount;
        GuiImage m_abilityIcon;
        GuiImage m_buyAmmoIcon;
        /// <summary>
        /// Set by a left press inside the row; OnMouseUp acts only while it is set.
        /// </summary>
        bool m_isMouseDown;
        /// <summary>
        /// Becomes true once a release on this row has run one of its three actions, including a
        /// purchase that was refused; SetData resets it.
        /// </summary>
        bool m_inserted;
        ShipAbility m_ability;
        ItemCountable m_consumable;
        AtlasCache m_atlasCache;

        /// <summary>
        /// Atlas of the ability icons that are drawn three times beside the item; FindFallbackIcon
        /// also reads fixed frames from it.
        /// </summary>
        private const string SWITCH_AMMO_ABILITY_ATLAS_TEXTURE_PATH = "GUI/EquipBuyPanel/SwitchAmmo/items_atlas_abilities";

        /// <summary>
        /// Binds the child elements from the layout, then sizes the row to its background image;
        /// the row shows no item until SetData is called.
        /// </summary>
        public GuiMenuItem(AtlasCache atlas)
            : base("GUI/_NewGui/layout/SwitchAmmo/GuiMenuItemLayout")
        {
            m_atlasCache = atlas;
            Initialize();
            m_allLabel.Text = "All";
            m_buyCount.AllColor = Color.white;
            m_allLabel.AllColor = Color.white;
            m_buyAmmo.IsRendered = true;
            Size = m_backgroundImage.Size;
        }

        /// <summary>
        /// Copies the layout through the base copy constructor and re-binds the children from it.
        /// Data is re-applied only when both the ability and the consumable are set, so a copy of
        /// the default row carries no item data.
        /// </summary>
        public GuiMenuItem(GuiMenuItem copy)
            : base(copy)
        {
            m_atlasCache = copy.m_atlasCache;
            Initialize();
            if (copy.m_ability != null && copy.m_consumable != null)
            {
                SetData(copy.m_ability, copy.m_consumable);
            }
        }

        public ItemCountable Consumable
        {
            get
            {
                return m_consumable;
            }
        }

        /// <summary>
        /// Looks up each child by its layout name and resets both flags. The results are stored
        /// without null checks, and later code uses them directly.
        /// </summary>
        private void Initialize()
        {
            m_backgroundImage = Find<GuiImage>(mc_backgroundElementName);
            m_icon = Find<GuiImage>("icon");
            m_name = Find<GuiLabel>("name");
            m_installed = Find<GuiLabel>("installed");
            m_count = Find<GuiLabel>("count");
            m_buyAmmo = Find<GuiButton>("buy_ammo");
            m_switchAll = Find<GuiButton>("switch_all");
            m_allLabel = Find<GuiLabel>("allLabel");
            m_buyCount = Find<GuiLabel>("buyCountLabel");
            m_abilityIcon = Find<GuiImage>("abilityIcon");
            m_buyAmmoIcon = Find<GuiImage>("buyAmmoImage");
            m_isMouseDown = false;
            m_inserted = false;
            IsRendered = true;
            AddChild(new Timer(0.5f));
        }

        /// <summary>
        /// Fills the row for one ability and one consumable. With a null consumable, the name falls
        /// back to the default text key and the installed mark shows only when the ability has no
        /// consumable (consumableGuid 0). Otherwise the count, the buy count, the installed mark
        /// and both tooltips are built from the consumable's cards.
        /// </summary>
        public void SetData(ShipAbility ability, ItemCountable consumable)
        {
            m_inserted = false;
            m_ability = ability;
            m_consumable = consumable;
            // Hidden first so that each path below only has to switch it on.
            m_installed.IsRendered = false;
            if (m_consumable == null)
            {
                m_name.Text = "%$bgo.etc.default%";
                m_installed.IsRendered = (m_ability.consumableGuid == 0);
                return;
			}
			m_name.Text = consumable.ItemGUICard.Name;
			// A count of 0 shows the empty text key instead of "x0"; a count of 12 shows "x12".
			m_count.Text = consumable.Count > 0 ? "x" + consumable.Count : "%$bgo.AbilityToolbar.InsertConsumable.layout.empty%";
			m_buyCount.Text = "x" + consumable.Card.buyCount;
			// Compared only once both cards report loaded, so the mark stays off until the card
			// data has arrived.
			if (ability.card.IsLoaded && consumable.Card.IsLoaded && ability.consumableGuid == consumable.CardGUID)
			{
				m_installed.IsRendered = true;
			}
			m_switchAll.SetTooltip("%$bgo.AbilityToolbar.InsertConsumable.layout.SwitchAllAmmo%");
			string priceToolTipText = "%$bgo.AbilityToolbar.InsertConsumable.layout.Price%";
			// Adds one tooltip line per price entry. For a unit price of 10 and a buyCount of 5,
			// the amount 50 is passed to Shop.ApplyDiscount, and the value it writes back is shown
			// next to the currency's name.
			foreach(var price in consumable.ShopItemCard.BuyPrice.items)
			{
				float discountValue = price.Value * consumable.Card.buyCount;
				Shop.ApplyDiscount(out discountValue, consumable.Card.CardGUID, discountValue);
				priceToolTipText += "\n" + discountValue + " " + price.Key.GUICard.Name;
			}
			m_buyAmmo.SetTooltip(priceToolTipText);
            // Builds the row's own tooltip from the store inventory; MouseMove shows it when the
            // pointer is over the row but over neither button.
            SetStoreToolTip(m_consumable, ShopInventoryContainer.Store, false);
            RecalculateAbsCoords();
		}
		public bool ConsumableInserted 
		{ 
			get { return m_inserted; }
			private set { m_inserted = value; } 
		}
        public bool IsInstalled
        {
            get {return m_installed.IsRendered; }
            set {m_installed.IsRendered = value; }
        }

        /// <summary>
        /// A row filled with a null consumable (the default entry) only refreshes its installed mark.
        /// </summary>
        public override void PeriodicUpdate()
        {
            base.PeriodicUpdate();
            // The hold entry with the same card GUID is the live stack; its count is copied into
            // m_consumable so the label shows the current number.
            var newConsumable = m_consumable == null ? null : Game.Me.Hold.Consumables.GetByGUID(m_consumable.CardGUID) as ItemCountable;
            if (newConsumable != null)
            {
                m_consumable.Count = newConsumable.Count;
                m_count.Text = newConsumable.Count > 0 ? "x" + newConsumable.Count : "%$bgo.AbilityToolbar.InsertConsumable.layout.empty%";
            }
            // The ability is re-read from the active ship's slot by server ID, so a consumable
            // switched elsewhere moves the installed mark on the next update.
            ShipSlot slot = Game.Me.ActiveShip.GetSlot(m_ability.slot.ServerID);
            m_ability = slot.Ability;
            m_installed.IsRendered = m_consumable == null ? (m_ability.consumableGuid == 0) : (m_ability.consumableGuid == m_consumable.CardGUID);
        }

        /// <summary>
        /// Draws the background and labels directly rather than through the base class. Textures
        /// are painted only during the Repaint event, the event Unity's Graphics.DrawTexture is
        /// meant for in OnGUI code.
        /// </summary>
        public override void Draw()
        {
            m_backgroundImage.Draw();
            AtlasEntry overlayIconAtlasEntry = null;
            AtlasEntry abilityAtlasEntry = null;

            // The item icon comes from the consumable's GUI card, or for the default row from the
            // ability's own GUI card; a missing card leaves the icon empty.
            if(m_consumable != null) 
            {
                if (m_ability.card != null && m_consumable.ItemGUICard != null) 
                {
                    overlayIconAtlasEntry = m_atlasCache.GetCachedEntryBy(
                        m_consumable.ItemGUICard.GUIAtlasTexturePath, 
                        m_consumable.ItemGUICard.FrameIndex);
                }
            }
            else if (m_ability.guiCard != null)
            {
                overlayIconAtlasEntry = m_atlasCache.GetCachedEntryBy(
                    m_ability.guiCard.GUIAtlasTexturePath,
                    m_ability.guiCard.FrameIndex);
            }


            // Looks up the ability's frame index inside the switch-ammo atlas; if that lookup
            // finds nothing, the fallback below handles it.
            abilityAtlasEntry = m_atlasCache.GetCachedEntryBy(SWITCH_AMMO_ABILITY_ATLAS_TEXTURE_PATH, m_ability.guiCard.FrameIndex);

            if (overlayIconAtlasEntry != null && Event.current.type == EventType.Repaint)
            {
                    Graphics.DrawTexture(
                        m_icon.Rect,
                        overlayIconAtlasEntry.Texture,
                        overlayIconAtlasEntry.FrameRect,
                        0, 0, 0, 0);
            }

            m_name.Draw();
            m_count.Draw();
            m_switchAll.Draw();
            if (m_installed.IsRendered)
            {
                m_installed.Draw();
            }
            // Buy controls are hidden for the default row and for consumables whose disableBuying
            // flag is set.
            if (m_consumable != null && !m_consumable.disableBuying)
            {
                m_buyAmmo.Draw();
                m_buyAmmoIcon.Draw();
                m_buyCount.Draw();

            }

            // Both a missing entry and the cache's UnknownItem count as not found.
            if (abilityAtlasEntry == null || abilityAtlasEntry == m_atlasCache.UnknownItem)
            {
                abilityAtlasEntry = FindFallbackIcon();
            }

            // ability icon
            if (abilityAtlasEntry != null && Event.current.type == EventType.Repaint )
            {
                DrawTripleTexture(abilityAtlasEntry);
            }

            m_allLabel.Draw();
        }

        /// <summary>
        /// Picks a fixed frame of the switch-ammo atlas by the ability's action type. The three
        /// missile types share one frame, and a Buff maps only when its frame index is 221. Every
        /// other case returns the cache's UnknownItem.
        /// </summary>
        private AtlasEntry FindFallbackIcon()
        {
            switch (m_ability.card.ActionType)
            {
                case AbilityActionType.FireMissle:
                case AbilityActionType.FireLightMissile:
                case AbilityActionType.FireHeavyMissile:
                    return m_atlasCache.GetCachedEntryBy(SWITCH_AMMO_ABILITY_ATLAS_TEXTURE_PATH, 39);
                case AbilityActionType.Flak:
                    return m_atlasCache.GetCachedEntryBy(SWITCH_AMMO_ABILITY_ATLAS_TEXTURE_PATH, 89);
                case AbilityActionType.FireCannon:
                    return m_atlasCache.GetCachedEntryBy(SWITCH_AMMO_ABILITY_ATLAS_TEXTURE_PATH, 33);
                case AbilityActionType.PointDefence:
                    return m_atlasCache.GetCachedEntryBy(SWITCH_AMMO_ABILITY_ATLAS_TEXTURE_PATH, 26);
                case AbilityActionType.Buff:
                    if (m_ability.guiCard.FrameIndex == 221)
                    {
                        return m_atlasCache.GetCachedEntryBy(SWITCH_AMMO_ABILITY_ATLAS_TEXTURE_PATH, 27);
                    }
                    break;
            }

            return m_atlasCache.UnknownItem;
        }

        /// <summary>
        /// Paints the same frame three times: shifted 4 right and 1.5 down, unshifted, then 4 left
        /// and 1.5 up. With the icon at (100, 50), the copies land at (104, 51.5), (100, 50) and
        /// (96, 48.5), and the left copy is drawn last, so it ends on top.
        /// </summary>
        private void DrawTripleTexture(AtlasEntry atlasEntry)
        {
            var rightRect = m_abilityIcon.Rect;
            rightRect.x += 4;
            rightRect.y += 1.5f;
            var leftRect = m_abilityIcon.Rect;
            leftRect.x -= 4;
            leftRect.y -= 1.5f;
        
            Graphics.DrawTexture(rightRect, atlasEntry.Texture, atlasEntry.FrameRect, 0, 0, 0, 0);
            Graphics.DrawTexture(m_abilityIcon.Rect, atlasEntry.Texture, atlasEntry.FrameRect, 0, 0, 0, 0);
            Graphics.DrawTexture(leftRect, atlasEntry.Texture, atlasEntry.FrameRect, 0, 0, 0, 0);
        }

        /// <summary>
        /// Reports a left press inside the row as handled even when the base class does not; the
        /// flag it sets lets OnMouseUp act on the release.
        /// </summary>
        public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
        {
            if (mouseKey == KeyCode.Mouse0 && Contains(mousePosition))
            {
                m_isMouseDown = true;
            }
            return base.OnMouseDown(mousePosition, mouseKey) || m_isMouseDown;
        }

        /// <summary>
        /// Acts only on a left release after a press on this row. The buy button is checked first,
        /// then switch-all, then the row as a whole, so a release on a button never also selects
        /// the item. Returns true for any such release, even when none of the three matched.
        /// </summary>
        public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
        {
            if (m_isMouseDown && mouseKey == KeyCode.Mouse0)
            {
                if (m_consumable != null && m_buyAmmo.Contains(mousePosition) && m_buyAmmo.MouseDown(mousePosition, mouseKey))
                {
                    m_isMouseDown = false;
                    // Set before the purchase checks, so it is true even when the purchase is
                    // refused.
                    ConsumableInserted = true;
                    int count = (int)m_consumable.Card.buyCount;
                    // Missing resources are reported for the whole bundle of buyCount items, and a
                    // full hold shows an info box. Otherwise the consumable is selected for the
                    // slot and the bundle is moved into the hold.
                    if (!m_consumable.ShopItemCard.BuyPrice.IsEnoughInHangar(m_consumable.ShopItemCard, count))
                    {
                        FacadeFactory.GetInstance().SendMessage(Message.ShopResourcesMissing, m_consumable.ShopItemCard.BuyPrice.GetMissingResources(count));
                    }
                    else if (IsFilledHold(m_consumable))
                    {
                        new InfoBox("%$bgo.EquipBuyPanel.gui_filledhold_layout.text_label%").Show();
                    }
                    else
                    {
                        m_ability.slot.SelectConsumable(m_consumable);
                        m_consumable.MoveTo(Game.Me.Hold, m_consumable.Card.buyCount);
                    }
                }
                else if (m_consumable != null && m_switchAll.Contains(mousePosition) && m_switchAll.MouseDown(mousePosition, mouseKey))
                {
                    m_isMouseDown = false;
                    ConsumableInserted = true;
                    // Applies the consumable to every slot of the active ship, then closes the
                    // consumable panel.
                    Game.Me.ActiveShip.SwitchAmmoAllSlots(m_consumable);
                    Game.GUIManager.Find<GuiConsumablePanel>().IsRendered = false;
                }
                else if (Contains(mousePosition) && MouseDown(mousePosition, mouseKey))
                {
                    m_isMouseDown = false;
                    ConsumableInserted = true;
                    // A plain click on the row selects the consumable for this slot and closes the
                    // panel; for the default row the consumable passed is null.
                    m_ability.slot.SelectConsumable(m_consumable);
                    Game.GUIManager.Find<GuiConsumablePanel>().IsRendered = false;
                }
                return true;
            }
            m_isMouseDown = false;
            return false;
        }

        /// <summary>
        /// Tooltips follow the same priority as clicks: switch-all, then buy ammo, then the row
        /// itself. Each match returns at once, so only one tooltip is requested.
        /// </summary>
        public override bool MouseMove(float2 position, float2 previousPosition)
        {
            base.MouseMove(position, previousPosition);

            if (m_switchAll.Rect.Contains(position.ToV2()))
            {
                Game.TooltipManager.ShowTooltip(m_switchAll.ToolTip);
                return true;
            }

            if (m_buyAmmo.Rect.Contains(position.ToV2()))
            {
                Game.TooltipManager.ShowTooltip(m_buyAmmo.ToolTip);
                return true;
            }

            if (Rect.Contains(position.ToV2()))
            {
                Game.TooltipManager.ShowTooltip(ToolTip);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports a full hold only when the hold has 70 or more entries and none of them shares
        /// the item's card GUID. With 70 entries, one of them the same ammo, it returns false and
        /// the purchase goes ahead.
        /// </summary>
        private bool IsFilledHold(ItemCountable item)
        {
            if (Game.Me.Hold.Count >= 70)
            {
                foreach (ShipItem guiItem in Game.Me.Hold)
                {
                    if (guiItem.CardGUID == item.CardGUID)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
