/*
 * Lists the contents of a starter kit bundle under an equipment heading and an ammunition heading.
 * Each rebuild first strips all children, re-adds the title and both headings, and creates an
 * empty row list for every ItemType. Each item in the kit becomes a copy of a template row, is
 * filed under its type and is added as a child. SetUpItemPositions then stacks each heading that
 * has rows, followed by its rows, under the bundle title, and hides any heading without rows.
 */
using UnityEngine;
using System.Collections.Generic;
using BsgoEditor.GUIEditor;

namespace Gui.GameItem
{
    [UseInGuiEditor("GUI/Tooltips/ShopPanels/AdvancedShopStarterKitPanelLayout")]
    public class GuiShopStarterKitPanel : GuiItemPanelBase
    {
        /// <summary>
        /// These values are the dictionary keys. ResetItemsAndPanel creates one list per value, but
        /// SetUpItemPositions shows a heading only for these two values.
        /// </summary>
        private enum ItemType
        {
            EQUIPMENT,
            AMMUNITION
        }

        private const string mc_bundleLabelName = "bundleTitle";
        private const string mc_equipmentPanelName = "equipmentheader";
        private const string mc_ammunitionPanelName = "ammunitionheader";

        /// <summary>
        /// This value is overwritten with the template's x position on every layout pass, so rows
        /// line up with where the template sat in the layout.
        /// </summary>
        private float m_childIndent = 10f;
        /// <summary>
        /// This template is a child only until ResetItemsAndPanel runs RemoveAll, so it is never
        /// drawn itself and is only copied. The copy constructor makes its own copy from the
        /// source's template.
        /// </summary>
        private GuiShopIconAndLabelPanel m_iconAndLabelToTemplate;
        private GuiLabel m_bundleTitle;

        private GuiPanel m_equipmentTitlePanel;
        private GuiPanel m_ammunitionTitlePanel;

        /// <summary>
        /// Row lists are keyed by the integer value of ItemType. A type that has no key here cannot
        /// get rows.
        /// </summary>
        private Dictionary<int, List<GuiShopIconAndLabelPanel>> m_itemList = new Dictionary<int, List<GuiShopIconAndLabelPanel>>();

        private List<GuiShopIconAndLabelPanel> ItemList(ItemType itemType)
        {
            return m_itemList[(int)itemType];
        }
        
        public GuiShopStarterKitPanel()
            : base(UseInGuiEditor.GetDefaultLayout<GuiShopStarterKitPanel>())
        {
            m_iconAndLabelToTemplate = Find<GuiShopIconAndLabelPanel>("iconAndLabel");

            m_bundleTitle = Find<GuiLabel>(mc_bundleLabelName);

            m_equipmentTitlePanel = Find<GuiPanel>(mc_equipmentPanelName);
            m_ammunitionTitlePanel = Find<GuiPanel>(mc_ammunitionPanelName);

            ResetItemsAndPanel();

            ElementPadding = new Rect(10f, 1f, 10f, 1f);
        }

		public GuiShopStarterKitPanel (GuiShopStarterKitPanel copy) : base(copy) 
		{
            m_iconAndLabelToTemplate = new GuiShopIconAndLabelPanel(copy.m_iconAndLabelToTemplate);

            m_bundleTitle = Find<GuiLabel>(mc_bundleLabelName);

            m_equipmentTitlePanel = Find<GuiPanel>(mc_equipmentPanelName);
            m_ammunitionTitlePanel = Find<GuiPanel>(mc_ammunitionPanelName);

            ResetItemsAndPanel();
        }

        private void Initialize()
        {
        }

        public override GuiElementBase CloneElement()
        {
            return new GuiShopStarterKitPanel(this);
        }

        /// <summary>
        /// The new row goes only into the type's list, and the caller must add it as a child. If
        /// the template or the type's list is missing, this logs an error and returns null.
        /// </summary>
        private GuiShopIconAndLabelPanel AddIconAndLabelPanel(ItemType itemType)
        {
            if (m_iconAndLabelToTemplate != null)
            {
                if (!m_itemList.ContainsKey((int)itemType))
                {
                    UnityEngine.Debug.LogError("The item type (" + itemType.ToString() + ") is not found in the dictionary");
                    return null;
                }
                GuiShopIconAndLabelPanel panel = new GuiShopIconAndLabelPanel(m_iconAndLabelToTemplate);                
                this.ItemList(itemType).Add(panel);
                return this.ItemList(itemType)[this.ItemList(itemType).Count - 1];
            }
            else
            {
                UnityEngine.Debug.LogError("The ship kit panel was not setup correctly");
                return null;
            }
        }

