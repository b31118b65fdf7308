/*
 * Steers strike ships. Each flush merges the mouse offset from screen centre, QWEASD roll and
 * strafe, and joystick axes into pitch/yaw/roll factors plus a strafe vector, all sent with
 * TurnByPitchYawStrikes. The mouse steers always in ShipMovement mode, which ToggleMovementMode
 * switches, or in Ui mode only while the right button is held. It never steers inside the central
 * dead zone. With sector map controls enabled and no joystick input, the raw QWEASD state is sent
 * instead.
 */
using UnityEngine;

public class ShipControlsForStrikes : ShipControlsBase
{
	private enum MouseControlMode
	{
		Ui,
		ShipMovement
	}

	private MouseControlMode mouseControlMode;

	/// <summary>
	/// Last factors sent: x pitch and y yaw in ship space from the mouse, z roll from QWEASD, with
	/// joystick axes added on top.
	/// </summary>
	private Vector3 pitchYawRollFactors;

	public ShipControlsForStrikes()
	{
	}

	protected override void FlushInputs()
	{
		base.FlushInputs();
	}

	/// <summary>
	/// Mouse steering counts as changed once its factors move by more than 0.01 (squared 0.0001).
	/// When steering stops because of the dead zone or a button release, zero factors are sent. A
	/// camera behaviour that blocks controls cancels the mouse-driven change but not QWEASD or
	/// joystick changes. Joystick input is added and each component clamped to [-1, 1].
	/// </summary>
	protected override bool TrySendNewInputs()
	{
		bool inputChanged = false;
		bool inDeadZone = MouseInsideDeadZone();
		bool mouseSteers = false;
		mouseSteers |= mouseControlMode == MouseControlMode.ShipMovement;
		mouseSteers |= (mouseControlMode == MouseControlMode.Ui && MouseBtnRightHeld);
		mouseSteers &= !inDeadZone;
		if (mouseSteers)
		{
			Vector3 vector = CalculatePitchYawRollFactors(Input.mousePosition);
			if ((pitchYawRollFactors - vector).sqrMagnitude > 0.0001f)
			{
				pitchYawRollFactors = vector;
				inputChanged = true;
			}
		}
		else
		{
			pitchYawRollFactors = Vector3.zero;
			if (inDeadZone || MouseBtnRightUp || MouseBtnMiddleUp)
			{
				inputChanged = true;
			}
		}
		inputChanged &= !SpaceLevel.GetLevel().SpaceCamera.CurrentBehavior.BlocksControls;
		inputChanged |= qweasd.InputChanged;
		pitchYawRollFactors.z = qweasd.Roll;
		Vector3 joystickXyzInputsConditioned = joystickSteeringInputs.JoystickXyzInputsConditioned;
		if (joystickAxesMovementInputHappened)
		{
			pitchYawRollFactors += joystickXyzInputsConditioned;
			pitchYawRollFactors = Utils.ClampVector(pitchYawRollFactors, -1f, 1f);
			inputChanged = true;
		}
		if (inputChanged)
		{
			SendControl();
			FlushInputs();
		}
		return inputChanged;
	}

	/// <summary>
	/// Capping the offset at half the screen height puts full deflection on a circle of that
	/// radius. Vertical offset becomes pitch (cursor up gives negative x) and horizontal becomes
	/// yaw, both divided by half the height. Example: at 1080 px high, a cursor 270 px right of
	/// centre gives yaw 0.5. The vector goes through the camera rotation into world space, then
	/// into ship space.
	/// </summary>
	private Vector3 CalculatePitchYawRollFactors(Vector2 mousePosition)
	{
		Quaternion rotation = Camera.main.transform.rotation;
		Vector3 vector = mousePosition;
		vector.x -= (float)Screen.width / 2f;
		vector.y -= (float)Screen.height / 2f;
		vector = Mathf.Min(vector.magnitude, (float)Screen.height / 2f) * vector.normalized;
		Vector3 localDir = Vector3.zero;
		localDir.x = (0f - vector.y) / ((float)Screen.height / 2f);
		localDir.y = vector.x / ((float)Screen.height / 2f);
		localDir = rotation * localDir;
		return Quaternion.Inverse(Game.Me.Ship.Rotation) * localDir;
	}

