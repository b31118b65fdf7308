/*
 * Turns keyboard actions, mouse buttons and wheel, and joystick axes into ship steering and speed
 * requests sent through GameProtocol, and leaves the steering math to subclasses. Speed inputs
 * mostly post ShipSpeedChangeCall messages instead of changing speed directly. ChangeCurrentSpeed
 * computes a clamped target and keeps it as one pending request. RequestFlush limits sending to 30
 * times per second. On each allowed pass it first asks the subclass's TrySendNewInputs, then
 * TrySendSpeedUpdate sends and clears the pending speed request. Update must run every frame for
 * held speed-up and slow-down keys to take effect.
 */
using System;
using UnityEngine;

public abstract class ShipControlsBase : InputListener
{
	public enum SpeedMode
	{
		None = -1,
		Abs,
		Delta,
		Stop,
		Full
	}

	private const int FLUSHES_PER_SECOND = 30;

	private const float SPEED_DELTA_ON_MOUSE_WHEEL = 5f;

	private const float SPEED_DELTA_WHILE_BUTTON_PRESSED = 25f;

	private enum ConstantSpeedChangeMode
	{
		Decrease = -1,
		None,
		Increase
	}

	/// <summary>
	/// When set before a control object is built, the constructor applies it through
	/// ChangeCurrentSpeed and then clears it, so only one new instance consumes it.
	/// </summary>
	public static DataChangeSpeed? cachedData;

	public static bool AdvancedFlightControls
	{
		get;
		set;
	}

	public static float DeadZoneMouseRadiusFactor
	{
		get;
		set;
	}

	public static MouseWheelBinding MouseWheelBinding
	{
		get;
		set;
	}

	public Gear CurrentGear;

	private float currentSpeed;

	public bool Enabled;

	public bool HighlightControl;

	protected Vector3 directionInput = Vector3.zero;

	protected QWEASD qweasd = new QWEASD();

	protected Vector3 wantedDirection = Vector3.zero;

	private bool _enableControl = true;

	protected bool joystickAxesMovementInputHappened;

	protected GameProtocol gameProtocol;

	/// <summary>
	/// Time.time before which RequestFlush sends nothing; any successful send moves it 1/30 s
	/// ahead.
	/// </summary>
	private float nextSendOpportunityTime;

	/// <summary>
	/// Pending speed request; SpeedMode.None means nothing is waiting. A newer request overwrites
	/// an unsent one, so only the latest is ever sent.
	/// </summary>
	private DataChangeSpeed nextChangeSpeedRequest;

	protected JoystickSteeringInputs joystickSteeringInputs;

	/// <summary>
	/// Set only while SpeedUp or SlowDown is held. Its -1/+1 value is the sign of the per-frame
	/// change applied in Update.
	/// </summary>
	private ConstantSpeedChangeMode constantSpeedChangeMode;

	public bool SectorMapControlsEnabled
	{
		get;
		set;
	}

	/// <summary>
	/// Any assignment, true or false, clears held mouse and key state and sends a zero turn, so a
	/// stale held input cannot keep the ship turning.
	/// </summary>
	public bool EnableControl
	{
		get
		{
			return _enableControl;
		}
		set
		{
			_enableControl = value;
			ResetMouseStates();
			ResetKeyStates();
			GameProtocol.GetProtocol().TurnByPitchYawStrikes(Vector3.zero, Vector2.zero, 0f);
		}
	}

	protected ShipControlsBase()
	{
		gameProtocol = GameProtocol.GetProtocol();
		nextChangeSpeedRequest = new DataChangeSpeed(SpeedMode.None, 0f);
		constantSpeedChangeMode = ConstantSpeedChangeMode.None;
		joystickSteeringInputs = new JoystickSteeringInputs();
		if (cachedData.HasValue)
		{
			ChangeCurrentSpeed(cachedData.Value.SpeedMode, cachedData.Value.SpeedChange);
			cachedData = null;
		}
	}

	public abstract void Move(Vector3 direction);

