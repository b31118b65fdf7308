/*
 * Holds one paperdoll slot's widgets, its cached count and validity, its slot ID and its bound
 * action. The ability is looked up from the active ship on every access, so it follows slot
 * changes and is null when the slot is gone.
 */
using System;
using BsgoEditor.GUIEditor;
using Paperdolls.PaperdollLayoutSmall;
using UnityEngine;

// ReSharper disable InconsistentNaming
public class GUISmallPaperdollShipSlots
{
    public GUIButtonNew button;
    public GUIImageNew image;
    public GUILabelNew label;
    public GUIBlinker blinker;

    public uint count;
    public ushort slotID;
    public Action action;

    public bool IsValid = true;
    public string countString = string.Empty;

    public ShipAbility Ability
    {
        get
        {
            ShipSlot slot = Game.Me.ActiveShip.GetSlot(slotID);
            return slot == null ? null : slot.Ability;
        }
    }

    public bool IsBlinking
    {
        get { return blinker.IsRendered; }
        set
        {
            // Turning blinking on reads Ability.card, so the slot needs an ability. Manually
            // launched abilities get the missile hint, and all others get the gun hint.
            if (value)
            {
                var launchType = Ability.card.Launch;
                if (launchType == ShipAbilityLaunch.Manual)
                    blinker.SetInfoBox(new Gui.Tooltips.GuiAdvancedHotkeyTooltip("%$bgo.custom_tooltip.fire_missile%", action));
                else
                    blinker.SetInfoBox(new Gui.Tooltips.GuiAdvancedHotkeyTooltip("%$bgo.custom_tooltip.toggle_gun%", action));
            }

            blinker.IsRendered = value;
        }
    }
}
