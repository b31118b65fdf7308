/*
 * Provides the common layout for card-based tooltips. The constructor builds a fixed set of
 * children: an inner background, an icon, a name label, a hidden type icon and label, a hidden
 * level label and a description panel. Subclasses call SetGuiCard to fill the header and
 * description, and SetGameItem to show a type row chosen by the item's runtime type. They then
 * call ResizePanelToFitChildren, which caps the name width at 360 px by wrapping and trimming it,
 * and places the description through the virtual GetDescriptionYPosition. That method then runs
 * the base fitting, enforces a 360 px minimum width, applies OnCustomLayout and stretches the
 * background to match. The sale panel is created lazily on first access and sits above the top
 * edge.
 */
using UnityEngine;

namespace Gui.Tooltips
{
    
    public class GuiAdvancedCardTooltip : GuiAdvancedTooltipBase
    {
        /// <summary>
        /// PADDING is the gap between the 40 px icon and the name label.
        /// </summary>
        protected const int PADDING = 6;
        protected readonly GuiImage itemIcon;
        protected readonly GuiLabel nameLabel;
        protected readonly GuiImage innerBackground;
        protected readonly GuiAdvancedDescriptionPanel descriptionPanel;
        protected readonly GuiLabel itemLevelLabel;
        protected readonly GuiImage systemTypeIcon;
        protected readonly GuiLabel systemTypeLabel;
        private GuiAdvancedSalePanel salePanel;

        public GuiAdvancedCardTooltip()
        {
            innerBackground = new GuiImage("GUI/Tooltips/BG_box2");
            // The background is left out of layout fitting. Its size and position are set by hand
            // at the end of ResizePanelToFitChildren, after the panel size is known.
            innerBackground.IgnoreOnLayout = true;
            // Nine-slice edges of 16 px on every side keep the corners unscaled when the box is
            // stretched.
            innerBackground.NineSliceEdge = new Rect(16, 16, 16, 16);
            AddChild(innerBackground, Align.UpCenter);

            itemIcon = new GuiImage();
            AddChild(itemIcon, Align.UpLeft, new Vector2(9f, 9f));

            nameLabel = new GuiLabel(Options.fontEurostileTRegCon);
            nameLabel.AutoSize = false;
            nameLabel.Size = new Vector2(260f, 48f);
            nameLabel.Alignment = TextAnchor.MiddleLeft;
            nameLabel.FontSize = 18;
            // The name starts after the icon's X, plus 40 (the atlas icon width set in
            // SetGuiCard), plus PADDING.
            AddChild(nameLabel, Align.UpLeft, new Vector2(itemIcon.PositionX + 40f + PADDING, 4f));

            systemTypeIcon = new GuiImage();
            systemTypeIcon.IsRendered = false;

            // The type icon and type label start hidden. Only SetGameItem shows them, and only
            // when the item matches one of its four types.
            AddChild(systemTypeIcon, Align.UpLeft, new Vector2(18f, itemIcon.BottomRightCornerWithPadding.y));            

            systemTypeLabel = new GuiLabel(Options.fontEurostileTRegCon);
            systemTypeLabel.FontSize = 16;
            systemTypeLabel.IsRendered = false;
            systemTypeLabel.AutoSize = false;
            systemTypeLabel.WordWrap = true;
            // The type label has a fixed size with word wrap, so long category names break inside
            // a 200×44 box. Subclasses may narrow it.
            systemTypeLabel.Size = new Vector2(200f, 44);
            systemTypeLabel.Alignment = TextAnchor.MiddleLeft;
            AddChild(systemTypeLabel, Align.UpLeft, new Vector2(6f, itemIcon.BottomRightCornerWithPadding.y));

            itemLevelLabel = new GuiLabel(Options.fontEurostileTRegCon);
            itemLevelLabel.WordWrap = false;
            itemLevelLabel.FontSize = 16;
            itemLevelLabel.IsRendered = false;
            AddChild(itemLevelLabel, Align.UpRight, new Vector2(-18f, 6f));

            descriptionPanel = new GuiAdvancedDescriptionPanel();
            AddChild(descriptionPanel, Align.UpCenter);
        }

