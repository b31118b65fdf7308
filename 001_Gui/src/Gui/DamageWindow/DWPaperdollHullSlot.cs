/*
 * Hull entry of the damage paperdoll: a title label, a quality percentage, a health bar and a
 * repair button that opens RepairShipDialog for the active ship. Each PeriodicUpdate reads the
 * active ship from the shared DWEnvironment and refreshes the text, bar, tooltip and button state.
 * Hit testing is limited to the repair button.
 */
using UnityEngine;

namespace Gui.DamageWindow
{
    public class DWPaperdollHullSlot : GuiPanel
    {
        private const float X_OFFSET = 53f;
        private const float Y_OFFSET = 47f;
        private const float REPAIR_BTN_Y_OFFSET = -40f;

        private readonly GuiLabel text;
        private readonly GuiLabel text2;
        private readonly GuiHealthbar healthbar;

        private readonly GuiButton repairButton = new GuiButton("%$bgo.etc.dw_repair%");

        public DWPaperdollHullSlot(string openSlotTexture)
        {
            text = new GuiLabel("%$bgo.etc.dw_hull%", Options.FontBGM_BT, 11);
            text.PositionY = -25f;
            text.Align = Align.MiddleCenter;
            AddChild(text);

            text2 = new GuiLabel(Options.FontBGM_BT, 11);
            text2.PositionY = -10f;
            text2.Align = Align.MiddleCenter;
            AddChild(text2);
            
            repairButton.Pressed = delegate { 
                DWEnvironment we = GetEnvironment<DWEnvironment>();
                we.baseDialog.ShowModalDialog(new RepairShipDialog(we.me.ActiveShip));
            };
            repairButton.Align = Align.MiddleCenter;
            // Moves the button 40 units up from its centred position.
            repairButton.PositionY += REPAIR_BTN_Y_OFFSET;
            repairButton.SetTooltip("%$bgo.etc.dw_repair_tooltip%");

            healthbar = new GuiHealthbar();
            AddChild(healthbar);

            AddChild(repairButton);

            healthbar.Position = new Vector2(.0f, 32f);
            healthbar.Progress = .5f;
            // The bar width reuses Y_OFFSET, so it is 47 wide and 7 high.
            healthbar.Size = new Vector2(Y_OFFSET, 7f);

            // Panel size works out to 53 by 47 + 7 + 5 = 59.
            Size = new Vector2(X_OFFSET, Y_OFFSET + healthbar.Size.y + 5);
        }

        

        public override void PeriodicUpdate()
        {
            base.PeriodicUpdate();

            Me me = GetEnvironment<DWEnvironment>().me;
            HangarShip ship = me.ActiveShip;

            // Quality is a 0–1 fraction truncated to a whole percent, e.g. 0.537 shows 53%.
            text2.Text = (int)(ship.Quality * 100) + "%";

            healthbar.Progress = ship.Quality;
            this.SetTooltip(ship.GUICard.Name + " %$bgo.etc.dw_hull_1%");

            // Only hull damage enables this button; damaged systems alone leave it inactive.
            repairButton.IsActive = repairButton.HandleMouseInput = ship.NeedsRepair ;
        }

        /// <summary>
        /// Only points over the repair button count as inside, so the rest of this panel reports
        /// every point as outside.
        /// </summary>
        public override bool Contains(float2 point)
        {
            return repairButton.Contains(point);
        }
    }
}
