/*
 * Draws the bracket, selection corners, centre crosshair, map icon and a blinking no-range label
 * around one HUD target. Each late update copies the owning indicator's BracketSize into this
 * RectTransform, except in mini mode. UpdateBracket decides which images show and which sprite the
 * bracket uses, then recolours them through SetColoring. OnTargetInjection has to run before
 * UpdateBracket or SetColoring, because both read members of target. While the target is out of
 * scanner range and cloaked, a timer makes the bracket and the label blink until
 * noRangeBlinkStopTime.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HudIndicatorBracketBigUgui : HudIndicatorBaseComponentUgui, IReceivesSetting, IReceivesTarget, IRequiresLateUpdate
{
	public const float BracketSmallWidthMinPixels = 19f;
	public const float BracketBigWidthMinPixels = 60f;
	public const float BracketWidthMaxPixels = 270f;
	/// <summary>
	/// Height-to-width ratio of the bracket: a bracket 270 wide is 180 high, and one 60 wide is 40
	/// high.
	/// </summary>
	public const float BracketRatio = 2f / 3f; // 2/3 = 0.6666667
	public const float NoRangeBlinkDuration = 2.2f;


	/// <PrototypeComponents>
	/// PrototypeComponents: can linked by prefab. Convention: start variable name with 'prototype'.
	/// BracketSprite needs to be set by script (sprite kind depends on indicator type & target size).
	/// </PrototypeComponents>
	#region Prototypes
	[SerializeField]
	private Image bracketImage;
	[SerializeField]
	private GameObject selectionImagesRoot;
	[SerializeField]
	private Image centerCrosshair;
	[SerializeField]
	private Image cornerSelectionImage;
	[SerializeField]
	private Image mapIcon;
	[SerializeField]
	private TextMeshProUGUI noRangeLabel;
	#endregion

	private ISpaceEntity target;
	private float noRangeBlinkStopTime;
	private Timer blinkTimer;
	private const string NO_RANGE_TIMER_NAME = "DelayedTargetDeselection"; // identifier for global timers. Needs to be unique

	#region Cleanup
	/// <summary>
	/// Returns the component to an unbound state before reuse: the target is dropped, the no-range
	/// label is hidden and the GameObject of any blink timer is destroyed, which ends the blinking.
	/// </summary>
	protected override void ResetComponentStates()
	{
		target = null;

		EnableNoRangeLabel(false);

		if (blinkTimer != null)
			Destroy(blinkTimer.gameObject);
		noRangeBlinkStopTime = 0f;
	}
	#endregion

	#region Init
	protected override void Awake()
	{
		base.Awake();
	}

	private void EnableNoRangeLabel(bool enable)
	{
		if (noRangeLabel != null)
		{
			noRangeLabel.gameObject.SetActive(enable);
			noRangeLabel.enabled = enable;
		}
	}
	#endregion

	#region LateUpdate
	public void RemoteLateUpdate()
	{
		UpdateBracketSize();
	}

	/// <summary>
	/// In mini mode the bracket keeps the native size of the icon sprite set in UpdateBracket, so
	/// the indicator's BracketSize is not applied.
	/// </summary>
	private void UpdateBracketSize()
	{
		if (this.InMiniMode) {
			return;
		}
		
		(this.transform as RectTransform).sizeDelta = new Vector2(this.HudIndicator.BracketSize.x, this.HudIndicator.BracketSize.y);
	}

	#endregion
	public ISpaceEntity Target{ get { return target; } }
	
	#region Common SetStates
	protected virtual void UpdateBracket()
	{
		// Plain brackets need selection, multiselection or scanner range, while the corners need a
		// selection; both appear only on screen.
		bool bracketsOn = (IsMultiselected || IsSelected || InScannerRange) && InScreen;
		bool cornersOn = (IsMultiselected || IsSelected) && InScreen;

		bracketImage.enabled = bracketsOn;

		selectionImagesRoot.gameObject.SetActive(cornersOn);

		var mapIconOn = showIconSetting && bracketsOn && !InMiniMode && target != null && target.IconBrackets != null;
		mapIcon.gameObject.SetActive(mapIconOn);

		// In mini mode the bracket image shows the target's icon at its native size. A null icon
		// sets the size to zero, so nothing is drawn.
		if (this.InMiniMode) {
			if (bracketImage.sprite != target.IconBrackets)
			{
				bracketImage.sprite = target.IconBrackets;
				bracketImage.SetNativeSize();
				if (target.IconBrackets == null)
				{
					bracketImage.rectTransform.sizeDelta = Vector2.zero;
				}
			}
		} else {
			// Small projectiles get missile brackets only while unselected. The sprite is assigned
			// only when it differs from the current one.
			var sprite = HudIndicatorInfo.IsSmallProjectile(target) && !IsSelected ? HudIndicatorsSpriteLinker.Instance.MissileBrackets : HudIndicatorsSpriteLinker.Instance.Brackets;
			if (bracketImage.sprite != sprite)
			{
				bracketImage.sprite = sprite;
			}
		}

		SetColoring();
	}

	protected override void UpdateView ()
	{
		UpdateBracket();
	}

	public override void OnScannerVisibilityChange(bool targetIsInScannerRange)
	{
		base.OnScannerVisibilityChange(targetIsInScannerRange);

		HandleRangeBlinking();
	}
	
	private bool IsCloaked
	{
		get	{ return target.TargetType == TargetType.SpaceObject && ((SpaceObject) target).IsCloaked; }
	}
	#endregion

	#region Range Blink
	/// <summary>
	/// Each call made while the target is out of range and cloaked moves the stop time 2.2 s ahead.
	/// The timer is created once, and later calls only move its DestructionTime, so a new range
	/// change extends the blinking instead of restarting it. OnFinish redraws the bracket in its
	/// normal state and hides the label.
	/// </summary>
	private void HandleRangeBlinking()
	{
		if (!InScannerRange && IsCloaked)
		{
			noRangeBlinkStopTime = Time.time + HudIndicatorBracketBigUgui.NoRangeBlinkDuration;
			if (bracketImage == null)
			{
				Debug.LogError("BracketSprite is null. This: " + this + ". This gameObject is null? " + (this.gameObject == null));
			}
			EnableNoRangeLabel(false);

			if (blinkTimer == null)
			{
				blinkTimer = Timer.CreateTimer(NO_RANGE_TIMER_NAME, 0.1f, 0.3f, this.RangeBlinkHandler);

				blinkTimer.OnFinish = () =>
				{
					UpdateBracket();
					EnableNoRangeLabel(false);
				};
			}
			
			// reset the time delay
			blinkTimer.DestructionTime = noRangeBlinkStopTime;
		}
	}



	private void RangeBlinkHandler()
	{
		if (bracketImage == null || noRangeLabel == null)
		{
			return;
		}
		// Each tick inverts the bracket, and the bracket is forced off whenever the target is off
		// screen.
		bracketImage.enabled = !bracketImage.enabled && InScreen;

		// HACK: Looks like the label will appear about a second after the blinking stopped locally, because after 3.5 seconds the server state targetWasUncloaked will be true
		var labelOn = Time.time > noRangeBlinkStopTime - (NoRangeBlinkDuration - 0.88f) && InScreen;
		// The label shows once Time.time passes noRangeBlinkStopTime minus 1.32. A call at time 10
		// sets the stop time to 12.2, so the label appears from 10.88 on, and only while the
		// target is on screen.
		EnableNoRangeLabel(labelOn);
	}
	#endregion

	#region Implement IReceivesTarget
	public void OnTargetInjection(ISpaceEntity target)
	{
		this.target = target;
		mapIcon.sprite = target.IconBrackets;
		mapIcon.SetNativeSize();
		
		UpdateColorAndAlpha();
	}
	#endregion

	#region Coloring

	protected override void SetColoring()
	{
		var type = target.SpaceEntityType;

		if (SpaceEntityType.SectorEvent == type) {
			bracketImage.color = TargetColors.sectorEventColor;
		} else {
			// In mini mode the bracket carries the icon sprite, so it takes the icon colour rather
			// than the bracket colour.
			bracketImage.color = InMiniMode ? HudIndicatorColorScheme.Instance.IconColor(target) : HudIndicatorColorScheme.Instance.BracketColor(target);
		}
		mapIcon.color = HudIndicatorColorScheme.Instance.IconColor(target);

		if (noRangeLabel != null)
		{
			noRangeLabel.color = HudIndicatorColorScheme.Instance.TextColor(target);
		}

		var selectionColor = HudIndicatorColorScheme.Instance.SelectionColor(target);
		cornerSelectionImage.color = selectionColor;
		centerCrosshair.color = selectionColor;
	}
	#endregion

	public override bool RequiresScreenBorderClamping()
	{
		return false;
	}

	#region React to Setting
	private bool showIconSetting = true;

	public void ApplyOptionsSetting(UserSetting userSetting, object data)
	{
		switch (userSetting)
		{
			case UserSetting.HudIndicatorSelectionCrosshair:
				centerCrosshair.gameObject.SetActive((bool)data);
				break;
			case UserSetting.HudIndicatorColorScheme:
				SetColoring();
				break;
			case UserSetting.HudIndicatorShowShipTierIcon:
				// Runs UpdateBracket again so the map icon appears or disappears at once, without
				// waiting for the next state change.
				showIconSetting = (bool)data;

				UpdateBracket();
				break;
		}
	}
	#endregion
}
