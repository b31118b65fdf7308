using UnityEngine;

// Debug window with the active ship's abilities and their current values.
public class DebugAbility : DebugBehaviour<DebugAbility>
{
    private Vector2 scroll = new Vector2();

    private void Start()
    {
        windowID = DebugConstants.DebugAbility;
        SetSize(500, 400);
    }

    protected override void WindowFunc()
    {
        scroll = GUILayout.BeginScrollView(scroll);
        foreach (ShipAbility ability in Game.Me.ActiveShip.AbilityToolbar)
        {
            GUILayout.Label(ability.guiCard.Name + (ability.On ? " (on)" : string.Empty) + (ability.IsCooling ? " cooling " + ability.GetCoolingProgress().ToString("0.00") : string.Empty));
            GUILayout.Label("  cooldown " + ability.GetAbilityCooldown() + ", range " + ability.GetAbilityMinRange() + "-" + ability.GetAbilityMaxRange() + ", power " + ability.GetAbilityPPcost());
        }
        GUILayout.EndScrollView();
    }
}
