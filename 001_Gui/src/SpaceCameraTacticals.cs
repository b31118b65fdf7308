/*
 * Camera controller that, while the tactical behavior is active, computes its own pose each
 * LateUpdate. It adopts the player ship's camera card for zoom limits and tremble speeds, and
 * smooths the zoom. Outside Nose mode it orbits under a left-drag; after OrbitDelayTime without
 * orbiting it eases toward a chase or target-facing rotation. The camera then sits ZoomDistance
 * behind the ship, raised by a height offset. Field of view grows linearly with zoom, and speed
 * thresholds crossfade the tremble animations.
 */
using System.Collections.Generic;
using Bigpoint;
using UnityEngine;

public class SpaceCameraTacticals : SpaceCameraBase
{
	#region class attributes
	private static readonly List<CameraMode> supportedCameraModes = new List<CameraMode>
	{
		CameraMode.Nose,
		CameraMode.Free,
		CameraMode.Chase,
		CameraMode.Target
	};

	private const float FADE_LENGTH = 2.0f;
	#endregion

	#region class properties
	public static List<CameraMode> SupportedCameraModes
	{
		get { return supportedCameraModes; }
	}


	private PlayerShip player = null;
	private SpaceObject target = null;
	private Vector2 lastMousePosition = Vector2.zero;


	public float minFOV;
	public float maxFOV;

	public float HardTrembleSpeed;
	public float SoftTrembleSpeed;

	public float TargetHeightOffset;
	public float HeightOffset;

	private float heightOffsetDampVelocity = 0.0f;
	private float lastHeightOffset = 0.0f;

	public float TargetDirectionSmoothTime;
	public float FollowSmoothTime;
	public float HeightOffsetSmoothTime;
	public float OrbitDelayTime;
	public float ZoomSmoothTime;
	private float rotationSmoothTime = 0.0f;
	private float waitedTime = 0.0f;

	private Quaternion lastCameraRotation;

	public Vector2 OrbitRotatingSpeed;
	private bool orbiting = false;
	private Quaternion wantedRotation;
	public Vector3 CurrentNewFlightmodelOrbitingYAxis; // its the y-axis from the camera at orbiting start

	/// <summary>
	/// True in Chase and Target modes, false in Free; other modes keep the previous value.
	/// </summary>
	private bool useHeightOffset = true;
	#endregion
	#region methods

	public override List<CameraMode> GetSupportedCameraModes()
	{
		return supportedCameraModes;
	}

	public override void SetCameraMode(CameraMode cameraMode)
	{
		base.SetCameraMode(cameraMode);

		// Every mode gets the tactical behavior, so LateUpdate applies the pose it computes
		// itself.
		SetCurrentBehavior(new SpaceCameraBehaviorTactical());
	}

	protected override void InitCam()
	{
		base.InitCam();
		this.minFOV = 55.0f;
		this.maxFOV = 65.0f;
		this.HardTrembleSpeed = 70.0f;
		this.SoftTrembleSpeed = 50.0f;
		this.HeightOffset = 2.0f;
		this.TargetDirectionSmoothTime = 3.5f;
		this.FollowSmoothTime = 3.5f;
		this.HeightOffsetSmoothTime = 0.75f;
		this.OrbitDelayTime = 2.0f;
		this.ZoomSmoothTime = 1.0f;
		this.OrbitRotatingSpeed = new Vector2(0.2f, 0.2f);
		this.CurrentNewFlightmodelOrbitingYAxis = Vector3.zero;
		
		SetAnimations();

		SetCurrentBehavior(new SpaceCameraBehaviorTactical());
	}

