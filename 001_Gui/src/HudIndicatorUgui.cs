using UnityEngine;

/// <summary>
/// The uGUI HUD indicator, the root of the "Ui/Prefabs/HudIndicators/HudIndicatorUgui" prefab: it
/// follows its target's position and is shown while the target is alive and, for a player ship,
/// visible.
/// </summary>
public class HudIndicatorUgui : HudIndicatorBaseUgui
{
	protected override Vector3 WorldPosition
	{
		get { return Target.Position; }
	}

	public override void UpdateVisibility()
	{
		PlayerShip ship = Target as PlayerShip;
		gameObject.SetActive(!Target.Dead && (ship == null || ship.IsVisible));
	}
}
