/*
 * Modal dialog for repairing one ship system up to a chosen percentage, paid with titanium or
 * cubits. A RepairToContainer picks the target, and both its changes and every frame call Update,
 * which runs FillValues to refresh the name, durability, minimum target and both costs. Each
 * button checks the hold against the cost for the chosen target. It then sends RepairSystem with
 * the durability to add and a cubits flag, or shows an InfoBox with the needed amount. Costs
 * appear only once the window's Update has stored the titanium item in the shared DWEnvironment.
 */
using System;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

namespace Gui.DamageWindow
{
	public class RepairDialog : GuiModalDialog
	{
		private readonly ShipSystem system;
        private readonly GuiLabel textName = new GuiLabel(Options.FontBGM_BT, 17, true);
        private readonly GuiLabel textCurrentDurability;
        protected RepairToContainer rc;
        protected GuiButton repairButton;
        protected GuiButton repairCubitsButton;
        protected Texture2D overTexture;
        
	    protected GuiPanel contentPanel;
        private readonly CostPanel costPanel;

        public RepairDialog(ShipSystem system)
        {
            this.system = system;
            Align = Align.MiddleCenter;
            // Starting size only; FillValues resizes the dialog each tick from the name label's
            // height.
            Size = new Vector2(300,330);

            textName.Alignment = TextAnchor.UpperCenter;
            textName.SizeX = SizeX - 20;
            // Everything below the name lives in this panel so it can be shifted down as the name
            // grows.
            contentPanel = new GuiPanel(new Vector2(300, 300), new Vector2(0,0));
            AddChild(textName, Align.UpCenter, new Vector2(0, 20));

            GuiLabel textHull = new GuiLabel("%$bgo.etc.dw_current_durability%" , Options.FontBGM_BT, 12);
            contentPanel.AddChild(textHull, Align.UpCenter, new Vector2(0, 78));
            textCurrentDurability = new GuiLabel(Options.FontBGM_BT, 12);
            contentPanel.AddChild(textCurrentDurability, Align.UpCenter, new Vector2(0, 95));

            GuiLabel textDurability = new GuiLabel("%$bgo.etc.dw_repair_to%", Options.FontBGM_BT,
                                                   12);
            contentPanel.AddChild(textDurability, Align.UpCenter, new Vector2(0, 116));

            rc = new RepairToContainer();
            // Set before OnChanged is attached, so this assignment triggers no Update.
            rc.Value = 100;
            rc.OnChanged = delegate(int value)
                {
                    // Refreshes the minimum and the costs as soon as the target changes.
                    Update();
                };
            contentPanel.AddChild(rc, Align.UpCenter, new Vector2(0, 133));
            // isShip is true only when no system was passed in.
            costPanel = new CostPanel(Game.Me.ActiveShip.Card, this.system == null);
            contentPanel.AddChild(costPanel, Align.UpCenter, new Vector2(0, 165));

            repairButton = new GuiButton("%$bgo.etc.dw_repair%");
            repairButton.Font = Options.FontBGM_BT;
            repairButton.FontSize = 16;
            repairButton.Pressed = () =>
                {
                    if (Game.Me.Hold.Titanium >= GetCost())
                    {
                        // Sends the target durability minus the current one. Example: maximum 200
                        // at an 80% target is 160, minus a current 80 gives 80. Titanium passes at
                        // an exact balance.
                        PlayerProtocol.GetProtocol().RepairSystem(system, system.Card.Durability*rc.Value/100f - system.Durability,false);
                        Close();
                    }
                    else
                    {
                        new InfoBox(BsgoLocalization.Get("%$bgo.etc.dw_no_titanium%", GetCost().ToString("0"))).Show(this);
                    }

                };
            contentPanel.AddChild(repairButton, Align.UpLeft, new Vector2(15, 245));
            repairButton.Size = new Vector2(120, 60);
            overTexture = repairButton.OverTexture;

            repairCubitsButton = new GuiButton("%$bgo.etc.dw_repair_with_cubits%");
            repairCubitsButton.Font = Options.FontBGM_BT;
            repairCubitsButton.FontSize = 16;
            repairCubitsButton.Pressed = () =>
                {
                    // Cubits must be strictly greater than the cost.
                    if (Game.Me.Hold.Cubits > GetCubitsCost())
                    {
                        PlayerProtocol.GetProtocol().RepairSystem(system,
                                                                  system.Card.Durability*rc.Value/100f -
                                                                  system.Durability, true);
                        Close();
                    }
                    else
                    {
                        new InfoBox(BsgoLocalization.Get("%$bgo.etc.dw_no_cubits%", GetCubitsCost().ToString("0")))
                            .Show(this);
                    }

                };
            contentPanel.AddChild(repairCubitsButton, Align.UpRight, new Vector2(-15, 245));
            repairCubitsButton.Size = new Vector2(120, 60);

		    AddChild(contentPanel);
        }