	/// <summary>
	/// Resolves the mode into a target, clamps it into [0, MaxSpeed], and queues it only if it
	/// differs from the current speed by more than 0.01. It always broadcasts and stores the
	/// result. Delta is converted to Abs so the queued request carries an absolute value. Example:
	/// current 40, Delta +5, MaxSpeed 42 gives 45, which clamps to 42 and is queued as Abs 42.
	/// Another Delta +5 then yields 42 again, so nothing is queued, but the message still goes out.
	/// </summary>
	public void ChangeCurrentSpeed(SpeedMode speedMode, float speedValue)
	{
		float num;
		switch (speedMode)
		{
		case SpeedMode.Abs:
			num = speedValue;
			break;
		case SpeedMode.Full:
			num = Game.Me.Stats.MaxSpeed;
			break;
		case SpeedMode.Delta:
			num = currentSpeed + speedValue;
			speedMode = SpeedMode.Abs;
			break;
		case SpeedMode.Stop:
			num = 0f;
			break;
		// SpeedMode.None lands here: the error is logged and the target is treated as a stop.
		default:
			num = 0f;
			Debug.LogError("SpeedMode.None / default: Pathologic error case?");
			break;
		}
		num = Mathf.Clamp(num, 0f, Game.Me.Stats.MaxSpeed);
		if (Math.Abs(currentSpeed - num) > 0.01f)
		{
			nextChangeSpeedRequest = new DataChangeSpeed(speedMode, num);
		}
		FacadeFactory.GetInstance().SendMessage(Message.ShipSpeedChangeDone, num);
		currentSpeed = num;
	}

	public void ToggleBoost()
	{
		SetActiveGear(CurrentGear == Gear.Boost ? Gear.Regular : Gear.Boost);
	}

	public Gear GetActiveGear()
	{
		return CurrentGear;
	}

	/// <summary>
	/// Boost is downgraded to Regular when the hold has no Tylium. The protocol call only happens
	/// on an actual change, and the boost message only when Boost is the old or new gear.
	/// </summary>
	public void SetActiveGear(Gear newActiveGear)
	{
		switch (newActiveGear)
		{
		case Gear.Boost:
			if (Game.Me.Hold.Tylium <= 0)
			{
				newActiveGear = Gear.Regular;
			}
			break;
		}
		if (CurrentGear != newActiveGear)
		{
			GameProtocol.GetProtocol().SetGear(newActiveGear);
			if (CurrentGear == Gear.Boost || newActiveGear == Gear.Boost)
			{
				FacadeFactory.GetInstance().SendMessage(Message.ShipGearToggleBoostDone, newActiveGear == Gear.Boost);
			}
			CurrentGear = newActiveGear;
		}
	}

	/// <summary>
	/// Clears per-send edge data: the joystick flag, QWEASD change tracking and mouse release
	/// flags. MouseBtnRightHeld survives, so a held button keeps steering across flushes.
	/// </summary>
	protected virtual void FlushInputs()
	{
		joystickAxesMovementInputHappened = false;
		qweasd.Flush();
		MouseButtonsFlush();
	}

	private void MouseButtonsFlush()
	{
		MouseBtnRightUp = false;
		MouseBtnMiddleUp = false;
	}

	public void ResetKeyStates()
	{
		qweasd.ResetKeyStates();
	}

	public void ResetMouseStates()
	{
		// Unlike the flush, this also clears the held right button.
		MouseBtnRightUp = (MouseBtnRightHeld = (MouseBtnMiddleUp = false));
	}

	protected abstract bool TrySendNewInputs();

	protected abstract void SendControl();

	protected bool MouseBtnMiddleUp
	{
		get;
		set;
	}

	protected bool MouseBtnRightUp
	{
		get;
		set;
	}

	protected bool MouseBtnRightHeld
	{
		get;
		set;
	}

