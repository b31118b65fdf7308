/*
 * Shows the active ship's blueprint with a repair-all button, a hull slot and one widget per ship
 * slot, each placed by the ship card's large paperdoll layout for its level. PeriodicUpdate sets
 * the repair-all button's state from the ship's repair flags on every tick. It then calls
 * RefreshPaperdoll, which rebuilds the children only when the active ship's server id differs from
 * the last one built. A ship change therefore triggers one rebuild, and every other tick costs a
 * single comparison.
 */
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

namespace Gui.DamageWindow
{
    public class DWPaperdoll : GuiPanel
    {
        private uint shipUuid;

        private readonly GuiImage paperdoll = new GuiImage();
        private readonly DWPaperdollHullSlot hullSlot = new DWPaperdollHullSlot("GUI/EquipBuyPanel/slot_open");

        private readonly GuiButton repairAll = new GuiButton("%$bgo.etc.dw_repair_all%");

        public DWPaperdoll()
        {
            // Repair-all opens a RepairAllDialog modally through the window held in the shared
            // DWEnvironment.
            repairAll.OnClick = delegate
            {
                GetEnvironment<DWEnvironment>().baseDialog.ShowModalDialog(new RepairAllDialog());
            };

            repairAll.SetTooltip("%$bgo.etc.dw_repair_all_tooltip%");
        }

        public override void PeriodicUpdate()
        {
            base.PeriodicUpdate ();

            HangarShip ship = Game.Me.ActiveShip;
            // Until the active ship has loaded, neither the button state nor the paperdoll is
            // touched.
            if (!ship.IsLoaded)
                return;

            // Active state and mouse handling share one condition, so the button stops reacting
            // when neither the hull nor any system needs repair.
            repairAll.IsActive = repairAll.handleMouseInput = ship.NeedsRepair || ship.AnySystemNeedsRepair;

            RefreshPaperdoll(ship);
        }

        private void RefreshPaperdoll(HangarShip ship)
        {
            // shipUuid starts at 0, so the first loaded ship with a nonzero id triggers a build.
            if (shipUuid == ship.ServerID)
                return;

            shipUuid = ship.ServerID;

            // All children are removed first. The same image, repair-all button and hull slot
            // instances are then re-added, while slot widgets are created fresh.
            EmptyChildren();

            paperdoll.TexturePath = "GUI/EquipBuyPanel/" + ship.Card.PaperdollLayoutBig.BlueprintTexture;
            AddChild(paperdoll, Align.MiddleCenter);

            AddChild(repairAll, Align.UpCenter,new Vector2(0,5));

            AddChild(hullSlot, Align.UpCenter, new Vector2(0, 50));

            foreach (ShipSlot slot in ship.Slots)
            {
                DWPaperdollSlot paperdollSlot = new DWPaperdollSlot(slot.ServerID, "GUI/EquipBuyPanel/slot_open",
                    "GUI/EquipBuyPanel/slot_closed");

                // Each slot is placed by matching its card's SlotId against the active ship's
                // layout list for its level, and the matched layout's Position becomes the child
                // offset.
                ushort slotId = slot.Card.SlotId;
                int level = Game.Me.ActiveShip.Card.Level;
                var pos =
                    Game.Me.ActiveShip.Card.PaperdollLayoutBig.GetSlotLayouts(level)
                        .Find(delegate(Paperdolls.PaperdollLayoutBig.SlotLayout layout)
                        {
                            return layout.SlotId == slotId;
                        }).Position.ToV2();

                AddChild(paperdollSlot, pos);
            }
        }
    }
}
