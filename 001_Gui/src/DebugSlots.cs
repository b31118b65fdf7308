using UnityEngine;

// Debug window with the active ship's slots and the system installed in each.
public class DebugSlots : DebugBehaviour<DebugSlots>
{
    private Vector2 scroll = new Vector2();

    private void Start()
    {
        windowID = DebugConstants.DebugSlots;
        SetSize(400, 400);
    }

    protected override void WindowFunc()
    {
        HangarShip ship = Game.Me.ActiveShip;
        scroll = GUILayout.BeginScrollView(scroll);
        GUILayout.Label("Ship: " + ship.Name);
        foreach (ShipSlot slot in ship.Slots)
        {
            ShipSystem system = slot.System;
            GUILayout.Label(slot.ServerID + ": " + (system == null ? "empty" : system.ItemGUICard.Name + " L" + system.Card.Level + " (" + system.Card.SlotType + ", durability " + system.Durability + ")"));
        }
        GUILayout.EndScrollView();
    }
}
