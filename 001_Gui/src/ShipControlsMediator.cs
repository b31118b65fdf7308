/*
 * Routes ship-control messages to the current space level's ship controls and speed GUI. After
 * attach it registers fourteen message ids, and ReceiveMessage switches on the id to act inline or
 * pass to a private handler. Request messages (Call) act on ShipControls, while completion
 * messages (Done) update GUISpeedControl. A private flag gates speed, gear and boost requests;
 * EnableGear sets it and LoadNewLevel resets it to true.
 */
using Bigpoint.Core.Mvc.View;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

public class ShipControlsMediator : View<Message>
{
	public const string NAME = "ShipControlsMediator";

	/// <summary>
	/// Gates HandleSpeedChangeCall, HandleGearChangeCall and HandleGearToggleBoostCall; completion
	/// messages are never gated.
	/// </summary>
	private bool gearIsEnabled = true;

	public ShipControlsMediator()
		: base("ShipControlsMediator")
	{
	}

	public override void OnAfterAttach()
	{
		AddMessageInterest(Message.DockAtNpcShipRequest);
		AddMessageInterest(Message.Anchor);
		AddMessageInterest(Message.DockAtPlayerShipRequest);
		AddMessageInterest(Message.CameraBehaviorChanged);
		AddMessageInterest(Message.Death);
		AddMessageInterest(Message.LoadNewLevel);
		AddMessageInterest(Message.ShipSpeedChangeCall);
		AddMessageInterest(Message.ShipSpeedChangeDone);
		AddMessageInterest(Message.ShipGearChangeCall);
		AddMessageInterest(Message.ShipGearToggleBoostCall);
		AddMessageInterest(Message.ShipGearToggleBoostDone);
		AddMessageInterest(Message.EnableGear);
		AddMessageInterest(Message.ToggleJoystickGamepadEnabled);
		AddMessageInterest(Message.ToggleOldUi);
	}

	public override void ReceiveMessage(IMessage<Message> message)
	{
		switch (message.Id)
		{
		case Message.Death:
			SpaceLevel.GetLevel().ShipControls.ResetKeyStates();
			break;
		case Message.DockAtNpcShipRequest:
			// Sends zero pitch/yaw vectors and a zero value to the protocol when a dock at an NPC
			// ship is requested.
			GameProtocol.GetProtocol().TurnByPitchYawStrikes(Vector3.zero, Vector2.zero, 0f);
			break;
		case Message.DockAtPlayerShipRequest:
		case Message.Anchor:
			// Both cases set an absolute speed of 0 on the ship controls.
			SpaceLevel.GetLevel().ShipControls.ChangeCurrentSpeed(ShipControlsBase.SpeedMode.Abs, 0f);
			break;
		case Message.CameraBehaviorChanged:
		{
			ISpaceCameraBehavior newBehavior = ((SpaceCameraBehaviorChangeMessage)message).NewBehavior;
			// Turning is stopped only if the new behavior blocks controls, the player is alive and
			// the ship has spawned in the sector.
			if (newBehavior.BlocksControls && !Game.Me.Dead && Game.Me.Ship.SpawnedInSector)
			{
				SpaceLevel.GetLevel().ShipControls.StopTurning();
			}
			break;
		}
		case Message.ShipSpeedChangeCall:
			HandleSpeedChangeCall(message);
			break;
		case Message.ShipSpeedChangeDone:
			HandleSpeedChangeResponse(message);
			break;
		case Message.ShipGearChangeCall:
			HandleGearChangeCall(message);
			break;
		case Message.ShipGearToggleBoostCall:
			HandleGearToggleBoostCall();
			break;
		case Message.ShipGearToggleBoostDone:
			HandleGearToggleBoostDone(message);
			break;
		case Message.EnableGear:
			gearIsEnabled = (bool)message.Data;
			break;
		case Message.LoadNewLevel:
			gearIsEnabled = true;
			break;
		case Message.ToggleJoystickGamepadEnabled:
			JoystickSetup.Enabled = (bool)message.Data;
			break;
		case Message.ToggleOldUi:
		{
			bool flag = (bool)message.Data;
			// Only switching the old UI off resets key and mouse states and stops turning, and
			// only while a level exists.
			if (!flag && SpaceLevel.GetLevel() != null)
			{
				SpaceLevel.GetLevel().ShipControls.ResetKeyStates();
				SpaceLevel.GetLevel().ShipControls.ResetMouseStates();
				SpaceLevel.GetLevel().ShipControls.StopTurning();
			}
			break;
		}
		}
	}

	private void HandleSpeedChangeCall(IMessage<Message> message)
	{
		// Speed requests are dropped while gear is disabled or the player is anchored.
		if (!gearIsEnabled || Game.Me.Anchored)
		{
			return;
		}
		DataChangeSpeed dataChangeSpeed = (DataChangeSpeed)message.Data;
		ShipControlsBase shipControls = SpaceLevel.GetLevel().ShipControls;
		if (shipControls == null)
		{
			// With no ship controls yet, the request is stored in the static cachedData instead of
			// being applied.
			ShipControlsBase.cachedData = dataChangeSpeed;
		}
		else
		{
			shipControls.ChangeCurrentSpeed(dataChangeSpeed.SpeedMode, dataChangeSpeed.SpeedChange);
		}
	}

	private void HandleSpeedChangeResponse(IMessage<Message> message)
	{
		float speed = (float)message.Data;
		SpaceLevel.GetLevel().GUISpeedControl.SetSpeedAbs(speed);
	}

	private void HandleGearChangeCall(IMessage<Message> message)
	{
		if (gearIsEnabled)
		{
			// Data carries the gear as an int, which is cast to Gear.
			Gear newActiveGear = (Gear)(int)message.Data;
			SpaceLevel.GetLevel().ShipControls.SetActiveGear(newActiveGear);
		}
	}

	private void HandleGearToggleBoostCall()
	{
		if (gearIsEnabled)
		{
			SpaceLevel.GetLevel().ShipControls.ToggleBoost();
		}
	}

	private void HandleGearToggleBoostDone(IMessage<Message> message)
	{
		bool state = (bool)message.Data;
		SpaceLevel.GetLevel().GUISpeedControl.ToggleBoost(state);
	}
}