        public override void Update()
        {
            base.Update();
            FillValues(textName, textCurrentDurability, rc, costPanel.m_textCostTitanium, costPanel.m_textCostCubits);

   
        }

        protected virtual void FillValues(GuiLabel name, GuiLabel currentDurability, RepairToContainer rc, GuiLabel costTitanium, GuiLabel costCubits)
        {
            if (system == null)
            {
                return;
            }

            name.Text = system.ItemGUICard.Name;
            // Grows the dialog by the name height and moves the content down by that height less
            // 30, so a 30-unit name leaves the content at 0.
            Size = new Vector2(300, 300 + name.SizeY);
            contentPanel.Position = new Vector2(0, name.SizeY - 30);

            currentDurability.Text = system.Durability.ToString("0.0") + " / " +
                                     system.Card.Durability.ToString("0.0") + " (" +
                                     ((system.Quality)*100).ToString("0.") + "%)";
            // The floor is one above the current whole percent, capped at 100: quality 0.4 gives
            // 41. The container keeps values above this floor, so 42 is the lowest target.
            // Changing MinValue does not re-clamp the current Value until it is set again.
            rc.MinValue = (int)((system.Quality) * 100) + 1;
            if (rc.MinValue > 100)
                rc.MinValue = 100;
            DWEnvironment env = GetEnvironment<DWEnvironment>();

            // Until the titanium item is known, the cost labels keep their previous text.
            if(env.itemTitanium == null)
                return;
            
            costTitanium.Text = GetCost().ToString("0") + " %$bgo.common.titanium_c%";
            costCubits.Text = GetCubitsCost().ToString("0") + " %$bgo.common.cubits_c%";
        }

        private float GetDeltaDurability()
        {
            // Durability still to add for the chosen target: maximum 200, quality 0.4, target 80
            // gives 200 × 0.4 = 80.
            return system.Card.Durability * (rc.Value / 100f - system.Quality);
        }

        private float GetCost()
        {
            // Rounded up: 80 at a rate of 1.25 is exactly 100, while 81 gives 101.25 and is
            // charged as 102.
            return (Mathf.Ceil(GetDeltaDurability() * StaticCards.GlobalCard.TitaniumRepairCard));
        }

        private float GetCubitsCost()
        {
            return (Mathf.Ceil(GetDeltaDurability() * StaticCards.GlobalCard.CubitsRepairCard));
        }

        /// <summary>
        /// Cost block on up to four 16-unit rows. Usually "or" and the titanium cost fill rows
        /// three and four. For a ship with CubitOnlyRepair a red note replaces them on row four.
        /// </summary>
        public class CostPanel : GuiPanel
        {
            private Vector2[] m_linePositions = new Vector2[4];
            private GuiLabel m_cost =new GuiLabel("%$bgo.etc.dw_cost%", Options.FontBGM_BT, 12);
            private GuiLabel m_or = new GuiLabel("%$bgo.etc.dw_or%", Options.FontBGM_BT, 12);

