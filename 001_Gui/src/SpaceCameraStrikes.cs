/*
 * Camera controller with Chase and Nose modes, each backed by a behavior object. A left-drag that
 * starts outside the GUI switches to an orbit behavior. Each LateUpdate tracks the mouse buttons
 * and dispatches presses and releases, then lets the current behavior compute parameters that are
 * applied to the camera. That last step is skipped when no player ship exists. Releasing the left
 * button while orbiting schedules a return to the selected mode after three seconds; a right-click
 * returns at once.
 */
using System.Collections.Generic;
using Bigpoint;
using UnityEngine;

public class SpaceCameraStrikes : SpaceCameraBase
{
	#region class attributes
	private static readonly List<CameraMode> supportedCameraModes = new List<CameraMode>
	{
		CameraMode.Chase,
		CameraMode.Nose
	};

	private bool leftMouseDown = false;
	#endregion

	#region class properties
	public static List<CameraMode> SupportedCameraModes
	{
		get { return supportedCameraModes; }
	}

	public override List<CameraMode> GetSupportedCameraModes()
	{
		return supportedCameraModes;
	}
	#endregion


	#region methods
	protected override void Awake()
	{
		base.Awake();

		// A child Animation is destroyed, so no animation clip plays on this camera rig.
		Animation animation = GetComponentInChildren<Animation>();
		if (animation != null)
		{
			Destroy(animation);
		}

		SetCurrentBehavior(new SpaceCameraBehaviorStrikesChase());
	}

	public override void SetCameraMode(CameraMode cameraMode)
	{
		base.SetCameraMode(cameraMode);

		// Switches on CurrentCameraMode as set by the base call, not on the argument; any mode
		// other than Nose gets the chase behavior.
		switch (CurrentCameraMode)
		{
			case CameraMode.Chase:
				SetCurrentBehavior(new SpaceCameraBehaviorStrikesChase());
				break;
			case CameraMode.Nose:
				SetCurrentBehavior(new SpaceCameraBehaviorStrikesNose());
				break;
			default:
				SetCurrentBehavior(new SpaceCameraBehaviorStrikesChase());
				break;
		}
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		
		if (UnityEngine.Camera.main == null)
		{
			BgoUtils.LogOnce("Camera.main is null. What did you do...?");
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			// The drag flag is armed only when the press starts outside every GUI element and no
			// modal window is open.
			leftMouseDown = !GUIManager.MouseOverAnyGuiElement && !GUIManager.ModalNguiWindowOpened;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			leftMouseDown = false;
		}

		// Releases are dispatched for the left button and presses only for the right, matching
		// what OnMouseUp and OnMouseDown react to.
		if (Input.GetMouseButtonUp(0))
		{
			OnMouseUp(new float2(Input.mousePosition.x, Input.mousePosition.y), KeyCode.Mouse0);
		}
		else if (Input.GetMouseButtonDown(1))
		{
			OnMouseDown(new float2(Input.mousePosition.x, Input.mousePosition.y), KeyCode.Mouse1);
		}

		PlayerShip playerShip = SpaceLevel.GetLevel().GetPlayerShip();
		if (playerShip == null)
		{
			return;
		}

		CurrentBehavior.LateUpdate();

		SpaceCameraParameters spaceCameraParameters = CurrentBehavior.CalculateCurrentCameraParameters();

		ApplyCameraParameters(spaceCameraParameters);
	}

	public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		if (mouseKey == KeyCode.Mouse1 && CurrentBehavior is SpaceCameraBehaviorStrikesOrbit)
		{
			LeaveOrbitMode();
		}

		return false;
	}

	public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		if (mouseKey == KeyCode.Mouse0 && CurrentBehavior is SpaceCameraBehaviorStrikesOrbit)
		{
			DelayedCameraSwitch();
		}

		return false;
	}

	private void DelayedCameraSwitch()
	{
		CancelLeavingOrbitMode();
		// Invoke names the method by string, so renaming LeaveOrbitMode would leave this delayed
		// call without a target.
		Invoke("LeaveOrbitMode", 3.0f);
	}

	private void LeaveOrbitMode()
	{
		CancelLeavingOrbitMode();
		// Reapplying the current mode replaces the orbit behavior with the Chase or Nose behavior.
		SetCameraMode(CurrentCameraMode);
	}

	private void CancelLeavingOrbitMode()
	{
		CancelInvoke("LeaveOrbitMode");
	}

	public override void OnMouseMove(float2 mousePosition)
	{
		if (leftMouseDown && !Input.GetMouseButton(1) && !(CurrentBehavior is SpaceCameraBehaviorStrikesOrbit))
		{
			// Sum of the absolute raw mouse axis deltas for this frame; below 0.29, no orbit
			// starts, so a slight movement during a click leaves the mode unchanged.
			float eps = Mathf.Abs(Input.GetAxisRaw("Mouse X")) + Mathf.Abs(Input.GetAxisRaw("Mouse Y"));
			if (GUIManager.MouseOverAnyOldGuiElement || eps < 0.29f)
			{
				return;
			}

			SetCurrentBehavior(new SpaceCameraBehaviorStrikesOrbit());
		}
		else if (Input.GetMouseButton(0) && CurrentBehavior is SpaceCameraBehaviorStrikesOrbit)
		{
			// Dragging again while orbiting cancels a return that an earlier release had
			// scheduled.
			CancelLeavingOrbitMode();
		}
	}

	public override bool OnKeyDown(KeyCode keyboardKey, Action action)
	{
		return base.OnKeyDown(keyboardKey, action);
	}

	public override bool OnKeyUp(KeyCode keyboardKey, Action action)
	{
		return base.OnKeyUp(keyboardKey, action);
	}
	#endregion

	#region input state properties
	public override bool HandleMouseInput { get { return true; } }
	public override bool HandleKeyboardInput { get { return true; } }
	public override bool HandleJoystickAxesInput { get { return true; } }
	#endregion

	#region event handling
	public override void OnTargetChanged(ISpaceEntity newTarget)
	{
		// Only the chase behavior receives target changes.
		if (CurrentBehavior is SpaceCameraBehaviorStrikesChase)
		{
			((SpaceCameraBehaviorStrikesChase)CurrentBehavior).OnTargetChanged(newTarget);
		}
	}
	#endregion
}