        protected GuiAdvancedSalePanel SalePanel
        {
            get
            {
                // Any access, even one that only hides the panel, creates it. It is placed at a
                // negative Y so that it overlaps the tooltip's top edge by 2 px, and
                // IgnoreOnLayout keeps it from enlarging the tooltip.
                if (salePanel == null)
                {
                    salePanel = new GuiAdvancedSalePanel();
                    salePanel.IgnoreOnLayout = true;
                    this.AddChild(salePanel, Align.UpLeft, new Vector2(0f, -salePanel.SizeY + 2f));
                }

                return salePanel;
            }
        }

        /// <summary>
        /// Subclasses use this as the horizontal inset when stretching their own panels.
        /// </summary>
        public int DistanceFromBorder { get { return 15; } }

        protected void SetGuiCard(GUICard guiCard)
        {
            // A new cache is built on every call. The icon takes the 40×35 element size of the
            // atlas frame.
            AtlasCache cache = new AtlasCache(float2.FromV2(new Vector2(40f, 35f)));
            AtlasEntry cachedEntry = cache.GetCachedEntryBy(guiCard.GUIAtlasTexturePath, guiCard.FrameIndex);

            itemIcon.Texture = cachedEntry.Texture;
            itemIcon.SourceRect = cachedEntry.FrameRect;
            itemIcon.Size = float2.ToV2(cache.ElementSize);

            // Wrapping is turned off so ResizePanelToFitChildren can measure the name on one line
            // before deciding to wrap and trim it.
            nameLabel.WordWrap = false;
            nameLabel.Text = guiCard.Name.ToUpper();
            descriptionPanel.SetText(GetDescriptionText(guiCard));
            // The level text is set even at level 0. It is only hidden in that case.
            itemLevelLabel.IsRendered = guiCard.Level > 0;
            itemLevelLabel.Text = BsgoLocalization.Get("%$bgo.etc.dw_level%").ToUpper() + " " + guiCard.Level;
            // The type row sits 6 px below the icon, and the level label is put on the same row.
            systemTypeIcon.PositionY = itemIcon.BottomRightCornerWithPadding.y + 6f;
            systemTypeLabel.PositionY = systemTypeIcon.PositionY;
            itemLevelLabel.PositionY = systemTypeLabel.PositionY;
        }

        protected void SetGameItem(GameItemCard gameItem)
        {
            // The four casts are checked independently. If an item matched more than one, each
            // setter would run in turn, and the last would overwrite the texture and text. A null
            // item matches none, and the type row stays hidden.
            ShipSystem shipSystem = gameItem as ShipSystem;
            if (shipSystem != null)
            {
                SetShipSystem(shipSystem.Card);
            }

            ItemCountable itemCountable = gameItem as ItemCountable;
            if (itemCountable != null)
            {
                SetItemCountable(itemCountable);
            }

            ShipCard shipCard = gameItem as ShipCard;
            if (shipCard != null)
            {
                SetShip(shipCard);
            }

            StarterKit starterKit = gameItem as StarterKit;
            if (starterKit != null)
            {
                SetStarterKit(starterKit.Card);
            }
        }

        private void SetShip(ShipCard ship)
        {
            // Colonial ships get the human icon. Any other faction gets the cylon icon.
            systemTypeIcon.Texture = Resources.Load<Texture2D>
            (ship.Faction == Faction.Colonial ?
                 "GUI/EquipBuyPanel/icons/icon_ship_human" :
                 "GUI/EquipBuyPanel/icons/icon_ship_cylon"
            );
            systemTypeIcon.IsRendered = true;
            systemTypeLabel.PositionX = systemTypeIcon.BottomRightCornerWithPadding.x + 4f;
            systemTypeLabel.Text = BsgoLocalization.Get("bgo.shop_tooltip.category.ship").ToUpper();
            systemTypeLabel.IsRendered = true;
        }

        private void SetShipSystem(ShipSystemCard systemCard)
        {
            systemTypeIcon.Texture = GetSystemIcon(systemCard.SlotType);
            systemTypeIcon.IsRendered = true;
            systemTypeLabel.PositionX = systemTypeIcon.BottomRightCornerWithPadding.x + 4f;
            // The localization key is built from the slot type's enum name.
            systemTypeLabel.Text = BsgoLocalization.Get("%$bgo.stats." + systemCard.SlotType + "%").ToUpper();
            systemTypeLabel.IsRendered = true;
        }