	private bool MouseInsideDeadZone()
	{
		// Each axis is normalised to -1..1 by half the screen width or height, so in pixels the
		// dead zone is an ellipse. A factor of 1 gives radius 0.125.
		float dx = (Input.mousePosition.x - (float)Screen.width / 2f) * 2f / (float)Screen.width;
		float dy = (0f - (Input.mousePosition.y - (float)Screen.height / 2f)) * 2f / (float)Screen.height;
		if (new Vector2(dx, dy).sqrMagnitude < Mathf.Pow(ShipControlsBase.DeadZoneMouseRadiusFactor / 8f, 2f))
		{
			return true;
		}
		return false;
	}

	public override void Move(Vector3 direction)
	{
		// Converts the direction into the Euler angles of the rotation from forward to it, and
		// sends it with no strafe.
		Vector3 eulerAngles = Quaternion.FromToRotation(Vector3.forward, direction).eulerAngles;
		Euler3 dir = new Euler3(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		GameProtocol.GetProtocol().TurnToDirectionStrikes(dir, 0f, new Vector2(0f, 0f));
	}

	/// <summary>
	/// Stops pitch, yaw and roll but keeps strafing from any held keys.
	/// </summary>
	public override void StopTurning()
	{
		Vector3 vector = (Vector3)qweasd.DeriveDirectionVectorFromPressedKeys();
		float magnitude;
		Vector3 normalized;
		Utils.CalculateNormalizedVectorAndMagnitude(vector, out magnitude, out normalized);
		GameProtocol.GetProtocol().TurnByPitchYawStrikes(Vector3.zero, normalized, magnitude);
	}

	private Vector2 GetStrafingMagnitudes()
	{
		Vector2 vector = qweasd.DeriveDirectionVectorFromPressedKeys();
		vector += joystickSteeringInputs.GetStrafeInputs();
		// Keyboard and joystick strafe add up, so each component is clamped back into [-1, 1].
		vector = (Vector2)Utils.ClampVector(vector, -1f, 1f);
		return vector;
	}

	protected override void SendControl()
	{
		if (SectorMapControlsEnabled && !joystickAxesMovementInputHappened)
		{
			gameProtocol.QWEASD(qweasd);
			return;
		}
		Vector2 strafingMagnitudes = GetStrafingMagnitudes();
		Utils.CalculateNormalizedVectorAndMagnitude(strafingMagnitudes, out var magnitude, out var normalized);
		gameProtocol.TurnByPitchYawStrikes(pitchYawRollFactors, normalized, magnitude);
		if (HighlightControl)
		{
			if (magnitude > 0f)
			{
				SendStoryProtocol(StoryProtocol.ControlType.Strafe);
			}
			if (((Vector2)pitchYawRollFactors).sqrMagnitude > 0f)
			{
				SendStoryProtocol(StoryProtocol.ControlType.Turn);
			}
			if (Mathf.Abs(pitchYawRollFactors.z) > 0f)
			{
				SendStoryProtocol(StoryProtocol.ControlType.Roll);
			}
		}
	}

	private void ToggleMouseControlMode()
	{
		// Cycles between the two modes and broadcasts whether the mouse now auto-turns.
		mouseControlMode = (MouseControlMode)(((int)mouseControlMode + 1) % 2);
		bool autoTurn = mouseControlMode == MouseControlMode.ShipMovement;
		FacadeFactory.GetInstance().SendMessage(Message.ShipInputMouseAutoTurnToggle, autoTurn);
	}

	public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		// The right button also broadcasts manual turning on press and off on release.
		if (mouseKey == KeyCode.Mouse1)
		{
			FacadeFactory.GetInstance().SendMessage(Message.ShipInputMouseManualTurnToggle, true);
		}
		return base.OnMouseDown(mousePosition, mouseKey);
	}

	public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		if (mouseKey == KeyCode.Mouse1)
		{
			FacadeFactory.GetInstance().SendMessage(Message.ShipInputMouseManualTurnToggle, false);
		}
		return base.OnMouseUp(mousePosition, mouseKey);
	}

	public override bool OnKeyDown(KeyCode keyboardKey, Action action)
	{
		// The mode toggles before the base checks EnableControl, so it switches even while control
		// is disabled.
		switch (action)
		{
		case Action.ToggleMovementMode:
			ToggleMouseControlMode();
			break;
		}
		return base.OnKeyDown(keyboardKey, action);
	}
}
