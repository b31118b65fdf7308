/*
 * Modal dialog that repairs the active ship's hull and every fitted system in one request, paid
 * with titanium or cubits. Update calls FillValues each frame to show the ship name, combined
 * durability and both totals. Each button recomputes its own total when pressed and checks the
 * player's hold. It then either sends RepairAll with a cubits flag and closes, or shows an InfoBox
 * with the required amount. The hull cost is lost durability times a global rate with no rounding,
 * while each system's cost is rounded up on its own.
 */
using Bigpoint.Core.Mvc.Messaging;
using System;
using UnityEngine;

namespace Gui.DamageWindow
{
    public class RepairAllDialog : GuiModalDialog
    {
        /// <summary>
        /// Re-read from Game.Me.ActiveShip in every FillValues call, so the displayed values follow
        /// whichever ship is active.
        /// </summary>
        protected HangarShip ship;
        private readonly GuiLabel textName = new GuiLabel(Options.FontBGM_BT, 17, true);
        private readonly GuiLabel textCurrentDurability;
        protected readonly GuiButton repairButton;
        protected readonly GuiButton repairCubitsButton;
        /// <summary>
        /// Overwritten by each button press; it only holds the last computed total.
        /// </summary>
        private float totalCost;
        private readonly CostPanel costPanel;

        public RepairAllDialog()
        {
            ship = Game.Me.ActiveShip;

            Align = Align.MiddleCenter;
            Size = new Vector2(300,300);

            textName.Alignment = TextAnchor.UpperCenter;
            textName.SizeX = SizeX - 20;
            AddChild(textName, Align.UpCenter, new Vector2(0, 20));

            GuiLabel textHull = new GuiLabel("%$bgo.etc.dw_current_durability%", Options.FontBGM_BT, 12);
            AddChild(textHull, Align.UpCenter, new Vector2(0, 58));
            textCurrentDurability = new GuiLabel(Options.FontBGM_BT, 12);
            AddChild(textCurrentDurability, Align.UpCenter, new Vector2(0, 75));

            costPanel = new CostPanel(Game.Me.ActiveShip.Card);
            AddChild(costPanel, Align.UpCenter, new Vector2(0, 129));

            repairButton = new GuiButton("%$bgo.etc.dw_repair%");
            repairButton.Font = Options.FontBGM_BT;
            repairButton.Label.FontSize = 16;
            repairButton.Pressed = () =>
                {
                    totalCost = 0;
                    if (!ship.Card.CubitOnlyRepair)
                        totalCost = ship.Card.Durability * (1 - ship.Quality)*StaticCards.GlobalCard.TitaniumRepairCard;

                    foreach (ShipSlot ss in ship.Slots)
                    {
                        if (ss.System == null)
                            continue;

                        // Empty slots are skipped, and every fitted system's rounded cost is
                        // added.
                        totalCost += GetCost(ss.System);
                    }

                    // Titanium passes when the hold is equal to or above the total.
                    if (Game.Me.Hold.Titanium >= totalCost)
                    {
                        // Sends the request with the cubits flag off and closes right away without
                        // waiting for any reply.
                        PlayerProtocol.GetProtocol().RepairAll(ship.ServerID, false);
                        Close();
                    }
                    else
                    {
                        // The required amount is formatted without decimals.
                        new InfoBox(BsgoLocalization.Get("%$bgo.etc.dw_no_titanium%", totalCost.ToString("0")))
                            .Show(this);
                    }

                };
            AddChild(repairButton, Align.UpLeft, new Vector2(15, 225));
            repairButton.Size = new Vector2(120, 40);

            repairCubitsButton = new GuiButton("%$bgo.etc.dw_repair_with_cubits%");
            repairCubitsButton.Font = Options.FontBGM_BT;
            repairCubitsButton.Label.FontSize = 16;
            repairCubitsButton.Pressed = () =>
                {
                    // The cubit total always includes the hull, CubitOnlyRepair ships included.
                    totalCost = ship.Card.Durability * (1 - ship.Quality) * StaticCards.GlobalCard.CubitsRepairCard;

                    foreach (ShipSlot ss in ship.Slots)
                    {
                        if (ss.System == null)
                            continue;

                        totalCost += GetCubitsCost(ss.System);
                    }

                    // Cubits must be strictly greater than the total.
                    if (Game.Me.Hold.Cubits > totalCost)
                    {
                        PlayerProtocol.GetProtocol().RepairAll(ship.ServerID, true);
                        Close();
                    }
                    else
                    {
                        new InfoBox(BsgoLocalization.Get("%$bgo.etc.dw_no_cubits%", totalCost.ToString("0")))
                            .Show(this);
                    }

                };
            AddChild(repairCubitsButton, Align.UpRight, new Vector2(-15, 225));
            repairCubitsButton.Size = new Vector2(120, 40);
        }
      
        public override void Update()
        {
            base.Update();
            // Values refresh every frame, so totals track durability changes while the dialog is
            // open.
            FillValues(textName, textCurrentDurability, costPanel.m_textCostTitanium, costPanel.m_textCostCubits);

   
        }

