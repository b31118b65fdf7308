using UnityEngine;


/// <summary>
/// Base for uGUI HUD indicators: owns a CanvasGroup for alpha and raycast blocking, computes
/// BracketSize each late update, and creates the master component every other indicator component
/// is parented under.
/// </summary>
public abstract class HudIndicatorBaseUgui : HudIndicatorBase
{
	
	/// <summary>
	/// Global toggle; when false every indicator keeps its minimum bracket size instead of scaling
	/// with the target.
	/// </summary>
	public static bool ResizeBracketSetting = true;

	protected HudIndicatorBaseUgui()
		: base() {}

	public Vector2 BracketSize;

	public Vector2 _minUnselectedBracketSize; // HACK: needed public. Making the minimum size of an unselected ship configurable disconnected from selected ships.

	[System.NonSerialized]
	private bool _neverBlocksRaycast;
	/// <summary>
	/// Setter writes through to canvasGroup, so it must not be set before Awake has added the
	/// CanvasGroup.
	/// </summary>
	public bool NeverBlocksRaycast {
		get { return _neverBlocksRaycast; }
		set {
			_neverBlocksRaycast = value;
			canvasGroup.blocksRaycasts = !value;
		}
	}


	public CanvasGroup CanvasGroup
	{
		get {
			return this.canvasGroup;
		}
	}

	[System.NonSerialized]
	private CanvasGroup canvasGroup;
	[System.NonSerialized]
	private RectTransform cachedRectTransform;
	[System.NonSerialized]
	private Component masterComponent;


	protected override void Awake()
	{
		// Called before base.Awake so the unselected minimum exists before anything in the base
		// can read it. 60 wide gives 60x40 at the 2:3 bracket ratio.
		this.SetMinimumUnselectedBracketWidth(60);
		canvasGroup = gameObject.AddComponent<CanvasGroup>();
		cachedRectTransform = transform.GetComponent<RectTransform>();

		base.Awake();
	}

	public void SetMinimumUnselectedBracketWidth(float minWidth)
	{
		// Height is always two thirds of width, e.g. 90 gives 90x60.
		_minUnselectedBracketSize = new Vector2(minWidth, minWidth * (2f / 3f));
	}

	// HACK: the min size is also hardcoded in HUDIndicatorMiniModeBracketUgui
	// We cannot access it directly because it is declared in a derived controller instance.
	private Vector2 MinBracketSize
	{
		get {
			// If this indicator is selected we use the constant minimum size.
			return isSelected ? new Vector2(60, 40) : _minUnselectedBracketSize;
		}
	}

	public override void ResetStates()
	{
		base.ResetStates();

		// restore blocksRaycast if canvas group has been disabled
		CanvasGroup.blocksRaycasts = !NeverBlocksRaycast;
	}

	public override void RemoteLateUpdate ()
	{
		// Size is computed before the base late update so screen-area checks this frame use the
		// current bracket.
		UpdateBracketSize();

		base.RemoteLateUpdate();

		UpdateMiniMode();
	}

	private void UpdateMiniMode()
	{
		// NeverInMiniMode wins over AlwaysInMiniMode; otherwise distance beyond the threshold
		// switches to mini mode.
		var newIsMiniMode = !HudIndicatorInfo.IsNeverInMiniMode(Target) && (HudIndicatorInfo.IsAlwaysInMiniMode(Target) || Target.GetDistance() > HudIndicatorInfo.MiniModeRangeThreshold);

		// Components are only notified on an actual change; the first call always notifies because
		// the nullable starts without a value.
		if (newIsMiniMode == isBeyondMiniModeRange)
			return;

		isBeyondMiniModeRange = newIsMiniMode;
		foreach (var component in hudIndicatorComponents)
		{
			component.OnMiniModeChange(isBeyondMiniModeRange.Value);
		}
	}

	private void UpdateBracketSize()
	{
		// Only selected, multi-selected, or in-front targets known to be within mini-mode range
		// get a scaled bracket. Before the first mini-mode evaluation the value is null and the
		// minimum is used.
		if (!isSelected && !isMultiSelected && !(isTargetInFrontOfCamera && isBeyondMiniModeRange.HasValue && !isBeyondMiniModeRange.Value))
		{
			BracketSize = MinBracketSize;
			return;
		}

		if (!ResizeBracketSetting)
		{
			BracketSize = MinBracketSize;
			return;
		}

		float distance = (SpaceCameraBase.CameraHelper.CachedMainCameraPosition - Target.Position).magnitude;
		Camera mainCam = SpaceCameraBase.CameraHelper.CachedMainCam;
		float targetSize = Target.MeshBoundsRaw.size.z;
		// The visible width at the target's distance: frustum height times aspect.
		float viewportWidth = 2f * distance * Mathf.Tan(mainCam.fieldOfView * 0.5f * Mathf.Deg2Rad) * mainCam.aspect;
		float ratio = targetSize / viewportWidth; // Ratio of target size and screen width. Like fill rate used in healthbar for example

		// Example: a 100 m target filling a 1000 m wide view on a 1920 px screen gives 192 px,
		// then 192x128.
		float size = Screen.width * ratio;
		// Upper bound 270 matches BracketWidthMaxPixels in HudIndicatorBracketBigUgui.
		size = Mathf.Clamp(size, MinBracketSize.x, 270); // max size == just under TargetDetailsBox
		BracketSize = new Vector2(size, size * (2f / 3f));
	}

