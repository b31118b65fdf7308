/*
 * Steers tactical ships using one input method per flush. Keyboard wins over a held right mouse
 * button, which wins over joystick; with none active, the last method stays. Only that method's
 * command is sent. The mouse aims along the camera ray under the cursor. AdvancedFlightControls
 * selects the QWEASD and no-roll protocol variants.
 */
using UnityEngine;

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
		bool methodChanged = false;
		bool inputChanged = false;
		bool keysPressed = qweasd.IsAnyKeyPressed();
		bool mouseBtnRightHeld = MouseBtnRightHeld;
		if (MouseBtnRightHeld)
		{
			wantedDirection = Camera.main.ScreenPointToRay(Input.mousePosition).direction;
		}
		InputMethod inputMethod = this.inputMethod;
		if (keysPressed)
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
		// Switching method alone forces a send, even if the new method's input is unchanged.
		methodChanged = this.inputMethod != inputMethod;
		this.inputMethod = inputMethod;
		switch (inputMethod)
		{
		case InputMethod.Keyboard:
			inputChanged = qweasd.InputChanged;
			break;
		case InputMethod.Mouse:
			// directionInput only moves when the aim differs by more than 3 degrees, so small
			// drifts build up until they pass that angle.
			inputChanged = Vector3.Angle(wantedDirection, directionInput) > 3f;
			if (inputChanged)
			{
				directionInput = wantedDirection;
			}
			break;
		case InputMethod.Joystick:
			inputChanged = joystickAxesMovementInputHappened;
			break;
		}
		bool mustSend = methodChanged || inputChanged;
		if (mustSend)
		{
			SendControl();
			FlushInputs();
		}
		return mustSend;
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
			// Joystick axes go straight through as pitch/yaw/roll, with no strafe.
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