        private void SetItemCountable(ItemCountable countable)
        {
            systemTypeIcon.Texture = GetCountableIcon(countable);
            systemTypeIcon.IsRendered = true;
            systemTypeLabel.PositionX = systemTypeIcon.BottomRightCornerWithPadding.x + 4f;
            systemTypeLabel.Text = GetCountableName(countable).ToUpper();
            systemTypeLabel.IsRendered = true;
        }

        private void SetStarterKit(StarterKitCard starterKit)
        {
            systemTypeIcon.Texture = Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_bonus");
            systemTypeIcon.IsRendered = true;
            systemTypeLabel.PositionX = systemTypeIcon.BottomRightCornerWithPadding.x + 4f;
            systemTypeLabel.Text = BsgoLocalization.Get("bgo.EquipBuyPanel.gui_typefilter_layout.label_7").ToUpper();
            systemTypeLabel.IsRendered = true;
        }

        private static string GetCountableName(ItemCountable itemCountable)
        {
            // Resources are checked before the shop item type, so a resource never reaches the
            // switch.
            if (itemCountable.IsResource)
            {
                return BsgoLocalization.Get("%$bgo.EquipBuyPanel.gui_typefilter_layout.label_6%");
            }

            switch (itemCountable.ShopItemCard.ItemType)
            {
                case ShopItemType.Augment:
                    return BsgoLocalization.Get("bgo.shop_tooltip.category.booster");
                case ShopItemType.Round:
                case ShopItemType.Flare:
                case ShopItemType.Mine:
                case ShopItemType.Missile:
                case ShopItemType.Power:
                case ShopItemType.Repair:
                case ShopItemType.PointDefense:
                case ShopItemType.Flak:
                case ShopItemType.JumpTargetTransponder:
                case ShopItemType.Radio:
                case ShopItemType.Torpedo:
                case ShopItemType.MetalPlate:
                case ShopItemType.AntiCapitalMissile:
                case ShopItemType.RadiationControl:
                    return BsgoLocalization.Get("bgo.shop_tooltip.category.consumable");
                case ShopItemType.Junk:
                    return BsgoLocalization.Get("bgo.shop_tooltip.category.junk");
                case ShopItemType.StarterKit:
                    return BsgoLocalization.Get("bgo.shop_tooltip.category.starter_kit");
                default:
                    // Item types not listed above fall back to this fixed placeholder text.
                    return "Unknown category<PH>";
            }
        }

        private static Texture2D GetCountableIcon(ItemCountable itemCountable)
        {
            // This method mirrors GetCountableName case for case, so the icon and the name always
            // come from the same category.
            if (itemCountable.IsResource)
            {
                return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_resources");
            }

            switch (itemCountable.ShopItemCard.ItemType)
            {
                case ShopItemType.Augment:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_booster");
                case ShopItemType.Round:
                case ShopItemType.Flare:
                case ShopItemType.Mine:
                case ShopItemType.Missile:
                case ShopItemType.Power:
                case ShopItemType.Repair:
                case ShopItemType.PointDefense:
                case ShopItemType.Flak:
                case ShopItemType.JumpTargetTransponder:
                case ShopItemType.Radio:
                case ShopItemType.Torpedo:
                case ShopItemType.MetalPlate:
                case ShopItemType.AntiCapitalMissile:
                case ShopItemType.RadiationControl:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_consumables");
                case ShopItemType.Junk:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_junk");
                case ShopItemType.StarterKit:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_bonus");
                default:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_unknown");
            }
        }

        private static Texture2D GetSystemIcon(ShipSlotType slotType)
        {
            switch (slotType)
            {

                case ShipSlotType.computer:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_computer");
                case ShipSlotType.engine:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_engine");
                case ShipSlotType.hull:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_hull");
                case ShipSlotType.weapon:
                case ShipSlotType.launcher:
                case ShipSlotType.defensive_weapon:
                case ShipSlotType.gun:
                case ShipSlotType.special_weapon:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_weapons");
                case ShipSlotType.ship_paint:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_paints");
                case ShipSlotType.avionics:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_avionics");
                case ShipSlotType.role:
                    return Resources.Load<Texture2D>("GUI/EquipBuyPanel/icons/icon_bonus");
                default:
                    // Slot types not listed above throw here, and SetShipSystem lets the exception
                    // propagate.
                    throw new System.ArgumentOutOfRangeException("slotType");
            }
        }

