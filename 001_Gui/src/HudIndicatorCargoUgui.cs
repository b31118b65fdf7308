using Bigpoint.Core.Mvc.View;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <VectorComponents>
/// Convention: 
///		- start variable name with 'prototype'.
///		- BracketSprite needs to be set by script (sprite kind depends on indicator type & target size).
///	VectorComponents should be added on a game object that has an HudIndicatorComponent component
/// </VectorComponents>
public class HudIndicatorCargoUgui : HudIndicatorBaseComponentUgui, IReceivesTarget, IRequiresLateUpdate
{
	#region Prototypes
	[SerializeField]
	protected TextMeshProUGUI amountLabel;
	#endregion

	#region Member
	private ISpaceEntity target;
	private int oldAmount;
	#endregion

	/// <summary>
	/// Shown only for a selected on-screen SpaceObject carrying cargo; zero cargo hides the label.
	/// </summary>
	private bool IsVisible {
		get
		{
			if(target == null)
			{
				return false;
			}

			if(!InScreen || !IsSelected)
			{
				return false;
			}

			var so = target as SpaceObject;
			if(so == null)
			{
				return false;
			}
			else
			{
				return so.CurrentState.CargoVolume > 0;
			}
		}
	}

	#region Cleanup

	protected override void ResetComponentStates()
	{

	}
	#endregion

	protected override void SetColoring()
	{
		amountLabel.color = Color.white;
	}
	
	public override bool RequiresScreenBorderClamping()
	{
		return false;
	}

	#region Common SetStates
	protected override void UpdateView()
	{
		base.gameObject.SetActive(IsVisible);
	}

	#endregion

	#region Implement IReceivesTarget
	public void OnTargetInjection(ISpaceEntity target)
	{
		this.target = target;
		UpdateView();
		UpdateColorAndAlpha();
	}
	#endregion

	#region LateUpdate
	public void RemoteLateUpdate()
	{
		var so = target as SpaceObject;
		if (so == null)
			return;

		// The label is rewritten only on change. oldAmount starts at 0, so an empty hold is never
		// written and stays hidden.
		if (oldAmount == so.CurrentState.CargoVolume)
		{
			return;
		}

		amountLabel.textWithoutRelayouting = so.CurrentState.CargoVolume.ToString();
		oldAmount = so.CurrentState.CargoVolume;
		UpdateView();
	}
	#endregion
}
