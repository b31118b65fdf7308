/*
 * Shows an item's stats as two multi-line labels side by side, with names on the left and values
 * on the right, where line i of one belongs to line i of the other. Ship systems other than paint
 * get generated stat descriptions. Ship cards get their printable stat pairs unless the tooltip is
 * condensed. Any other item leaves the panel hidden.
 */
using UnityEngine;


namespace Gui.GameItem
{
    /// <summary>
    /// This panel should hold small GuiLabel of the current stats the selected item provides
    /// or for a ship, the current ship rank, the ship type, and other stats as well.
    /// </summary>
    public class GuiShopStatsPanel : GuiItemPanelBase
    {
        private const string mc_panelLayout = "GUI/Tooltips/ShopPanels/AdvancedShopStatsPanelLayout";
        private const string mc_statLabelName = "statLabels";
        private const string mc_statDataName = "statData";

        private GuiLabel m_statLabels;
        private GuiLabel m_statData;

        public GuiShopStatsPanel()
            : base(mc_panelLayout)
        {
            m_statLabels = Find<GuiLabel>(mc_statLabelName);
            m_statData = Find<GuiLabel>(mc_statDataName);

            ElementPadding = new Rect(10f, 1f, 10f, 1f);
        }

        public GuiShopStatsPanel(GuiShopStatsPanel copy)
            : base(copy)
        {
            m_statLabels = Find<GuiLabel>(mc_statLabelName);
            m_statData = Find<GuiLabel>(mc_statDataName);
        }

        public override GuiElementBase CloneElement()
        {
            return new GuiShopStatsPanel(this);
        }

        /// <summary>
        /// Both labels are emptied on every call, so stats from a previously shown item never carry
        /// over.
        /// </summary>
        public override bool SetProperties(GameItemCard item, bool condensedVersion)
        {
            IsRendered = false;

            m_statLabels.Text = string.Empty;
            m_statData.Text = string.Empty;

            // With word wrap off and auto-size on, each name stays on one line and the label's
            // width fits the longest name. That width decides where the value column starts.
            m_statLabels.WordWrap = false;
            m_statLabels.AutoSize = true;                
                

            if (item is ShipSystem)
            {
                ShipSystem systemItem = item as ShipSystem;
                if (systemItem.Card.SlotType == ShipSlotType.ship_paint)
                    return IsRendered;
                
                var statsGen = SystemsStatsGenerator.GenerateDescriptions(systemItem);

                // A newline goes between lines but not after the last. A value of "+0.0" leaves
                // its line blank, but the newline is still added, so names and values stay
                // aligned.
                for (int i = 0; i < statsGen.Count; i++)
                {
                    m_statLabels.Text += statsGen[i].Name;
                    if (statsGen[i].StatFormatedValue != "+0.0")
                        m_statData.Text += statsGen[i].StatFormatedValue;
                    if (i < statsGen.Count - 1)
                    {
                        m_statData.Text += "\n";
                        m_statLabels.Text += "\n";
                    }
                }

                IsRendered = true;
			}
            else if (item is ShipCard)
            {
                if (!condensedVersion)
                {
                    ShipCard shipCard = item as ShipCard;

                    // The first line gets no leading newline. The panel is shown only if at least
                    // one stat was written.
                    string nextLine = string.Empty;
                    foreach (var stat in shipCard.Stats.ToPrintableList())
                    {
                        m_statLabels.Text += nextLine + stat.First;
                        m_statData.Text += nextLine + stat.Second;
                        nextLine = "\n";
                    }

                    IsRendered = (m_statLabels.Text != string.Empty);
                }
            }

            if (IsRendered)
            {
                // The value column starts just right of the name label's padded right edge, so the
                // longest name sets the gap.
                m_statData.PositionX = m_statLabels.BottomRightCornerWithPadding.x + m_statData.ElementPadding.Left;



                ResizePanel();
            }

            return IsRendered;
        }

        public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
        {
            return false;
        }
    }
}
