/*
 * Paperdoll widget for one ship slot, keyed by the slot's server id. It looks the slot up again in
 * the active ship on every update and click instead of holding a reference. A loaded system shows
 * its item icon, a durability bar and a name/level tooltip; otherwise the slot type's first letter
 * is shown, shrunk to fit. Clicking a slot that holds a destructible system opens a RepairDialog
 * for it.
 */
using Gui.CharacterStatus.InflightShop;
using UnityEngine;

namespace Gui.DamageWindow
{
    public class DWPaperdollSlot : GuiPanel
    {
        private readonly uint shipSlotId;
        private readonly GuiAtlasImage image = new GuiAtlasImage();
        private readonly GuiImage openSlot;
        private readonly GuiImage closedSlot;
        private readonly GuiLabel emptySlotLetter = new GuiLabel(Options.FontBGM_BT, 20);
        private readonly GuiHealthbar healthbar;
        /// <summary>
        /// Set once the empty-slot letter has been shrunk; after that its font size is never
        /// recalculated.
        /// </summary>
        private bool textResized;

        public DWPaperdollSlot(uint shipSlotId, string openSlotTexture, string closedSlotTexture)
        {
            this.shipSlotId = shipSlotId;
            Align = Align.MiddleCenter;

            openSlot = new GuiImage(openSlotTexture);
            AddChild(openSlot);

            closedSlot = new GuiImage(closedSlotTexture);
            closedSlot.IsRendered = false;
            AddChild(closedSlot);
            AddChild(image, Align.UpCenter, new Vector2(1f, 6f));

            healthbar = new GuiHealthbar();
            healthbar.Size = new Vector2(openSlot.Size.x, 7f);
            AddChild(healthbar, new Vector2(0f, openSlot.Size.y + 1f));
            // Height stacks the slot image, a 1-unit gap and the 7-unit bar, matching where the
            // bar was just placed.
            Size = new Vector2(openSlot.Size.x, openSlot.Size.y + healthbar.Size.y + 1f);

            OnClick = delegate
            {
                ShipSlot slot = GetSlot(shipSlotId);
                // Clicks on empty slots or indestructible systems do nothing.
                if (slot != null && slot.System != null && !slot.System.Card.Indestructible)
                    GetEnvironment<DWEnvironment>().baseDialog.ShowModalDialog(new RepairDialog(slot.System));
            };

            emptySlotLetter.Alignment = TextAnchor.MiddleCenter;
            emptySlotLetter.Align = Align.MiddleCenter;
            // With the 7-unit bar, this raises the letter by 5 units from the panel's centre.
            emptySlotLetter.PositionY = -healthbar.Size.y + 2;
            AddChild(emptySlotLetter);
        }

        

        public override void PeriodicUpdate()
        {
            base.PeriodicUpdate();

            ShipSlot slot = GetSlot(shipSlotId);
            // When no slot on the active ship has this id, the widget keeps whatever it last
            // displayed.
            if (slot == null)
                return;

            ShipSystem system = slot.System;
            // A system that exists but has not loaded is treated like an empty slot.
            bool isLoaded = system != null && system.IsLoaded;
            // Indestructible systems show their icon but no durability bar.
            healthbar.IsRendered = isLoaded && !system.Card.Indestructible;
            image.IsRendered = isLoaded;
            emptySlotLetter.IsRendered = !isLoaded;

            if (isLoaded)
                SetTooltip(
                    system.ItemGUICard.Name + "%br%" +
                    "%$bgo.etc.dw_level% " + system.Card.Level + "%br%" +
                    "%$bgo.etc.dw_tooltip%");
            else
                SetTooltip(GUIShopPaperDollSlot.GetTooltipText(slot));

            image.GuiCard = isLoaded ? system.ItemGUICard : null;
            if (isLoaded)
            {
                healthbar.Progress = system.Quality;
                // Current durability is truncated to an integer in the tooltip; the maximum is
                // printed as is.
                healthbar.SetTooltip("%$bgo.etc.dw_durability%" + "%$bgo.common.sem% " + (int)system.Durability + "/" +
                                     system.Card.Durability);
            }
            else
            {
                emptySlotLetter.Text = PaperdollSlot.GetEmptySlotFirstLetter(slot.Card.SystemType);

                // The letter is measured at size 20 against a 30-unit width, falling to 16 and
                // then 12 while still too wide. textResized is set only when shrinking happened,
                // so a letter that fits is re-measured every tick, and a shrunk size stays even if
                // the letter later changes.
                if (!textResized)
                {
                    if (TextUtility.CalcTextSize(Tools.ParseMessage(emptySlotLetter.Text), emptySlotLetter.Font, 20).width >
                        30)
                    {
                        emptySlotLetter.FontSize = 16;
                        if (
                            TextUtility.CalcTextSize(Tools.ParseMessage(emptySlotLetter.Text), emptySlotLetter.Font, 16)
                                .width > 30)
                            emptySlotLetter.FontSize = 12;
                        textResized = true;
                    }
                }
            }
        }

        private ShipSlot GetSlot(uint id)
        {
            // Linear search of the active ship's slots; returns null when no slot has this id.
            HangarShip ship = Game.Me.ActiveShip;
            foreach (ShipSlot slot in ship.Slots)
            {
                if (slot.ServerID == id)
                    return slot;
            }
            return null;
        }
    }
}
