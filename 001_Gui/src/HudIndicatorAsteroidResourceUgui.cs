/*
 * Shows a resource icon on an asteroid's HUD indicator once the asteroid has been scanned.
 * OnTargetInjection takes the target. If that asteroid was already scanned, its resource is
 * applied at once; otherwise OnScanned arrives later with the resource. OnScanned picks a sprite
 * from the shared sprite linker by resource type and sets wasScanned. After that, UpdateView shows
 * the game object only while the indicator is on screen and selected.
 */
using UnityEngine;
using UnityEngine.UI;


public class HudIndicatorAsteroidResourceUgui : HudIndicatorBaseComponentUgui, IReceivesTarget
{
	[SerializeField] private Image frame;
	[SerializeField] private Image resourceIcon;

	private bool wasScanned;
	private float smoothDistance;
	private float viewRange;

	private Asteroid asteroid;

	#region init
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void ResetComponentStates()
	{
	}


	public void OnTargetInjection(ISpaceEntity target)
	{
		asteroid = target as Asteroid;
		// A non-asteroid target logs a warning and leaves asteroid null, so no scan state or color
		// update is applied.
		if (asteroid == null)
		{
			Debug.LogWarning($"{nameof(HudIndicatorAsteroidResourceUgui)} on non-asteroid type {target.SpaceEntityType}. Sure??");
			return;
		}

		if (asteroid.WasScanned)
        {
            OnScanned(asteroid.Resource);
        }

		UpdateColorAndAlpha();
	}
	#endregion init

	protected override void SetColoring()
	{
		// no need for colors. all icons should have their own colors by design.
		return;
	}

	public override bool RequiresScreenBorderClamping()
	{
		return false; // no need to clamp
	}

	protected override void UpdateView()
	{
		// Until a non-empty resource has been scanned, the icon stays hidden even when selected
		// and on screen.
		if (!InScreen || !wasScanned)
		{
			ShowIcons(false);
			return;
		}

		ShowIcons(IsSelected && InScreen);
	}

	private void ShowIcons(bool show)
	{
		gameObject.SetActive(show);
	}


	private HudIndicatorsSpriteLinker SpriteLinker
	{
		get { return HudIndicatorsSpriteLinker.Instance; }
	}

	public override void OnScanned(ItemCountable resource)
	{
		// A null or zero-count resource returns before wasScanned is set, so the icon stays
		// hidden.
		if (resource == null || resource.Count == 0u)
		{
			return;
		}

		wasScanned = true;

		// CardGUID is cast straight to the enum; values outside the listed cases fall to the
		// default branch.
		ResourceType resourceType = (ResourceType)resource.CardGUID;

		switch (resourceType)
		{
			case ResourceType.Titanium:
				resourceIcon.sprite = SpriteLinker.AsteroidResourceTitanium;
				break;

			case ResourceType.Water:
				resourceIcon.sprite = SpriteLinker.AsteroidResourceWater;
				break;

			case ResourceType.Tylium:
				resourceIcon.sprite = SpriteLinker.AsteroidResourceTylium;
				break;

			case ResourceType.Uranium:
				resourceIcon.sprite = SpriteLinker.AsteroidResourceUranium;
				break;

			case ResourceType.Plutonium:
				resourceIcon.sprite = SpriteLinker.AsteroidResourcePlutonium;
				break;

			// Unknown types still count as scanned, so the icon can show with whatever sprite it
			// already had.
			default:
			{
				Debug.LogWarning($"No icon for unknown resourceType: {resourceType}");
				break;
			}
		}

		// Visibility is refreshed at once, so a selected on-screen asteroid shows its icon as soon
		// as it is scanned.
		UpdateView();
	}
}