	protected override bool IsInScreenArea(Vector3 targetScreenPos)
	{
		// Counts as on screen while any part of the bracket overlaps the screen, not only its
		// centre.
		var halfX = BracketSize.x/2f;
		var halfY = BracketSize.y/2f;

		//checking left, right
		return (targetScreenPos.x + halfX > 0 && targetScreenPos.x - halfX < Screen.width)
			&& //checking top, bottom
			(targetScreenPos.y + halfY > 0 && targetScreenPos.y - halfY < Screen.height);
	}

	public override T AddHudIndicatorComponent<T>()
	{
		// CreateMasterComponent or CreateMasterComponentFromObject must run first; every other
		// component is parented under the master.
		if (masterComponent == null)
		{
			Debug.LogError("HudIndicatorBaseUgui.cs: Trying to add component to " + this.name + "without setting up the master component first. ");
			return null;
		}
		var component = UguiTools.CreateChild<T>(masterComponent.transform);
		component.SetHudIndicator(this);
		this.RegisterHudIndicatorComponent<T>(component);
		return component;
	}

	public T AddHudIndicatorComponentFromObject<T>(GameObject prototype, Transform parent = null)
		where T : Component, IHudIndicatorComponent
	{
		if (parent == null)
		{
			// An explicit parent overrides the master, so this overload works without a master
			// when a parent is passed.
			parent = masterComponent != null ? masterComponent.transform : null;
		}

		if (parent == null)
		{
			Debug.LogError("HudIndicatorBaseUgui.cs: Trying to add component to " + this.name + "without setting up the master component first. ");
			return null;
		}
		var component = UguiTools.CreateChild<T>(prototype, parent);
		component.SetHudIndicator(this);
		this.RegisterHudIndicatorComponent<T>(component);
		return component;
	}

	public T CreateMasterComponentFromObject<T>(GameObject prototype)
		where T : Component, IHudIndicatorComponent
	{
		// Only one master per indicator; a second request returns null and leaves the first in
		// place.
		if (masterComponent != null)
		{
			Debug.LogError("HudIndicatorBaseUgui.cs: Master component already created for " + this.name);
			return null;
		}

		var component = UguiTools.CreateChild<T>(prototype, transform);
		if (component == null)
		{
			Debug.LogError("CreateMasterComponentFromObject(): Component or Prefab not found. Component " + typeof(T) + " Prefab: " + (prototype == null ? "null" : prototype.name));
			return null;
		}
		
		RegisterHudIndicatorComponent<T>(component);
		// Registered before SetHudIndicator, same order as in CreateMasterComponent.
		component.gameObject.name += " (Master)";
		component.SetHudIndicator(this);
		masterComponent = component;
		return component;
	}

	public T CreateMasterComponent<T>()
		where T : Component, IHudIndicatorComponent
	{
		if (masterComponent != null)
		{
			Debug.LogError("HudIndicatorBaseUgui.cs: Master component already created for " + this.name);
			return null;
		}
		var component = UguiTools.CreateChild<T>(transform);
		RegisterHudIndicatorComponent<T>(component);
		component.name = component.name + " (Master)";
		component.SetHudIndicator(this);
		masterComponent = component;
		return component;
	}

	protected override void UpdateIndicatorPositionAndOrientation(Vector3 unityScreenCoordinates)
	{
		if (cameraHelper.CachedMainCam == null)
			return;

		Vector3 target;
		// Throws if visibility has not been evaluated yet, so the base must set it before calling
		// this.
		if (isVisibleOnScreen.Value) // not supposed to be null
		{
			target = unityScreenCoordinates;
		}
		else
		{
            // target is offscreen, clamp to screen borders and show arrow
			var angle = GetIndicatorOrientation(unityScreenCoordinates);
			// Arrow angle and border-clamped position come from the same angle so the arrow points
			// at where the target is.
			UpdateArrowOrientation(angle);

			target = GetBorderClampedPosition(angle);
		}

		// actually move indicator
		this.cachedRectTransform.position = (Vector2)target;
	}

	public override void SetOpacity(float alpha)
	{
		CanvasGroup.alpha = alpha;
	}

	protected override void EnableCombatGui(bool enable) {
		// nothing to do, huge indicators do not show combat gui
	}

	public override void SetSelected(bool targetIsSelected)
	{
		base.SetSelected(targetIsSelected);

		isSelected = targetIsSelected;

		// refresh color: these can only be calculated if isSelected is to date
		CanvasGroup.blocksRaycasts = !targetIsSelected && !NeverBlocksRaycast;

		// Bring selected targets in foreground, this fixes the DESTROYED! text problems with destructible structures close to each other.
		if (isSelected)
		{
			// Last sibling draws on top of overlapping indicators.
			this.transform.SetAsLastSibling();
		}
	}
	public override void SetMultiSelected(bool isMultiSelected, ShipAbility ability)
	{
		// Stored before the base call so anything the base triggers sees the new state.
		this.isMultiSelected = isMultiSelected;
		base.SetMultiSelected(isMultiSelected, ability);
	}
}