        public override void ResizePanelToFitChildren()
        {
            // The needed width is the label's X, plus its text width on one line, plus a 24 px
            // margin.
            float nameLabelWidth = nameLabel.PositionX + TextUtility.CalcWidth(nameLabel.TextParsed, nameLabel.Style) + 24f;

            descriptionPanel.Wrap(360f);
            // For example, a name at X 55 whose text measures 320 needs 399, which exceeds 360.
            // The label then wraps within 360 - 55 - 24 = 281 px.
            if (nameLabelWidth > 360f)
            {
                nameLabel.WordWrap = true;
                nameLabel.SizeX = 360f - nameLabel.PositionX - 24f;
                
                // Cut the name label to fit in the width and add ... after
                Vector2 labelSize = nameLabel.GetTextSize();
                bool addedTrail = false;
                // Two characters are dropped at a time until the wrapped text fits the label's 48
                // px height. The "..." is added only if at least one cut was made.
                while (labelSize.y > nameLabel.Size.y)
                {
                    nameLabel.Text = nameLabel.Text.Substring(0, nameLabel.Text.Length - 2);
                    labelSize = nameLabel.GetTextSize();
                    addedTrail = true;
                }
                if (addedTrail)
                {
                    nameLabel.Text += "...";
                }
            }

            // The description is placed before the base fitting so the fitting includes it at its
            // final position. Subclasses choose the position through the override.
            descriptionPanel.PositionY = GetDescriptionYPosition();

            base.ResizePanelToFitChildren();

            // Short content still produces a tooltip at least 360 px wide.
            if (SizeX < 360f)
            {
                SizeX = 360f;
            }

            // OnCustomLayout runs after the width clamp. The default adds 12 px of bottom margin.
            OnCustomLayout();

            // The background is inset by 18 px in width. It spans from just below the icon (2 px
            // down) to the bottom of the description panel.
            innerBackground.SizeX = SizeX - 12f - 6f;
            innerBackground.SizeY = descriptionPanel.BottomRightCornerWithPadding.y - itemIcon.BottomRightCornerWithPadding.y;
            innerBackground.PositionY = itemIcon.BottomRightCornerWithPadding.y + 2f;
        }

        protected virtual void OnCustomLayout()
        {
            SizeY += 12f;
        }

        protected virtual string GetDescriptionText(GUICard guiCard)
        {
            return guiCard.Description;
        }

        protected virtual float GetDescriptionYPosition()
        {
            float descriptionYPosition = itemIcon.BottomRightCornerWithPadding.y + 6f;
            if (systemTypeIcon.IsRendered)
            {
                // When the type row is shown, the description starts 8 px below it. Otherwise it
                // starts 6 px below the icon.
                descriptionYPosition = systemTypeIcon.BottomRightCornerWithPadding.y + 8f;
            }
            return descriptionYPosition;
        }

        protected void CheckForSale(uint guid)
        {
            ShopDiscount discount = Shop.FindItemDiscount(guid);

            bool isShip = false;
            // A discount is ignored when the guid matches a ship already in the hangar.
            foreach (var ship in Game.Me.Hangar.Ships)
            {
                if (ship.GUID == guid)
                {
                    isShip = true;
                    break;
                }
            }

            if (!isShip && discount != null)
            {
                SalePanel.SetDiscount(discount);
                // Sizing reads the current SizeX, so calling this before ResizePanelToFitChildren
                // fits the panel to the old width.
                SalePanel.SizeX = SizeX - 10f;
                SalePanel.IsRendered = true;
            }
            else
            {
                SalePanel.IsRendered = false;
            }
        }

        public void ShowUpgradeSaleInfo(ShipItem shipItem)
        {
            // The panel is hidden first. Non-system items, and systems with no discount in any
            // upgrade level, leave it hidden.
            SalePanel.IsRendered = false;

            ShipSystem shipSystem = shipItem as ShipSystem;
            if (shipSystem == null)
            {
                return;
            }

            ShopDiscount discount = shipSystem.FindDiscountInUpgradeLevels();
            if (discount != null)
            {
                SalePanel.SizeX = SizeX - 9f;
                SalePanel.SetDiscount(discount);
                SalePanel.IsRendered = true;
            }
        }
    }
}
