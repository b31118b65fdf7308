/*
 * Describes how a ship system is used and which slot it fits. A text label shows toggle, active or
 * passive, and an icon-and-label row below it shows the slot type. Only ShipSystem items render
 * the panel. The firing arc image and label are found and their textures loaded in the
 * constructors, but SetProperties hides both each time. In condensed mode the slot row is hidden
 * as well.
 */
using UnityEngine;

namespace Gui.GameItem
{
    /// <summary>
    /// This is a catch all panel for custom information pertaining to a game item's slot.
    /// The panel currently shows things like: the firing arc of a weapon, the ability
    /// toolbar slot an item occupies on a ship, etc.
    /// </summary>
    public class GuiShopSlotInfoPanel : GuiItemPanelBase
    {
        private const string mc_panelLayout = "GUI/Tooltips/ShopPanels/AdvancedShopSlotInfoPanelLayout";
        private const string mc_slotInfoName = "slotInfoLabel";
        private const string mc_firingArcImageName = "firingArcImage";
        private const string mc_firingArcLabelName = "firingArcLabel";

        private GuiLabel m_slotInfoLabel;

        private GuiImage m_firingArcImage;
        private Texture2D[] m_firingArcTextures = new Texture2D[2];

        private GuiShopIconAndLabelPanel m_slotPanel;

        private string m_slotTypeTexturePath = "GUI/AbilityToolbar/abilities_atlas_B";
        /// <summary>
        /// Each instance creates its own cache, sized to the small atlas source rect, for the slot
        /// icons.
        /// </summary>
        private AtlasCache m_slotTextureAtlas;

        /// <summary>
        /// Every element is looked up by name, so the layout must contain elements with these
        /// names.
        /// </summary>
        public GuiShopSlotInfoPanel()
            : base(mc_panelLayout)
        {
            m_slotTextureAtlas = new AtlasCache(float2.FromV2(ms_atlasSourceRectSmall));

            m_slotInfoLabel = Find<GuiLabel>(mc_slotInfoName);

            m_firingArcImage = Find<GuiImage>(mc_firingArcImageName);

            m_slotPanel = Find<GuiShopIconAndLabelPanel>("iconAndLabel");

            m_firingArcTextures[0] = (Texture2D)ResourceLoader.Load("GUI/Gui2/firing_arc_75");
            m_firingArcTextures[1] = (Texture2D)ResourceLoader.Load("GUI/Gui2/firing_arc_180");

            ElementPadding = new Rect(10f, 1f, 10f, 1f);
        }

        public GuiShopSlotInfoPanel(GuiShopSlotInfoPanel copy)
            : base(copy)
        {
            m_slotTextureAtlas = new AtlasCache(float2.FromV2(ms_atlasSourceRectSmall));

            m_slotInfoLabel = Find<GuiLabel>(mc_slotInfoName);

            m_firingArcImage = Find<GuiImage>(mc_firingArcImageName);

            // As in the main constructor, the copy finds the row among its own children,
            // which were cloned from the source's children.
            m_slotPanel = Find<GuiShopIconAndLabelPanel>("iconAndLabel");

            m_firingArcTextures[0] = (Texture2D)ResourceLoader.Load("GUI/Gui2/firing_arc_75");
            m_firingArcTextures[1] = (Texture2D)ResourceLoader.Load("GUI/Gui2/firing_arc_180");
        }

        public override GuiElementBase CloneElement()
        {
            return new GuiShopSlotInfoPanel(this);
        }

        /// <summary>
        /// The label text comes from the first ability card: OnByDefault gives toggle, any other
        /// value gives active, and no ability cards gives passive. The slot row is then placed
        /// directly below the label, with the padding of both elements included.
        /// </summary>
        public override bool SetProperties(GameItemCard item, bool condensedVersion)
        {
            IsRendered = false;

            if (item is ShipSystem)
            {
                ShipSystem systemItem = item as ShipSystem;
                if(systemItem.Card.AbilityCards.Length > 0)
                {
                    m_slotInfoLabel.Text = (systemItem.Card.AbilityCards[0].OnByDefault) ? "%$bgo.shop_tooltip.toggle%" : "%$bgo.shop_tooltip.active%";
                }
                else
                {
                    m_slotInfoLabel.Text = "%$bgo.shop_tooltip.passive%";
                }
                
                m_slotPanel.PositionY = m_slotInfoLabel.PositionY + m_slotInfoLabel.SizeY + m_slotInfoLabel.ElementPadding.Bottom + m_slotPanel.ElementPadding.Top;
                int shipSetIndex = 0;
                // Hull, weapon, computer, engine and avionics map to the indexes 1, 2, 3, 4 and 21
                // in the slot atlas. Ship paint uses a different atlas and its own index with
                // parsed text. Any other slot type shows only the enum name and no icon.
                switch (systemItem.Card.SlotType)
                {
                    case ShipSlotType.hull:
                        shipSetIndex = 1;
                        break;
                    case ShipSlotType.weapon:
                        shipSetIndex = 2;
                        break;
                    case ShipSlotType.computer:
                        shipSetIndex = 3;
                        break;
                    case ShipSlotType.engine:
                        shipSetIndex = 4;
                        break;
                    case ShipSlotType.avionics:
                        shipSetIndex = 21;
                        break;
                    case ShipSlotType.ship_paint:
                        m_slotPanel.SetProperties(m_slotTextureAtlas, "GUI/AbilityToolbar/abilities_atlas", 129, Tools.ParseMessage("%$bgo.stats." + systemItem.Card.SlotType + "%"), false);
                        break;
                    default:
                        m_slotPanel.SetProperties(systemItem.Card.SlotType.ToString());
                        break;
                }

                // Only the five mapped slot types reach this call, because the paint and default
                // cases leave the index at 0.
                if (shipSetIndex > 0)
                {
                    m_slotPanel.SetProperties(m_slotTextureAtlas, m_slotTypeTexturePath, shipSetIndex, "%$bgo.stats." + systemItem.Card.SlotType + "%", false);
                }
                

                m_firingArcImage.IsRendered  = false;
                GuiLabel firingArcLabel = Find<GuiLabel>(mc_firingArcLabelName);
                firingArcLabel.IsRendered = false;
                

                // Condensed tooltips keep only the usage text and hide the slot row.
                if (condensedVersion)
                {
                    m_firingArcImage.IsRendered = false;
                    m_slotPanel.IsRendered = false;
                }

                ResizePanel();
                IsRendered = true;
			}

            return IsRendered;
        }

        public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
        {
            return false;
        }
    }
}