        /// <summary>
        /// The order matters. RemoveAll drops the previous kit's rows, and only then are the title
        /// and headings re-added. The dictionary is emptied and refilled, so every ItemType starts
        /// with an empty list.
        /// </summary>
        private void ResetItemsAndPanel()
        {
            RemoveAll();
            m_itemList.Clear();

            AddChild(m_bundleTitle);
            AddChild(m_equipmentTitlePanel);
            AddChild(m_ammunitionTitlePanel);

            System.Array enumValues = System.Enum.GetValues(typeof(ItemType));

            foreach (ItemType itemType in enumValues)
            {
                m_itemList.Add((int)itemType, new List<GuiShopIconAndLabelPanel>());
            }
        }

        /// <summary>
        /// Both headings are hidden first, so a type with no rows leaves its heading hidden. The y
        /// position starts under the bundle title and moves down through each shown heading and
        /// row. For example, a title at y 0 with height 30 puts the first heading at 30 plus its
        /// top padding. Types are visited in the order the dictionary returns its keys.
        /// </summary>
        private void SetUpItemPositions()
        {
            m_equipmentTitlePanel.IsRendered = false;
            m_ammunitionTitlePanel.IsRendered = false;

            float nextPosY = m_bundleTitle.PositionY + m_bundleTitle.SizeY;

            foreach(ItemType itemType in m_itemList.Keys)
            {
                List<GuiShopIconAndLabelPanel> itemPanels = ItemList(itemType);
                if (itemPanels.Count > 0)
                {

                    if (itemType == ItemType.EQUIPMENT)
                    {
                        m_equipmentTitlePanel.IsRendered = true;
                        m_equipmentTitlePanel.PositionY = nextPosY + m_equipmentTitlePanel.ElementPadding.Top;
                        nextPosY = m_equipmentTitlePanel.BottomRightCornerWithPadding.y;
                    }
                    else if (itemType == ItemType.AMMUNITION)
                    {
                        m_ammunitionTitlePanel.IsRendered = true;
                        m_ammunitionTitlePanel.PositionY = nextPosY + m_ammunitionTitlePanel.ElementPadding.Top;
                        nextPosY = m_ammunitionTitlePanel.BottomRightCornerWithPadding.y;
                    }
                    m_childIndent = m_iconAndLabelToTemplate.PositionX;
                    for (int i = 0; i < this.ItemList(itemType).Count; ++i)
                    {
                        itemPanels[i].PositionX = m_childIndent;
                        itemPanels[i].PositionY = nextPosY + itemPanels[i].ElementPadding.Top;
                        nextPosY = this.ItemList(itemType)[i].BottomRightCornerWithPadding.y;
                    }
                }
            }
        }

        /// <summary>
        /// Items that are not a StarterKit hide the panel.
        /// </summary>
        public override bool SetProperties(GameItemCard item, bool condensedVersion)
        {
            IsRendered = false;
            if (item is StarterKit)
            {
                StarterKitCard starterKitCard = (item as StarterKit).Card;
                IsRendered = SetProperties(starterKitCard.Items);
			}

            return IsRendered;
        }

        public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
        {
            return false;
        }

        /// <summary>
        /// A null list hides the panel and leaves the children unchanged. An empty list rebuilds
        /// the panel and shows only the title. Items that are neither ShipSystem nor ItemCountable
        /// are skipped, and every row uses the small atlas rect.
        /// </summary>
        public bool SetProperties(List<ShipItem> itemList)
        {
            if (itemList != null)
            {
                ResetItemsAndPanel();
                for (int i = 0; i < itemList.Count; ++i)
                {
                    GuiShopIconAndLabelPanel panel = null;

                    if(itemList[i] is ShipSystem)
                    {
                        panel = AddIconAndLabelPanel(ItemType.EQUIPMENT);
                        panel.SetProperties(itemList[i].ItemGUICard, ms_atlasSourceRectSmall);
                    }
                    else if (itemList[i] is ItemCountable)
                    {
                        panel = AddIconAndLabelPanel(ItemType.AMMUNITION);
                        panel.SetProperties(itemList[i].ItemGUICard, ms_atlasSourceRectSmall);
                    }

                    if (panel != null)
                    {
                        AddChild(panel);
                    }
                }

                SetUpItemPositions();

                ResizePanel();
            }

            IsRendered = (itemList != null);

            return IsRendered;
        }
    }
}