            private GuiLabel m_notRepairWithTitanium =new GuiLabel("%$bgo.etc.dw_not_repair_hull_with_titanium%",Color.red, Options.FontBGM_BT);
            public GuiLabel m_textCostTitanium = new GuiLabel(Options.FontBGM_BT, 12);
            public GuiLabel m_textCostCubits = new GuiLabel(Options.FontBGM_BT, 12);
 
            public CostPanel(ShipCard card, bool isShip)
            {
                
                m_notRepairWithTitanium.FontSize = 12;
                for (int i = 0; i < m_linePositions.Length; i++)
                    m_linePositions[i] = new Vector2(0, i*16);

                var lineNumber = 0;
                m_cost.Position = m_linePositions[lineNumber++];
                m_textCostCubits.Position = m_linePositions[lineNumber++];
                if (!isShip || !card.CubitOnlyRepair)
                {
                    m_or.Position = m_linePositions[lineNumber++];
                    m_textCostTitanium.Position = m_linePositions[lineNumber];
                }
                else
                {
                    // Skips row three so the note lands on row four.
                    lineNumber++;
                    m_notRepairWithTitanium.Position = m_linePositions[lineNumber];
                }

                AddChild(m_cost, Align.UpCenter);
                AddChild(m_textCostCubits, Align.UpCenter);
                if (!isShip || !card.CubitOnlyRepair)
                {
                    AddChild(m_or, Align.UpCenter);
                    AddChild(m_textCostTitanium, Align.UpCenter);    
                }
                else
                {
                    AddChild(m_notRepairWithTitanium, Align.UpCenter);
                }
            }
        }

        /// <summary>
        /// Horizontal stepper for the target percent: "&lt;&lt;" and "&gt;&gt;" jump to the limits,
        /// "&lt;" and "&gt;" step by one, and the middle label shows the value.
        /// </summary>
        protected class RepairToContainer : QueueHorizontal
        {
            private readonly GuiLabel percent;
            public Action<int> OnChanged;
            
            public int MinValue = 0;
            public RepairToContainer()
            {
                ContainerAutoSize = true;

                GuiLabel minus = new GuiLabel("<<", Options.FontBGM_BT);
                minus.FontSize = 17;
                minus.OnClick = () => { Value = 0; };
                AddChild(minus);

                minus = new GuiLabel(" < ", Options.FontBGM_BT);
                minus.FontSize = 17;
                minus.OnClick = () => { Value--; };
                AddChild(minus);

                percent = new GuiLabel(Options.FontBGM_BT);
                percent.FontSize = 17;
                AddChild(percent);

                GuiLabel plus = new GuiLabel(" > ", Options.FontBGM_BT);
                plus.FontSize = 17;
                plus.OnClick = () => { Value++; };
                AddChild(plus);

                plus = new GuiLabel(">>", Options.FontBGM_BT);
                plus.FontSize = 17;
                plus.OnClick = () => { Value = 100; };
                AddChild(plus);

                // Passes the field's default through the setter, which raises 0 to MinValue + 1 =
                // 1 and fills the label; OnChanged is still null at this point.
                Value = value;
            }

            public int Value
            {
                get { return value; }
                set
                {
                    // Clamps to MinValue + 1 and then to 100, so the upper bound wins: MinValue
                    // 100 gives 101, then 100.
                    this.value = (value);

                    if (this.value < MinValue + 1)
                        this.value = MinValue + 1;
                    
                    if (this.value > 100)
                        this.value = 100;

                    // Fires on every assignment, even when the value is unchanged, and before the
                    // label text is updated.
                    if (OnChanged != null)
                        OnChanged(this.value);

                    // D2 pads to two digits, e.g. 5 shows as 05%.
                    percent.Text = this.value.ToString("D2") + "%";
                    ForceReposition();
                }
            }

            private int value;
        }
	}
}
