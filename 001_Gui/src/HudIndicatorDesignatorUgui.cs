using UnityEngine;
using UnityEngine.UI;

/// <VectorComponents>
/// Convention: 
///		- start variable name with 'prototype'.
///		- BracketSprite needs to be set by script (sprite kind depends on indicator type & target size).
///	VectorComponents should be added on a game object that has an HudIndicatorComponent component
/// </VectorComponents>
public class HudIndicatorDesignatorUgui : HudIndicatorBaseComponentUgui, IRequiresLateUpdate
{
	#region Inspector Fields
	[SerializeField]
	private Transform outerTriangleLeftTransform;
	[SerializeField]
	private Transform outerTriangleRightTransform;
	[SerializeField]
	private Transform outerTriangleTopTransform;
	#endregion

	#region Constants
	const float mc_stillTriDistanceFromCenter = 12f;
	/// <summary>
	/// Animated triangles move between 15.5 and 25 units from centre; at rest they sit at 12.
	/// </summary>
	const float mc_minTriDistanceFromCenter = mc_stillTriDistanceFromCenter + 3.5f;
	const float mc_maxTriDistanceFromCenter = mc_minTriDistanceFromCenter + 9.5f;
	#endregion

	#region Member
	private bool m_playAnimation;
	#endregion

	#region Unity Lifecycle Callbacks

	protected override void Awake()
	{
		base.Awake();

		//Update positions
		ApplyStillPosition();
		
		//Update coloring
		Image[] images = GetComponentsInChildren<Image>();
		for (int i = 0; i < images.Length; i++)
		{
			Image img = images[i];
			img.color = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_SPECIAL);
		}

	}
	#endregion

	#region Cleanup
	protected override void ResetComponentStates()
	{
		ApplyStillPosition();
	}
	#endregion

	#region Coloring
	protected override void SetColoring()
	{

	}
	
	public override bool RequiresScreenBorderClamping()
	{
		return false;
	}
	#endregion

	#region Common SetStates
	private bool IsVisible {
		get { return this.IsDesignated && this.InScreen; }
	}
	
	protected override void UpdateView()
	{
		// Raised 3 units in mini mode.
		transform.localPosition = this.InMiniMode ? new Vector3(0,3,0) : Vector3.zero;
		gameObject.SetActive(IsVisible);
	}

	#endregion

	#region LateUpdate
	public void RemoteLateUpdate()
	{
		// Nothing to animate while the designator is hidden
		if (!gameObject.activeSelf)
		{
			return;
		}

		// Always stop if its the selected target
		if (IsSelected)
		{
			if (m_playAnimation)
			{
				m_playAnimation = false;
			}

		}
		// Otherwise start animating
		else
		{
			if (!m_playAnimation)
			{
				m_playAnimation = true;
			}
		}

		Animate();
	}
	#endregion

	#region Animation
	private void ApplyStillPosition()
	{
		outerTriangleLeftTransform.localPosition = new Vector2(-1f, -1f) * mc_stillTriDistanceFromCenter + new Vector2(-1f, 0.5f);
		outerTriangleRightTransform.localPosition = new Vector2(1f, -1f) * mc_stillTriDistanceFromCenter + new Vector2(1.5f, 0.5f);
		outerTriangleTopTransform.localPosition = new Vector2(0f, 1f) * mc_stillTriDistanceFromCenter + new Vector2(0f, -1f);
	}

	private void Animate()
	{
		//Check if animating
		if (!m_playAnimation)
		{
			ApplyStillPosition();
			return;
		}

		// Sine at 5 rad/s gives one pulse about every 1.26 s.
		float t = Time.time * 5.0f;

		//Move on line
		// sin(x) is +/- 1, so to get to 0-1	
		float fLerpParam = (Mathf.Sin(t) + 1f) / 2f;
		float fScale = mc_minTriDistanceFromCenter + (fLerpParam * (mc_maxTriDistanceFromCenter - mc_minTriDistanceFromCenter));
		outerTriangleLeftTransform.localPosition = new Vector3(-1f, -1f) * fScale + new Vector3(-1.5f, 2f);
		outerTriangleRightTransform.localPosition = new Vector3(1f, -1f) * fScale + new Vector3(2.5f, 2f);
		outerTriangleTopTransform.localPosition = new Vector3(0f, 1f) * fScale;
	}
	#endregion
}