        public override bool Contains(float2 point)
        {
            return Rect.Contains(point.ToV2());
        }

        protected virtual void FillValues(GuiLabel name, GuiLabel currentDurability, GuiLabel costTitanium,
            GuiLabel costCubits)
        {
            ship = Game.Me.ActiveShip;

            // With no active ship the labels keep their previous text.
            if (ship == null)
            {
                return;
            }

            name.Text = ship.GUICard.Name;

            float currentDurabilityValue = ship.Durability;
            float maxDurabilityValue = ship.Card.Durability;
            float percent = 0;

            float costTitaniumValue = 0;
            if (!Game.Me.ActiveShip.Card.CubitOnlyRepair)
                costTitaniumValue = ship.Card.Durability * (1 - ship.Quality) * StaticCards.GlobalCard.TitaniumRepairCard;

            float costCubitsValue = ship.Card.Durability * (1 - ship.Quality) * StaticCards.GlobalCard.CubitsRepairCard;

            foreach (ShipSlot ss in ship.Slots)
            {
                if (ss.System == null)
                    continue;

                costTitaniumValue += GetCost(ss.System);
                costCubitsValue += GetCubitsCost(ss.System);
                currentDurabilityValue += ss.System.Durability;
                maxDurabilityValue += ss.System.Card.Durability;
            }

            // Combines hull and systems, e.g. 750 + 270 current over 1000 + 300 maximum gives 1020
            // / 1300, shown as 78%.
            percent = currentDurabilityValue / maxDurabilityValue;
            currentDurability.Text = currentDurabilityValue.ToString("0.0") + " / " +
                                     maxDurabilityValue.ToString("0.0") + " (" + (percent*100).ToString("0.") + "%)";

            costTitanium.Text = costTitaniumValue.ToString("0") + " %$bgo.common.titanium_c%";
            // For CubitOnlyRepair ships the titanium line gets a note, because its figure leaves
            // out the hull.
            if (Game.Me.ActiveShip.Card.CubitOnlyRepair)
                costTitanium.Text += " %$bgo.etc.dw_excludes_hull_repair%";

            costCubits.Text = costCubitsValue.ToString("0") + " %$bgo.common.cubits_c%";
        }

        private float GetDeltaDurability(ShipSystem system)
        {
            return system.Card.Durability * (1 - system.Quality);
        }

        private float GetCost(ShipSystem system)
        {
            // Rounded up per system: durability 300 at quality 0.9 with a rate of 1.25 gives 30 ×
            // 1.25 = 37.5, charged as 38.
            return (Mathf.Ceil(GetDeltaDurability(system) * StaticCards.GlobalCard.TitaniumRepairCard));
        }

        private float GetCubitsCost(ShipSystem system)
        {
            return (Mathf.Ceil(GetDeltaDurability(system) * StaticCards.GlobalCard.CubitsRepairCard));
        }

        /// <summary>
        /// Cost block laid out on 16-unit rows: label, cubit cost, "or", titanium cost, and for
        /// CubitOnlyRepair ships a red note on the fifth row. The two cost labels are public so the
        /// dialog can fill them.
        /// </summary>
        public class CostPanel : GuiPanel
        {
            private Vector2[] m_linePositions = new Vector2[5];
            private GuiLabel m_cost =new GuiLabel("%$bgo.etc.dw_cost%", Options.FontBGM_BT, 12);
            private GuiLabel m_or = new GuiLabel("%$bgo.etc.dw_or%", Options.FontBGM_BT, 12);

            private GuiLabel m_notRepairWithTitanium =new GuiLabel("%$bgo.etc.dw_not_repair_hull_with_titanium%",Color.red, Options.FontBGM_BT);
            public GuiLabel m_textCostTitanium = new GuiLabel(Options.FontBGM_BT, 12);
            public GuiLabel m_textCostCubits = new GuiLabel(Options.FontBGM_BT, 12);
 
            public CostPanel(ShipCard card)
            {
                
                m_notRepairWithTitanium.FontSize = 12;
                for (int i = 0; i < m_linePositions.Length; i++)
                    m_linePositions[i] = new Vector2(0, i*16);

                var lineNumber = 0;
                m_cost.Position = m_linePositions[lineNumber++];
                m_textCostCubits.Position = m_linePositions[lineNumber++];
                m_or.Position = m_linePositions[lineNumber++];
                m_textCostTitanium.Position  = m_linePositions[lineNumber++];

                if(card.CubitOnlyRepair)
                    m_notRepairWithTitanium.Position = m_linePositions[lineNumber];

                AddChild(m_cost, Align.UpCenter);
                AddChild(m_textCostCubits, Align.UpCenter);
                AddChild(m_or, Align.UpCenter);
                AddChild(m_textCostTitanium, Align.UpCenter);

                if(card.CubitOnlyRepair)
                    AddChild(m_notRepairWithTitanium, Align.UpCenter);
                
            }
        }
    }
}
