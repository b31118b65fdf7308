/*
 * Debug window that lists the active ship's slots with each slot's system, level and durability;
 * closed slots are marked.
 */
using UnityEngine;

public class DebugSlots : DebugBehaviour<DebugSlots>
{
    private Vector2 scroll = new Vector2();

    void Start()
    {
        windowID = DebugConstants.DebugSlots;
        SetSize(400, 400);
    }

    protected override void WindowFunc()
    {
        scroll = GUILayout.BeginScrollView(scroll);
        HangarShip ship = Game.Me.ActiveShip;
        if (ship != null)
        {
            foreach (ShipSlot slot in ship.Slots)
            {
                ShipSystem system = slot.System;
                // Durability is cut to whole numbers, so 45.8 of 60 shows as 45/60; a system still
                // loading shows "loading".
                string content = system == null ? "empty" : system.IsLoaded ? system.ItemGUICard.Name + " L" + system.Card.Level + " " + (int)system.Durability + "/" + (int)system.Card.Durability : "loading";
                GUILayout.Label(slot.ServerID + (slot.Inoperable ? " (closed)" : string.Empty) + ": " + content);
            }
        }
        GUILayout.EndScrollView();
    }
}
