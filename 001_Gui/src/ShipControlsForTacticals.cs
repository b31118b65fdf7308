using UnityEngine;

/// <summary>
/// Steers with one input method at a time, chosen each flush.
/// </summary>
public class ShipControlsForTacticals : ShipControlsBase
{
	private enum InputMethod
	{
		Keyboard,
		Mouse,
		Joystick
	}

	private InputMethod inputMethod;

	public ShipControlsForTacticals()
	{
	}

	protected override bool TrySendNewInputs()
	{
		bool flag = false;
		bool flag2 = false;
		bool flag3 = qweasd.IsAnyKeyPressed();
		bool mouseBtnRightHeld = MouseBtnRightHeld;
		if (MouseBtnRightHeld)
		{
			wantedDirection = Camera.main.ScreenPointToRay(Input.mousePosition).direction;
		}
		InputMethod inputMethod = this.inputMethod;
		// Keyboard beats a held right mouse button, which beats the joystick. With none active,
		// the last method stays.
		if (flag3)
		{
			inputMethod = InputMethod.Keyboard;
		}
		else if (mouseBtnRightHeld)
		{
			inputMethod = InputMethod.Mouse;
		}
		else if (joystickAxesMovementInputHappened)
		{
			inputMethod = InputMethod.Joystick;
		}
		// Switching method alone forces a send.
		flag = this.inputMethod != inputMethod;
		this.inputMethod = inputMethod;
		switch (inputMethod)
		{
		case InputMethod.Keyboard:
			flag2 = qweasd.InputChanged;
			break;
		case InputMethod.Mouse:
			// The mouse direction is resent only when it differs by more than 3 degrees, which
			// limits sends while the cursor drifts.
			flag2 = Vector3.Angle(wantedDirection, directionInput) > 3f;
			if (flag2)
			{
				directionInput = wantedDirection;
			}
			break;
		case InputMethod.Joystick:
			flag2 = joystickAxesMovementInputHappened;
			break;
		}
		bool flag4 = flag || flag2;
		if (flag4)
		{
			SendControl();
			FlushInputs();
		}
		return flag4;
	}

	protected override void SendControl()
	{
		switch (inputMethod)
		{
		case InputMethod.Keyboard:
			if (ShipControlsBase.AdvancedFlightControls)
			{
				gameProtocol.QWEASD(qweasd);
			}
			else
			{
				gameProtocol.WASD(qweasd);
			}
			SendStoryProtocol(StoryProtocol.ControlType.Turn);
			break;
		case InputMethod.Mouse:
			Move(directionInput);
			break;
		case InputMethod.Joystick:
			gameProtocol.TurnByPitchYawStrikes(joystickSteeringInputs.JoystickXyzInputsConditioned, Vector2.zero, 0f);
			break;
		}
	}

	public override void Move(Vector3 direction)
	{
		if (ShipControlsBase.AdvancedFlightControls)
		{
			gameProtocol.MoveToDirectionWithoutRoll(Euler3.Direction(direction));
		}
		else
		{
			gameProtocol.MoveToDirection(Euler3.Direction(direction));
		}
	}
}
