/*
 * Hold or locker list row that extends the base SlotHold row with a repair button opening a
 * RepairDialog for the row's item, and that keeps the base augment button hidden.
 */
using UnityEngine;

namespace Gui.DamageWindow
{
    public class DWSlot : Gui.CharacterStatus.InflightShop.SlotHold
    {
        private GuiButton buyButton;

        public DWSlot(int n)
            : base(n)
        {
            buyButton = new GuiButton("%$bgo.etc.dw_repair%");
            buyButton.Pressed = delegate
            {
                GetEnvironment<DWEnvironment>().baseDialog.ShowModalDialog(new RepairDialog(this.Slot as ShipSystem));
            };
            // Sized to match the base row's recycle button.
            buyButton.Size = recycleButton.Size;
            buyButton.SetTooltip("%$bgo.etc.dw_repair_item_tooltip%");
            AddChild(buyButton, Align.UpRight, new Vector2(-5, 50));
        }

        public override void PeriodicUpdate()
        {
               base.PeriodicUpdate();

               // Shown only for ShipSystem items that are not indestructible; an empty slot or any
               // other item type hides it.
               buyButton.IsRendered = this.Slot != null && this.Slot is ShipSystem && !(this.Slot as ShipSystem).Card.Indestructible;

               augmentButton.IsRendered = false;
        }

        public override void OnScroll()
        {
            base.OnScroll();

            // After a scroll the button gets MouseLeave with the current pointer position as both
            // arguments, because the row may have moved out from under a still cursor.
            float2 pos = MouseSetup.MousePositionGui;
            buyButton.MouseLeave(pos, pos);
        }
    }
}