	public override void SetCameraCard(CameraCard camCard)
	{
		base.SetCameraCard(camCard);

		// cameraCard is the field set by the base call; a null card leaves the zoom limits and
		// tremble speeds unchanged.
		if (cameraCard != null)
		{
			SpaceCameraBase.ZoomDistanceMin = cameraCard.MinZoom;
			SpaceCameraBase.ZoomDistanceMax = cameraCard.MaxZoom;
			this.SoftTrembleSpeed = cameraCard.SoftTrembleSpeed;
			this.HardTrembleSpeed = cameraCard.HardTrembleSpeed;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// Clamps the shared static zoom into its limits and makes the wanted zoom equal to it, so
		// SmoothDamp starts without a jump.
		if (SpaceCameraBase.ZoomDistance < SpaceCameraBase.ZoomDistanceMin)
			SpaceCameraBase.ZoomDistance = SpaceCameraBase.ZoomDistanceMin;
		else if (SpaceCameraBase.ZoomDistance > SpaceCameraBase.ZoomDistanceMax)
			SpaceCameraBase.ZoomDistance = SpaceCameraBase.ZoomDistanceMax;

		SpaceCameraBase.WantedZoomDistance = SpaceCameraBase.ZoomDistance;

		lastMousePosition = Input.mousePosition;
	}

	private void SetAnimations()
	{
		this.CameraAnimation = GetComponentInChildren<Animation>();

		if(this.CameraAnimation != null)
		{
			this.CameraAnimation.wrapMode = WrapMode.Loop;
			// The hit clip plays once on layer 1, above the looping idle and tremble clips on the
			// default layer, so a hit overlays them.
			this.CameraAnimation["hit"].layer = 1;
			this.CameraAnimation["hit"].wrapMode = WrapMode.Once;
			this.CameraAnimation.Stop();
			this.CameraAnimation.Play("idle");
		}
	}

	private void OrbitingMode()
	{
		Vector2 mousePos = Input.mousePosition;
		// Pixel delta since the previous LateUpdate, which stores lastMousePosition at its end; it
		// is zeroed when the mouse leaves the camera viewport.
		Vector2 mouseDirection = mousePos - lastMousePosition;

		Camera camera = Camera.main;
		Vector3 imgCoordOfMouse = camera.ScreenToViewportPoint(mousePos);
		if (!camera.rect.Contains(imgCoordOfMouse))
		{
			mouseDirection = new Vector2(0, 0);
		}

		Vector3 left = lastCameraRotation * Vector3.left;

		Vector3 flightmodelYAxis = Vector3.up;
		if (AdvancedFlightControls)
		{
			flightmodelYAxis = this.CurrentNewFlightmodelOrbitingYAxis;
		}

		// Vertical drag pitches about the camera's left axis. Horizontal drag yaws about world up,
		// or, with advanced controls, about the camera up captured at mouse-down. For example, a
		// 10-pixel drag at speed 0.2 turns 2 degrees, and the turns accumulate from last frame's
		// rotation.
		Quaternion rotX = Quaternion.AngleAxis(mouseDirection.y * OrbitRotatingSpeed.x, left);
		Quaternion rotY = Quaternion.AngleAxis(mouseDirection.x * OrbitRotatingSpeed.y, flightmodelYAxis);

		Quaternion rotatedRotation = rotY * rotX * lastCameraRotation;
		wantedRotation = rotatedRotation;
	}

	private void ChaseMode()
	{
		// Only this vector's direction matters to LookRotation: the camera faces along the ship's
		// forward, and takes the ship's up as its up only with advanced controls.
		Vector3 kameraUps = ZoomDistance * this.player.Forward;

		if(AdvancedFlightControls)
			this.wantedRotation = Quaternion.LookRotation(kameraUps, this.player.Up);
		else
			this.wantedRotation = Quaternion.LookRotation(kameraUps);

		rotationSmoothTime = FollowSmoothTime;
	}

	private void TargetMode()
	{
		float hoeheUpVector = TargetHeightOffset * (SpaceCameraBase.ZoomDistance / 10.0f);

		//compute target hoeheUpVector
		/*
			(m^2 = p^2 + a^2) - a^2
			p^2 = m^2 - a^2
			p = sqrt(m^2 - a^2)

			 					 -------
			        / |           /       \
			   m   / a     --->  /  target  \
			      /    |         \         /
			     /------         -----------
			        p

		 */
		float hoeheUpVectorSquare = hoeheUpVector * hoeheUpVector;
		float raduisSquare = ZoomDistance * ZoomDistance;

		float temp = raduisSquare - hoeheUpVectorSquare;
		// Computes p = a·d/sqrt(m²−a²) with a the zoom-scaled height, m the zoom and d the
		// ship-to-target distance. For example, a = 6, m = 30, d = 100 give p² = 36·10000/864, so
		// p ≈ 20.4. The camera then aims p below the target.
		float p_square = hoeheUpVectorSquare * Vector3.SqrMagnitude(target.Position - player.Position) / temp;

		Vector3 artificialHoehe = Mathf.Sqrt(p_square) * Vector3.up;
		Vector3 wantedLookPosition = target.Position - artificialHoehe - player.Position;

		if (AdvancedFlightControls)
			this.wantedRotation = Quaternion.LookRotation(wantedLookPosition, (player.Rotation * Vector3.up));
		else
			this.wantedRotation = Quaternion.LookRotation(wantedLookPosition);

		rotationSmoothTime = TargetDirectionSmoothTime;
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		
		player = SpaceLevel.GetLevel().GetPlayerShip();
		target = SpaceLevel.GetLevel().GetPlayerTarget();

		if(player == null)
			return;

		// speichere die eventuell veraenderte Kamera vom letzten Update zwischen
		Quaternion rotation;
		Vector3 position;
		float fov;

		// fetch current zoom level
		float relativeZoomLevel = 0.0f;
		// Zoom as a fraction of the current card's range, so a new card can restore the same
		// fraction; e.g. zoom 25 in 10..40 gives 0.5.
		if (cameraCard != null)
		{
			float deltaZoomLevel = cameraCard.MaxZoom - cameraCard.MinZoom;
			if (!Mathf.Approximately(deltaZoomLevel, 0.0f))
				relativeZoomLevel = Mathf.Clamp01((ZoomDistance - cameraCard.MinZoom) / deltaZoomLevel);
		}

		// On a newly loaded player camera card, the zoom jumps to the card's default when there
		// was no previous card. Otherwise it takes the same fraction of the new range, e.g. 0.5 of
		// 20..60 gives 40.
		if (cameraCard != player.CameraCard && player.CameraCard != null && player.CameraCard.IsLoaded)
		{
			if (cameraCard == null)
				ZoomDistance = player.CameraCard.DefaultZoom;
			else
				// retain current zoom percentage but do animate zooming
				ZoomDistance = relativeZoomLevel * (player.CameraCard.MaxZoom - player.CameraCard.MinZoom) + player.CameraCard.MinZoom;

			cameraCard = player.CameraCard;
			WantedZoomDistance = ZoomDistance;

			SpaceCameraBase.ZoomDistanceMin = cameraCard.MinZoom;
			SpaceCameraBase.ZoomDistanceMax = cameraCard.MaxZoom;

			this.SoftTrembleSpeed = cameraCard.SoftTrembleSpeed;
			this.HardTrembleSpeed = cameraCard.HardTrembleSpeed;
			ChaseMode();
		}
		SpaceCameraBase.ZoomDistance = Mathf.SmoothDamp(ZoomDistance, WantedZoomDistance, ref ZoomDampVelocity, ZoomSmoothTime);

		if (CurrentCameraMode != CameraMode.Nose)
		{
			switch (CurrentCameraMode)
			{
				case CameraMode.Target:
				case CameraMode.Chase:
					useHeightOffset = true;
					break;
				case CameraMode.Free:
					useHeightOffset = false;
					break;
				default:
					break;
			}

			if (orbiting)
			{
				OrbitingMode();
				waitedTime = 0;
			}
			else
			{
				// The rotation target is recomputed only after OrbitDelayTime seconds without
				// orbiting, so after a release the camera holds the orbit rotation that long. Free
				// mode never recomputes it.
				waitedTime += Time.deltaTime;
				if (waitedTime > OrbitDelayTime)
				{
					switch (CurrentCameraMode)
					{
						case CameraMode.Target:
							if (target != null)
								TargetMode();
							else
								ChaseMode();
							break;
						case CameraMode.Chase:
							ChaseMode();
							break;
						default:
							break;
					}
				}
			}

			float zoomRange = ZoomDistanceMax - ZoomDistanceMin;
			// The zoom is normalised by the static limits and becomes 0 when they coincide. For
			// example, limits 10..40 with zoom 25 give 0.5, and a fov of 55 + 10·0.5 = 60 with the
			// defaults.
			float factor = Mathf.Approximately(zoomRange, 0.0f) ? 0.0f : (ZoomDistance - ZoomDistanceMin)/zoomRange;
			fov = minFOV + (maxFOV - minFOV) * factor;

			if (orbiting)
				rotation = wantedRotation;
			else
				rotation = Quaternion.Slerp(lastCameraRotation, wantedRotation, rotationSmoothTime * Time.deltaTime);

			float heightOffset = GetHeightOffset(factor);

			position = rotation * new Vector3(0, heightOffset, -ZoomDistance) + player.Position;

		}
		else
		{   // nose mode
			rotation = player.Rotation;
			Vector3 shiptotalBounds = player.ShipBounds;
			// Places the camera half the ship's z bound ahead of its centre along the ship's
			// rotation, keeping the current field of view.
			float boundz = shiptotalBounds.z/2.0f;
			position = player.Position + (player.Rotation * new Vector3(0, 0, boundz));
			fov = UnityEngine.Camera.main.fieldOfView;
		}

		if (!(currentBehavior is SpaceCameraBehaviorTactical))
		{
			CurrentBehavior.LateUpdate();

			SpaceCameraParameters spaceCameraParameters = CurrentBehavior.CalculateCurrentCameraParameters();

			ApplyCameraParameters(spaceCameraParameters);
		}
		else
		{
			//neue Kamera setzen
			SpaceCameraParameters spaceCameraParameters = new SpaceCameraParameters()
			{
				Fov = fov, 
				CamRotation = rotation, 
				CamPosition = position
			};

			ApplyCameraParameters(spaceCameraParameters);
		}

		// Reads back the applied transform rotation, so the pose actually set becomes the start of
		// the next slerp and orbit.
		lastCameraRotation = transform.rotation;
		lastMousePosition = Input.mousePosition;
		
		UpdateTrembleAnimationState();
	}

	/// <summary>
	/// Checks from the hard threshold down, so any speed above HardTrembleSpeed picks the strong
	/// tremble even if the soft threshold is larger.
	/// </summary>
	private void UpdateTrembleAnimationState()
	{
		//Update des wackelfaktors von der Kamera:
		if (this.player.MovementController.CurrentSpeed > this.HardTrembleSpeed)
		{
			//wackel auf maximum.
			this.CameraAnimation.CrossFade("tremble", FADE_LENGTH);
		}
		else if (this.player.MovementController.CurrentSpeed > this.SoftTrembleSpeed)
		{
			//wackel auf weich
			this.CameraAnimation.CrossFade("softtremble", FADE_LENGTH);
		}
		else
		{
			//wackeln aus
			this.CameraAnimation.CrossFade("idle", FADE_LENGTH);
		}
	}

	private float GetHeightOffset(float zoom) 
	{
		float heightOffset = 0.0f;
		if (useHeightOffset)
		{
			// For example, ship height 20, factor 0.5, ZoomDistanceMin 10 and HeightOffset 2 give
			// 20·0.5/10 + 20·0.2 = 1 + 4 = 5.
			float ship_ = ((player.ShipBounds.y * zoom) / ZoomDistanceMin);
			float offset = player.ShipBounds.y * (HeightOffset / 10.0f);
			heightOffset = ship_ + offset;
		}
		else
		{
			heightOffset = 0.0f;
		}

		if (heightOffset != lastHeightOffset)
		{
			// more dampened for larger ships (min 0.15 to max 1.50) (because diff between size of shuttle and carrier)
			float clampedFactor = Mathf.Clamp(player.ShipBounds.y, 15.0f, 150.0f) / 100.0f;
			heightOffset = Mathf.SmoothDamp(lastHeightOffset, heightOffset, ref heightOffsetDampVelocity, HeightOffsetSmoothTime + clampedFactor);

			lastHeightOffset = heightOffset;
		}

		return heightOffset;
	}

	public override void OnHitted()
	{
		base.OnHitted();
		CameraAnimation.CrossFade("hit");
	}

	private static Vector3 ClampAngles(Vector3 angles, Vector3 minLimit, Vector3 maxLimit)
	{
		Vector3 cl;
		cl.x = ClampAngle(angles.x, minLimit.x, maxLimit.x);
		cl.y = ClampAngle(angles.y, minLimit.y, maxLimit.y);
		cl.z = ClampAngle(angles.z, minLimit.z, maxLimit.z);
		return cl;
	}

	private static float ClampAngle(float angle, float min, float max)
	{
		angle = ClampAngle(angle);
		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>
	/// Adds or subtracts 360 only once, so 200 becomes −160 but 600 stays 240.
	/// </summary>
	private static float ClampAngle(float angle)
	{
		if (angle < -180) angle += 360;
		if (angle > 180) angle -= 360;

		return angle;
	}

	public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		if(mouseKey == KeyCode.Mouse0)
		{
			// Orbit starts only when the press is not over a uGUI element; the current camera up
			// is captured as the yaw axis for advanced controls.
			if (!GUIManager.MouseOverUguiElement)
			{
				this.orbiting = true;
				CurrentNewFlightmodelOrbitingYAxis = transform.rotation * Vector3.up;
			}
		}

		return true;
	}

	public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		if(mouseKey == KeyCode.Mouse0)
		{
			orbiting = false;
		}

		return true;
	}

	public override void OnMouseMove(float2 mousePosition)
	{
		
	}
	#endregion

	#region input state properties
	public override bool HandleMouseInput { get { return true; } }
	public override bool HandleKeyboardInput { get { return true; } }
	public override bool HandleJoystickAxesInput { get { return true; } }
	#endregion
}
