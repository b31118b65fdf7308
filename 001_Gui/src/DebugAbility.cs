/*
 * Debug window that lists the abilities in the active ship's slots, one row each. A row gives the
 * slot id and name, whether the ability is on, and while cooling its remaining cooldown to one
 * decimal. Touch calls the ability's Touch directly. Slots without an ability are skipped, and
 * nothing is listed when no ship is active.
 */
using UnityEngine;

public class DebugAbility : DebugBehaviour<DebugAbility>
{
    private Vector2 scroll = new Vector2();

    void Start()
    {
        windowID = DebugConstants.DebugAbility;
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
                ShipAbility ability = slot.Ability;
                if (ability == null)
                {
                    continue;
                }
                GUILayout.BeginHorizontal();
                GUILayout.Label(slot.ServerID + ": " + ability.guiCard.Name + (ability.On ? " on" : string.Empty) + (ability.IsCooling ? " cooling " + ability.GetCooldown().ToString("0.0") : string.Empty));
                if (GUILayout.Button("Touch", new GUILayoutOption[] { GUILayout.Width(60) }))
                {
                    ability.Touch();
                }
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndScrollView();
    }
}