	/// <summary>
	/// Only the middle and right buttons are consumed. Pressing clears a release flag that has not
	/// been flushed yet, so an old release is not reported after a new press.
	/// </summary>
	public virtual bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		switch (mouseKey)
		{
		case KeyCode.Mouse2:
			MouseBtnMiddleUp = false;
			return true;
		case KeyCode.Mouse1:
			MouseBtnRightUp = false;
			MouseBtnRightHeld = true;
			return true;
		default:
			return false;
		}
	}

	public virtual bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		switch (mouseKey)
		{
		case KeyCode.Mouse2:
			MouseBtnMiddleUp = true;
			return true;
		case KeyCode.Mouse1:
			MouseBtnRightUp = true;
			MouseBtnRightHeld = false;
			return true;
		default:
			return false;
		}
	}

	public void OnMouseMove(float2 mousePosition)
	{
	}

	/// <summary>
	/// Speed changes when the wheel binding is Thrust XOR a Shift key is held, so Shift inverts the
	/// binding. The call always returns false, even when it changed speed.
	/// </summary>
	public bool OnMouseScrollDown()
	{
		bool flag = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		if (MouseWheelBinding == MouseWheelBinding.Thrust ^ flag)
		{
			FacadeFactory.GetInstance().SendMessage(Message.ShipSpeedChangeCall, new DataChangeSpeed(SpeedMode.Delta, -SPEED_DELTA_ON_MOUSE_WHEEL));
		}
		return false;
	}

	public bool OnMouseScrollUp()
	{
		bool flag = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		if (MouseWheelBinding == MouseWheelBinding.Thrust ^ flag)
		{
			FacadeFactory.GetInstance().SendMessage(Message.ShipSpeedChangeCall, new DataChangeSpeed(SpeedMode.Delta, SPEED_DELTA_ON_MOUSE_WHEEL));
		}
		return false;
	}

	/// <summary>
	/// Zeroes the vertical part of the ship's forward vector and requests that heading, which
	/// levels the nose while keeping the compass direction.
	/// </summary>
	private void SendAutoAlignRequest()
	{
		Vector3 vector = Game.Me.Ship.Rotation * Vector3.forward;
		Vector3 dir = new Vector3(vector.x, 0f, vector.z);
		GameProtocol.GetProtocol().MoveToDirection(Euler3.Direction(dir));
	}

	/// <summary>
	/// Ignored entirely while control is disabled. QWEASD gets the first chance at the action; most
	/// other actions only post messages. AlignToHorizon sends its request but still returns false.
	/// </summary>
	public virtual bool OnKeyDown(KeyCode keyboardKey, Action action)
	{
		if (!EnableControl)
		{
			return false;
		}
		if (qweasd.TryToggleAction(action, true))
		{
			return true;
		}
		switch (action)
		{
		case Action.ToggleBoost:
			FacadeFactory.GetInstance().SendMessage(Message.ShipGearToggleBoostCall);
			return true;
		case Action.Boost:
			FacadeFactory.GetInstance().SendMessage(Message.ShipGearChangeCall, Gear.Boost);
			return true;
		case Action.FullSpeed:
			FacadeFactory.GetInstance().SendMessage(Message.ShipSpeedChangeCall, new DataChangeSpeed(SpeedMode.Full, 0f));
			return true;
		case Action.Stop:
			FacadeFactory.GetInstance().SendMessage(Message.ShipSpeedChangeCall, new DataChangeSpeed(SpeedMode.Stop, 0f));
			return true;
		case Action.SpeedUp:
			constantSpeedChangeMode = ConstantSpeedChangeMode.Increase;
			return true;
		case Action.SlowDown:
			constantSpeedChangeMode = ConstantSpeedChangeMode.Decrease;
			return true;
		case Action.AlignToHorizon:
			SendAutoAlignRequest();
			return false;
		default:
			return false;
		}
	}

	public virtual bool OnKeyUp(KeyCode keyboardKey, Action action)
	{
		if (!EnableControl)
		{
			return false;
		}
		if (qweasd.TryToggleAction(action, false))
		{
			return true;
		}
		switch (action)
		{
		case Action.Boost:
			FacadeFactory.GetInstance().SendMessage(Message.ShipGearChangeCall, Gear.Regular);
			return true;
		case Action.SpeedUp:
			constantSpeedChangeMode = ConstantSpeedChangeMode.None;
			return true;
		case Action.SlowDown:
			constantSpeedChangeMode = ConstantSpeedChangeMode.None;
			return true;
		default:
			return false;
		}
	}

	public virtual bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
	{
		if (isAxisInverted)
		{
			magnitude *= -1f;
		}
		// Keeps the (possibly inverted) value before the dead zone is applied, so the speed lever
		// uses its full range.
		float num = magnitude;
		if (Mathf.Abs(magnitude) < JoystickSetup.DeadZone)
		{
			magnitude = 0f;
		}
		switch (action)
		{
		case Action.JoystickSpeedController:
		{
			// Maps axis -1..1 onto 0..MaxSpeed, e.g. a centred axis (0) asks for half of MaxSpeed.
			float speedChange = (num + 1f) / 2f * Game.Me.Stats.MaxSpeed;
			FacadeFactory.GetInstance().SendMessage(Message.ShipSpeedChangeCall, new DataChangeSpeed(SpeedMode.Abs, speedChange));
			break;
		}
		default:
			if (JoystickSteeringInputs.ActionIsJoystickInput(action))
			{
				// Also flags input when the axis drops into the dead zone while its stored value
				// was still outside it, so the return to centre gets sent once.
				if (Mathf.Abs(magnitude) > JoystickSetup.DeadZone || (Mathf.Abs(magnitude) < JoystickSetup.DeadZone && Mathf.Abs(joystickSteeringInputs.GetActionMagnitude(action)) >= JoystickSetup.DeadZone))
				{
					joystickAxesMovementInputHappened = true;
				}
				joystickSteeringInputs.UpdateInputValue(action, magnitude);
			}
			break;
		}
		return false;
	}

	public bool HandleMouseInput => Enabled;

	public bool HandleKeyboardInput => Enabled;

	public bool HandleJoystickAxesInput => Enabled;

	public virtual void StopTurning()
	{
		GameProtocol.GetProtocol().TurnByPitchYawStrikes(Vector3.zero, Vector2.zero, 0f);
	}

	/// <summary>
	/// Applies ±25 speed units per second scaled by frame time; at a 0.02 s frame that is ±0.5.
	/// </summary>
	public virtual void Update()
	{
		if (constantSpeedChangeMode != 0)
		{
			ChangeCurrentSpeed(SpeedMode.Delta, (float)constantSpeedChangeMode * 25f * Time.deltaTime);
		}
	}

	/// <summary>
	/// Both sends are attempted in the same call, and either one starts the next 1/30 s window.
	/// Example: a send at 10.0 blocks sending until about 10.033.
	/// </summary>
	public void RequestFlush()
	{
		if (!(Time.time < nextSendOpportunityTime))
		{
			if (TrySendNewInputs())
			{
				nextSendOpportunityTime = Time.time + 1f / FLUSHES_PER_SECOND;
			}
			if (TrySendSpeedUpdate())
			{
				nextSendOpportunityTime = Time.time + 1f / FLUSHES_PER_SECOND;
			}
		}
	}

	private bool TrySendSpeedUpdate()
	{
		if (nextChangeSpeedRequest.SpeedMode == SpeedMode.None)
		{
			return false;
		}
		GameProtocol.GetProtocol().SetSpeed(nextChangeSpeedRequest.SpeedMode, nextChangeSpeedRequest.SpeedChange);
		nextChangeSpeedRequest = new DataChangeSpeed(SpeedMode.None, 0f);
		return true;
	}

	/// <summary>
	/// Story control events are only reported while HighlightControl is set.
	/// </summary>
	protected void SendStoryProtocol(StoryProtocol.ControlType controlType)
	{
		if (HighlightControl)
		{
			StoryProtocol.GetProtocol().TriggerControl(controlType);
		}
	}
}
