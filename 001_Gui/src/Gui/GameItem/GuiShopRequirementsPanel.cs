/*
 * Builds the requirements section of a shop tooltip as three stacked groups, each a heading label
 * with rows under it: general requirements, skills and ammunition. SetProperties clears every
 * group, adds rows based on the item's type, and then lays the groups out top to bottom. A group
 * with no rows is hidden, and the whole panel is shown only when at least one group has a row.
 * Every row is a copy of a hidden template row taken from the layout. A row's text is white when
 * the player meets that requirement and red when they do not.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gui.GameItem
{
	/// <summary>
    /// This panel displays the in game requirement for items we're selling in the shop.
    /// This includes things like required skills for weapons, or for ship the kind of ship
    /// you must have.
	/// </summary>
	public class GuiShopRequirementsPanel : GuiItemPanelBase
	{
        /// <summary>
        /// A heading label with rows stacked under it. The rows are tracked in m_list as well as
        /// being children, so that they can be cleared and laid out in insertion order without
        /// touching the label.
        /// </summary>
        private class LabelAndList : GuiPanel
        {
            GuiLabel m_label;
            List<GuiShopIconAndLabelPanel> m_list;

			public LabelAndList() : this(new GuiLabel())	{}
            /// <summary>
            /// The given label becomes this group's first child. The padding is zeroed, so
            /// PositionLabelAndList adds no extra offset around the group and the spacing comes
            /// from the label's and rows' own padding.
            /// </summary>
            public LabelAndList(GuiLabel label)
            {
                m_label = label;
                AddChild(m_label);
                m_list = new List<GuiShopIconAndLabelPanel>();
                ElementPadding = new Rect(0f, 0f, 0f, 0f);
            }

            /// <summary>
            /// The label is looked up among this element's own children instead of being taken from
            /// the source. The source's rows are cloned one by one, so the copy never refers to the
            /// source's row objects.
            /// </summary>
            public LabelAndList(LabelAndList copy)
                : base(copy)
            {
                m_label = Find<GuiLabel>();
                m_list = new List<GuiShopIconAndLabelPanel>();
                for (int i = 0; i < copy.List.Count; ++i)
                {
                    m_list.Add(copy.m_list[i].CloneElement() as GuiShopIconAndLabelPanel);
                }
            }

            public override GuiElementBase CloneElement()
            {
                return new LabelAndList(this);
            }

            public GuiLabel Label
            {
                get { return m_label; }
                set { m_label = value; }
            }

            public System.Collections.ObjectModel.ReadOnlyCollection<GuiShopIconAndLabelPanel> List
            {
                get { return m_list.AsReadOnly(); }
            }

            /// <summary>
            /// The row is appended to m_list and added as a child. The same object is returned, so
            /// callers can set its text and colour at once.
            /// </summary>
            public GuiShopIconAndLabelPanel AddToList(GuiShopIconAndLabelPanel panel)
            {
                m_list.Add(panel);
                AddChild(panel, true);
                return m_list[m_list.Count - 1];
            }

            /// <summary>
            /// The rows are cleared from the list and from the children together, which keeps the
            /// two in step. The heading label is kept.
            /// </summary>
            public void ClearList()
            {
                m_list.Clear();
                EmptyChildren<GuiShopIconAndLabelPanel>();
            }

            /// <summary>
            /// The label is placed at the group's top-left, offset by its padding, and each row is
            /// stacked below the element above it, starting at the label's x. Width only grows, to
            /// the right edge of the widest row, while height is set to the bottom of the last row.
            /// For example, a label at y 0 with height 20 and bottom padding 2 puts the first row
            /// at y 22 plus that row's top padding. With no rows, the height ends at the label's
            /// bottom.
            /// </summary>
            public void ResizePanel()
            {
                Vector2 position = Vector2.zero;

                m_label.Position = position + m_label.ElementPadding.TopLeft;
                position.x = m_label.PositionX;
                position.y = m_label.PositionY + m_label.SizeY + m_label.ElementPadding.Bottom;

                float bottomRightX = 0f;
                for (int i = 0; i < m_list.Count; ++i)
                {
                    m_list[i].Position = position + m_list[i].ElementPadding.TopLeft;
                    position.y = m_list[i].PositionY + m_list[i].SizeY + m_list[i].ElementPadding.Bottom;
                    bottomRightX = m_list[i].PositionX + m_list[i].SizeX + m_list[i].ElementPadding.Right;
                    SizeX = Mathf.Max(SizeX, bottomRightX);
                }

                SizeY = position.y;
            }
        }

        private const string mc_panelLayout = "GUI/Tooltips/ShopPanels/AdvancedShopRequirementsPanelLayout";
        /// <summary>
        /// The copy constructor finds each group again by these names, so the three names must stay
        /// distinct.
        /// </summary>
        private const string mc_requirementsLabelName = "requirementsLabel";
        private const string mc_skillLabelName = "skillLabel";
        private const string mc_ammoLabelName = "ammoLabel";

        // Offset of the ship index for a cylon currently only ship type selection indexes
        private const int mc_cylonIndexOffset = 10;

        private LabelAndList m_requirementsList;
        private LabelAndList m_skillList;
        private LabelAndList m_ammoList;

        /// <summary>
        /// This row stays hidden and is never filled itself. AddRequirementPanel clones it for each
        /// row.
        /// </summary>
        private GuiShopIconAndLabelPanel m_iconAndLabelTemplate;

        /// <summary>
        /// The icon for a ship-tier row is taken from this atlas at the index that
        /// SetShipProperties works out.
        /// </summary>
        private string m_shipTypeTexturePath = "GUI/AbilityToolbar/abilities_atlas_B";
        private AtlasCache m_shipTextureAtlas;

        /// <summary>
        /// The layout's requirements label is removed from this panel and wrapped in a
        /// LabelAndList, so the group becomes the child in its place. The skill and ammunition
        /// groups are built with the copy constructor from that group, which gives each its own
        /// label, and then only the heading text is changed.
        /// </summary>
        public GuiShopRequirementsPanel()
            : base(mc_panelLayout)
        {
            m_shipTextureAtlas = new AtlasCache(float2.FromV2(ms_atlasSourceRectSmall));

            GuiLabel label = Find<GuiLabel>(mc_requirementsLabelName);
            RemoveChild(label);
            m_requirementsList = new LabelAndList(label);
            m_requirementsList.Name = mc_requirementsLabelName;
            AddChild(m_requirementsList);

            m_skillList = new LabelAndList(m_requirementsList);
            m_skillList.Name = mc_skillLabelName;
            m_skillList.Label.Text = "%$bgo.shop_tooltip.skill%";
            AddChild(m_skillList);

            m_ammoList = new LabelAndList(m_requirementsList);
            m_ammoList.Name = mc_ammoLabelName;
            m_ammoList.Label.Text = "%$bgo.shop_tooltip.ammunition_types%";
            AddChild(m_ammoList);

            m_iconAndLabelTemplate = Find<GuiShopIconAndLabelPanel>("iconAndLabel");
            m_iconAndLabelTemplate.IsRendered = false;

            ElementPadding = new Rect(10f, 1f, 10f, 1f);
        }

		/// <summary>
		/// The three groups and the template are looked up by name among this copy's own children.
		/// Each copy gets its own AtlasCache instead of sharing the source's.
		/// </summary>
		public GuiShopRequirementsPanel (GuiShopRequirementsPanel copy) : base(copy) 
		{
            m_shipTextureAtlas = new AtlasCache(float2.FromV2(ms_atlasSourceRectSmall));

            m_requirementsList = Find<LabelAndList>(mc_requirementsLabelName);
            m_skillList = Find<LabelAndList>(mc_skillLabelName);
            m_ammoList = Find<LabelAndList>(mc_ammoLabelName);

            m_iconAndLabelTemplate = Find<GuiShopIconAndLabelPanel>("iconAndLabel");
            m_iconAndLabelTemplate.IsRendered = false;
        }

        public override GuiElementBase CloneElement()
        {
            return new GuiShopRequirementsPanel(this);
        }

        /// <summary>
        /// Condensed tooltips always hide this panel. Otherwise every group is emptied first, so
        /// rows from an earlier item never stay behind. Item types other than the three tested here
        /// add no rows and end up hidden. For example, a ShipCard needing level 5 while the player
        /// is level 3 adds one red row, so the requirements group and the panel are both shown.
        /// </summary>
        public override bool SetProperties(GameItemCard item, bool condensedVersion)
        {
            if (condensedVersion)
            {
                // nothing in this panel should be in condensed! Turn it off...
                IsRendered = false;
                return IsRendered;
            }

            ResetPanel();

            if (item is ShipSystem)
            {
                ShipSystem system = item as ShipSystem;
                SetShipProperties(system.Card.Tier);
                AddRequiredSkills(system);
            }
            else if (item is ShipCard)
            {
                ShipCard shipCard = item as ShipCard;
                string shipLevel = BsgoLocalization.Get("%$bgo.shop_tooltip.requiredLevel%", shipCard.RequiredPlayerLevel());
                GuiShopIconAndLabelPanel panel = AddRequirementPanel(m_requirementsList);
                panel.SetProperties(shipLevel);
                panel.TextColor = (Game.Me.Level >= shipCard.RequiredPlayerLevel()) ? Color.white : Color.red;
            }
            else if (item is ItemCountable)
            {
                ItemCountable itemCountable = (ItemCountable)item;
                SetShipProperties(itemCountable.Card.Tier);
            }


            // The groups are laid out and their visibility is decided before the panel resizes
            // itself. The return value says whether any group has rows.
            IsRendered = PositionChildren();
            ResizePanel();
            return IsRendered;
        }

        public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
        {
            return false;
        }

        private void ResetPanel()
        {
            m_requirementsList.ClearList();
            m_skillList.ClearList();
            m_ammoList.ClearList();
        }

        /// <summary>
        /// Each call adds a fresh copy of the template to the given group. If the template was not
        /// found in the layout, this throws instead of adding an empty row.
        /// </summary>
        private GuiShopIconAndLabelPanel AddRequirementPanel(LabelAndList labelAndList)
        {
            if (m_iconAndLabelTemplate != null)
            {
                return labelAndList.AddToList(new GuiShopIconAndLabelPanel(m_iconAndLabelTemplate));
            }
            else
            {
                throw new System.NullReferenceException("The requirements panel was not setup correctly");
            }
        }

        /// <summary>
        /// Tiers 4, 3, 2 and 1 map to atlas indexes 6, 7, 8 and 9, and any other tier returns
        /// without adding a row. Cylon players get 10 added, so tier 2 gives index 18 for a Cylon
        /// player. The row is white only when the active ship's tier equals the required tier
        /// exactly, and red otherwise.
        /// </summary>
        private void SetShipProperties(byte shipTier)
        {
            int shipIndex = 0;

            switch (shipTier)
            {
                case 4:
                    shipIndex = 6;
                    break;
                case 3:
                    shipIndex = 7;
                    break;
                case 2:
                    shipIndex = 8;
                    break;
                case 1:
                    shipIndex = 9;
                    break;
                default:
                    return;
            }

            if (Game.Me.Faction == Faction.Cylon)
            {
                shipIndex += mc_cylonIndexOffset;
            }


            // The localization key is built from the tier number. Tier 3, for example, gives
            // "%$bgo.common.ship_class_tier_3%", which is then placed into the ship-class
            // sentence.
            string shipClass = BsgoLocalization.Get("%$bgo.common.ship_class_tier_" + shipTier + "%");
            string shipString = BsgoLocalization.Get("%$bgo.shop_tooltip.ship_class%", shipClass);
            GuiShopIconAndLabelPanel panel = AddRequirementPanel(m_requirementsList);
            panel.SetProperties(m_shipTextureAtlas, m_shipTypeTexturePath, shipIndex, shipString, false);
            var currentBoughtShip = Game.Me.Hangar.ActiveShip;
            bool displayAsRequired = (currentBoughtShip.Card.Tier == shipTier);
            panel.TextColor = (displayAsRequired) ? Color.white : Color.red;
        }

        /// <summary>
        /// The player object reports the skills this system's level needs and one shared required
        /// level. Each skill gets a row showing its name followed by that level. A row is white
        /// when the player's own level in that skill is at least the required level.
        /// </summary>
        private void AddRequiredSkills(ShipSystem system)
        {
            int levelOut = 0;
            List<PlayerSkill> skills = null;
            Game.Me.RequiresSkillsForSystem(system, system.Card.Level, out levelOut, out skills);
            if (skills.Count > 0)
            {

                for (int i = 0; i < skills.Count; ++i)
                {
                    GuiShopIconAndLabelPanel panel = AddRequirementPanel(m_skillList);
                    panel.SetProperties(skills[i].Card.GUICard, ms_atlasSourceRectLarge, skills[i].Name + " " + levelOut, false);

                    bool displayAsRequired = (Game.Me.GetSkillLevel(skills[i].Card.Hash) >= levelOut);
                    panel.TextColor = (displayAsRequired) ? Color.white : Color.red;
                }
            }
        }

        private void AddAmmunitionDependencies(ShipSystem system)
        {
            ItemList consumablesList = Game.Me.Hold.Consumables;
            ItemList countablesList = GameLevel.Instance.GetCountableListForShip(Game.Me.ActiveShip.Card.Tier);
            if (countablesList != null && system.Card.AbilityCards.Length > 0)
            {
                GuiShopIconAndLabelPanel panel;

                foreach (ShipItem consumableItem in countablesList)
                {
                    if (consumableItem is ItemCountable)
                    {
                        ShipConsumableCard shipConsumableCard = (consumableItem as ItemCountable).Card;
                        if (shipConsumableCard.ConsumableType == system.Card.AbilityCards[0].ConsumableType &&
                            shipConsumableCard.Tier == system.Card.AbilityCards[0].ConsumableTier &&
                            system.Card.AbilityCards[0].ConsumableOption == ShipConsumableOption.Using &&
                            shipConsumableCard.Tier == system.Card.Tier)
                        {
                            panel = AddRequirementPanel(m_ammoList);
                            panel.SetProperties(consumableItem, false);
                            bool hasAmmo = false;
                            foreach (ItemCountable heldAmmo in consumablesList)
                            {
                                hasAmmo = (heldAmmo.Card.CardGUID == shipConsumableCard.CardGUID);
                                if (hasAmmo) 
                                    break;
                            }

                            panel.TextColor = (hasAmmo) ? Color.white : Color.red;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The three groups are stacked from the top in a fixed order: requirements, then skills,
        /// then ammunition. Each group starts where the one above it ended.
        /// </summary>
        private bool PositionChildren()
        {
            Vector2 position = Vector2.zero;

            PositionLabelAndList(m_requirementsList, ref position);
            PositionLabelAndList(m_skillList, ref position);
            PositionLabelAndList(m_ammoList, ref position);

            return (m_requirementsList.IsRendered || m_skillList.IsRendered || m_ammoList.IsRendered);
		
        }

        /// <summary>
        /// The group is placed at the running position plus its padding and resized. The position
        /// then moves down to the group's bottom edge. Visibility is set after layout and depends
        /// only on whether the group has rows.
        /// </summary>
        private void PositionLabelAndList(LabelAndList labelAndList, ref Vector2 position)
        {
            labelAndList.Position = position + labelAndList.ElementPadding.TopLeft;
            labelAndList.ResizePanel();
            position.y = labelAndList.PositionY + labelAndList.SizeY + labelAndList.ElementPadding.Bottom;
            labelAndList.IsRendered = labelAndList.List.Count > 0;
        }        
    }
}
