using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SystemMap3DCameraView : MonoBehaviour, ISystemMap3DView 
{
	/// <summary>
	/// Name of the object where the <see cref="MapCamera"/> script is attached.
	/// </summary>
	public const string MapCameraName = "SystemMap3DCamera (Scene)";
	
	private SystemMap3DManager systemMap3DManager;

	/// <summary>
	/// The camera for the EnvironmentLayer WITHOUT 
	/// the Icon Layer. At the free flying camera 
	/// positon in the game space (FFC). Enabled when 
	/// the Map ist shown of going to the map.
	/// </summary>
	private Camera mapCamera;

	/// <summary>
	/// The Transform attacht to the Camera <see cref="mapCamera"/>.
	/// </summary>
	private Transform mapCameraTransform;

	/// <summary>
	/// The camera for the IconLayer (Local2DIcon)
	/// at the free flying camera (FFC) position in the
	/// game space.
	/// Enabled when the map is show or going the 
	/// map.
	/// </summary>
	private Camera iconCamera;
	
	/// <summary>
	/// camera view setting (e.g. isometric or top)
	/// </summary>
	private SystemMap3D.CameraView cameraViewSetting;
	
	/// <summary>
	/// flip orbit direction depending on the current local rotation
	/// </summary>
	private bool mouseOrbitFlipX;
	
	/// <summary>
	/// Current mouse orbit rotation local (local to goba space y rotation)
	/// </summary>
	private Vector3 mouseOrbitLocalRot;

	/// <summary>
	/// Current mouse orbit rotation global (global y axis)
	/// </summary>
	private float yGlobalRot;

	private ISpaceEntity _focusObject;

	/// <summary>
	/// The object the camera should focus in the 3d system map.
	/// </summary>
	private ISpaceEntity FocusObject
	{
		get { return _focusObject; }
		set
		{
			_focusObject = value;
			_focusObjectChanged = true;
		}
	}

	private SystemMap3DFocusPoint dummyFocusObject;
	private bool _focusObjectChanged;
	private Vector3 _lastFocusPosition;
	/// <summary>
	/// Transition stuff
	/// </summary>
	private Quaternion topViewRot = Quaternion.Euler(90, 0, 0);

	/// <summary>
	/// Deelgate implemention used to handle transition behavior in the update process
	/// </summary>
	private TransitionDelegate transitionHandler = delegate() { };

	/// <summary>
	/// Called to create an instance of SystemMap3DCameraView.
	/// </summary>
	/// <param name="systemMap3DManager"></param>
	/// <returns></returns>
	public static SystemMap3DCameraView Create(SystemMap3DManager systemMap3DManager)
	{
		GameObject managerObject = new GameObject("SectorMap3DCameraView");
		SystemMap3DCameraView systemMap3DCameraView = managerObject.AddComponent<SystemMap3DCameraView>();
		systemMap3DCameraView.Initialize(systemMap3DManager);

		return systemMap3DCameraView;
	}

	/// <summary>
	/// Initialize instance of SystemMap3DCameraView and add it to the newly created GameObject.
	/// </summary>
	/// <param name="systemMap3DManager"></param>
	public void Initialize(SystemMap3DManager systemMap3DManager)
	{
		this.systemMap3DManager = systemMap3DManager;

		SetupCameras();
		SetupTriggerEvents();

		dummyFocusObject = new SystemMap3DFocusPoint();
		dummyFocusObject.Root.name = "3D Sector Map - ArbitraryFocusPoint";
		_focusObject = dummyFocusObject;
		_joystickLookAroundInputs = new JoystickLookAroundInputs();
	}
	
	/// <summary>
	/// Called every frame. Calls the appropriate methods to process user input and if necessary to follow the focus object around in 3d space.
	/// </summary>
	void LateUpdate()
	{
		// Order matters: the transition sets the pose first, follow then adds object movement, and
		// joystick orbit runs last around the updated position.
		transitionHandler();
		FollowObject();
		ProcessJoystickOrbiting();
	}

	/// <summary>
	/// dummy function for transition handler
	/// </summary>
	private void NoTransition()
	{
	}

	/// <summary>
	/// Focus the 3d system map camera on the player's ship.
	/// </summary>
	public void FocusMyShip()
	{
		// get map camera
		Camera mapCamera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();
		// calculate outer radius of detection circle
		float detectionSize = Game.Me.Stats.DetectionOuterRadius * 2.0f;
		// calculate the distance from the object depending on its size
		float fillScreenDistance = CalculateCameraDistanceToFocusObject(mapCamera, detectionSize);
		// get transition data (on the current point)
		TransitionData tData = CreateTransitionData();
		// The transition data is captured now, so the glide always starts from the camera pose at
		// the moment of the call, even if it begins a frame later.
		transitionHandler = delegate() { TravelToObjectUpdate(tData, Game.Me.ActualShip, fillScreenDistance); };
	}

	/// <summary>
	/// Focus the 3d system map camera on a given target object.
	/// </summary>
	/// <param name="target">object to focus</param>
	public void TravelToObject(ISpaceEntity target)
	{
		// if already in transition, return
		if (IsInTransition) 
		{
			return;
		}
		
		// get map camera
		Camera mapCamera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();
		
		// Converts degrees to radians: PI / (180 / fov) equals fov * PI / 180, so a 60 degree
		// field of view gives about 1.047.
		float cameraFov = (Mathf.PI / (180 / mapCamera.fieldOfView )); // Camera FOV as radians
		Vector3 aabb = target.MeshBoundsRaw.extents;
		float maximumRadius = Mathf.Max(aabb.x,aabb.y,aabb.z); // max radius of world aligned axis-aligned bounding box
		float objectScale = maximumRadius * target.Root.lossyScale.z; // object scale depending on outer or size (americans: size ^= grösse)
		// Distance at which a span of four times the object's largest half extent fills the
		// vertical view. Example: 60 degree fov, extent 10, scale 1 gives 4 * 10 / (2 * tan 30°) =
		// 40 / 1.155, about 34.6.
		float goodDistance = 4 * objectScale / (2 * Mathf.Tan(cameraFov/2) );

		// get transition data (on the current point)
		TransitionData tData = CreateTransitionData();
		// Replaces whatever handler was running. The early return above means a focus request made
		// during another transition is dropped rather than queued.
		transitionHandler = delegate() { TravelToObjectUpdate(tData, target, goodDistance); };
	}
	
	/// <summary>
	/// Travel to given object on a straight line from current to target position with easing.
	/// </summary>
	/// <param name="tData">transition data taken on applying the travel to object function</param>
	/// <param name="target">target object to focus</param>
	/// <param name="lookAtDistance">distance from target the camera sets</param>
	private void TravelToObjectUpdate(TransitionData tData, ISpaceEntity target, float lookAtDistance)
	{
		//abort unfinished mission if target / focus is dead or has no game object (monsters normally have not until near)
		if (target.Dead || target.Root == null)
		{
			transitionHandler = NoTransition;
			SetMouseOrbitVariables(MapCamera.transform, MapCamera.transform.forward * lookAtDistance);
			return;
		}
		
		// set LOD distances if an object is in focus
		LODScript lOdScript = target.Root.GetComponentInChildren<LODScript>();
		if (lOdScript != null)
		{
			lOdScript.UpdateDistances();
		}
			
		// calculate the floating point of travel from the start to the target position
		float startTime = tData.StartTime;
		float endTime = Time.realtimeSinceStartup;
		// Uses realtimeSinceStartup, so the glide runs at the same speed when Time.timeScale is
		// changed or zero. Progress reaches 1 after one second.
		float T = endTime - startTime;
		float perc = Mathf.Clamp01(T / 1.0f);
		
		// lerp to the target object (position and rotation)
		Quaternion lookAtRot = Quaternion.LookRotation(tData.InitMapCamRot * Vector3.forward, Vector3.up);
		// The end pose keeps the starting orientation and only slides the camera, so the target
		// ends up centred lookAtDistance in front of it. lookAtRot therefore equals the start
		// rotation.
		Vector3 lookAtPos = target.Position + tData.InitMapCamRot * Vector3.back * lookAtDistance;
		// perc is clamped to 1, so once a second has passed the camera sits on the target and the
		// distance check below ends the glide.
		MapCamera.transform.position = Vector3.Lerp(tData.InitMapCamPos, lookAtPos, EaseOutQuart(0f, 1f, perc));
		MapCamera.transform.rotation = Quaternion.Lerp(tData.InitMapCamRot, lookAtRot, EaseOutQuart(0f, 1f, perc));

		// abort transition if the camera has reached its position
		if ((MapCamera.transform.position - lookAtPos).sqrMagnitude < 0.1f)
		{
			transitionHandler = NoTransition;
			// Hands the reached target to orbit and follow mode. FocusObject's setter flags the
			// change, so FollowObject resets its last position and the camera does not jump.
			SetMouseOrbitVariables(MapCamera.transform, target);
		}
	}
	
	/// <summary>
	/// shows the space map view in the space level and sets camera values.
	/// </summary>
	public void TransitionToMap(SystemMap3D.TransitionMode transitionMode)
	{
		// get main camera values
		Camera mainCamera = Camera.main;
		// set position and rotation to current camera position
		MapCamera.transform.position = mainCamera.transform.position;
		MapCamera.transform.rotation = mainCamera.transform.rotation;
		this.CameraSwitcher.SetActiveCamera(MapCamera, true);
		
		//enable overlay Camera
		EnableOverlayCam(true);
		
		// get transition information
		TransitionData tData = CreateTransitionData();
		
		// select transition method depending on user setting for map camera (isometric / top view)
		switch (cameraViewSetting)
		{
		case SystemMap3D.CameraView.Iso:
			//Check if player is in empty space, we need to go top view then
			if (SpaceLevel.GetLevel().PlayerIsInEmptySpace)
			{
				//disable selected Entity from Me because we are in empty space (outside of the sector)
				systemMap3DManager.WindowView.SetBlinkingMessageText(Gui.Tools.ParseMessage("%$bgo.sector_map.message.combat_zone_left%"));

				transitionHandler = delegate() { TransitionToTopViewUpdate(transitionMode, tData); };
			}
			else
			{
				transitionHandler = delegate() { TransitionToIsoViewUpdate(transitionMode, tData); };				
			}
			break;
		case SystemMap3D.CameraView.Top:
			transitionHandler = delegate() { TransitionToTopViewUpdate(transitionMode, tData); };
			break;
		}

		FacadeFactory.GetInstance().SendMessage(Message.SettingChangedCombatGui, false);
		// Runs the first step immediately, so the map camera is already positioned on the frame it
		// becomes active.
		transitionHandler();
	}

	/// <summary>
	/// Update method which handles the transition process to Iso View
	/// </summary>
	/// <param name="transitionMode">transision mode is instant or with animation/easing</param>
	/// <param name="transitionData">data taken on applying the transition method</param>
	private void TransitionToIsoViewUpdate(SystemMap3D.TransitionMode transitionMode, TransitionData transitionData)
	{
		// transition with easing (<= 1 second)
		Vector3 outerSphereIntersection;
		// find inner intersection (ray starting in sphere at initial point of turning around shooint towards target position
		bool intersecting = BgoUtils.RaySphereIntersection(out outerSphereIntersection, transitionData.InitMapCamPos, transitionData.InitMapCamRot * Vector3.back, Vector3.zero, MaxCamDistFromCenter);
		// Casts a ray backwards from the camera to the sector's bounding sphere. The camera pulls
		// back along its own view direction to that point.
		if (!intersecting)
		{
			Debug.LogWarning("TransitionToIsoViewUpdate(): No intersection with outer sphere found.");
			// Fallback when the ray misses: step back by the ship's half length instead, so the
			// animation still has an end point.
			outerSphereIntersection = transitionData.InitMapCamPos + transitionData.InitMapCamRot * Vector3.back * Game.Me.Ship.MeshBoundsRaw.extents.z;
		}
		
		// calculate the floating point of travel from the start to the target position
		float startTime = transitionData.StartTime;
		float endTime = Time.realtimeSinceStartup;
		float T = endTime - startTime;
		float transitionDuration = 1.0f;
		
		float perc = (T / transitionDuration);
		
		//if transition mode is instant, then do it instantly
		if (transitionMode == SystemMap3D.TransitionMode.Instant)
		{
			//finish transisition
			perc = 1.0f;
		}
		
		// rotate to a position facing the ship
		Vector3 isoViewOuterPoint = transitionData.InitMapCamRot * Vector3.forward;
		Quaternion rotateAroundWithoutOffset = Quaternion.LookRotation(transitionData.InitMapCamRot * new Vector3(isoViewOuterPoint.x, 0, isoViewOuterPoint.z), Vector3.up);
		// SetLookRotation overwrites the rotation built on the line above, so the end rotation
		// only looks along isoViewOuterPoint with the default up vector.
		rotateAroundWithoutOffset.SetLookRotation(isoViewOuterPoint);
		
		// After clamping, perc is always within 0..1, so the range check below always passes.
		perc = Mathf.Clamp01(perc);
		if (perc >= 0f && perc <= 1f)
		{
			// calculate extended range from the target position
			Vector3 transDir = outerSphereIntersection - transitionData.InitMapCamPos;
			MapCamera.transform.position = transitionData.InitMapCamPos + transDir * EaseInOutQuart(0f, 1f, perc);
			MapCamera.transform.rotation = Quaternion.Lerp(transitionData.InitMapCamRot, rotateAroundWithoutOffset, EaseInOutQuart(0f, 1f, perc));
		}
		// abort transition if the camera has reached its position
		if (Math.Abs(perc - 1.0f) < 0.001f)
		{
			transitionHandler = NoTransition;
			// Afterwards the player ship becomes the orbit and follow target.
			SetMouseOrbitVariables(MapCamera.transform, Game.Me.Ship);
			//enable overlay camera, keeps ortogonal
			EnableOverlayCam(true);
		}
	}

	/// <summary>
	/// Update method which handles the transition process to Top View.
	/// </summary>
	/// <param name="transitionMode">instant or animation</param>
	/// <param name="transitionData">data taken on applying the transition method</param>
	private void TransitionToTopViewUpdate(SystemMap3D.TransitionMode transitionMode, TransitionData transitionData)
	{
		// instant transition
		if (transitionMode == SystemMap3D.TransitionMode.Instant)
		{
			MapCamera.transform.position = TopViewPos;
			MapCamera.transform.rotation = topViewRot;
			transitionHandler = NoTransition;
			SetMouseOrbitVariables(MapCamera.transform, Vector3.zero);
			//enable overlay camera, keeps ortogonal
			EnableOverlayCam(true);
			return;
		}
		
		// transition with easing (<= 1 second)
		float startTime = transitionData.StartTime;
		float endTime = Time.realtimeSinceStartup;
		float T = endTime - startTime;
		// The top view animation has two phases. Phase one lasts 0.7 s and swings the camera
		// around the ship at its starting distance. Phase two lasts 1.0 s and moves it to
		// TopViewPos. The total is 1.7 s.
		const float leftTransitionDauration = 0.7f;
		const float rightTransitionDauration = 1.0f;
		
		// first animation part - zoom out
		float leftPerc = (T / (leftTransitionDauration));
		if (leftPerc <= 1.0f)
		{
			// faster ease in condition for leftTransitionDuration
			float leftEasedPerc = EaseOutQuart(0f, 1f, leftPerc);
			// ease in rot diff
			Quaternion idealTopViewRot = Quaternion.LookRotation(Game.Me.Ship.Position - transitionData.InitMapCamPos, transitionData.InitMapCamRot * Vector3.up);
			Quaternion idealTopViewRotDiff = Quaternion.Inverse(idealTopViewRot) * transitionData.InitMapCamRot;
			// ease in distance
			float initCamDistance = transitionData.InitCamDistance;

			Quaternion sysMap3DCamRot = Quaternion.Lerp(idealTopViewRot, topViewRot, leftEasedPerc);
			Quaternion sysMap3DCamRotDiff = Quaternion.Lerp(idealTopViewRotDiff, Quaternion.identity, leftEasedPerc);
			Quaternion rot = sysMap3DCamRot * sysMap3DCamRotDiff;
			// Keeps the starting distance to the ship while the orbit rotation changes.
			Vector3 pos = rot * Vector3.back * initCamDistance + Game.Me.Ship.Position;
	
			MapCamera.transform.position = pos;
			MapCamera.transform.rotation = rot;
			return;
		}
		
		// save last state
		if (transitionData.TransitionPhase == 0)
		{
			transitionData.TransitionPhase = 1;
			transitionData.InitMapCamPos = MapCamera.transform.position;
			transitionData.InitMapCamRot = MapCamera.transform.rotation;
		}
		
		// second animation part - smoothly into final angel
		float rightPerc = (T - leftTransitionDauration) / (rightTransitionDauration);
		if (rightPerc >= 0.0f && rightPerc <= 1.0f)
		{
			float rightEasedPerc = EaseInOutQuart(0f, 1f, rightPerc);
			Vector3 transDir = TopViewPos - transitionData.InitMapCamPos;
			MapCamera.transform.position = transitionData.InitMapCamPos + transDir * rightEasedPerc;
			MapCamera.transform.rotation = Quaternion.Lerp(transitionData.InitMapCamRot, topViewRot, rightEasedPerc);
			return;
		}
		
		// done - set new mouse orbit variables
		transitionHandler = NoTransition;
		SetMouseOrbitVariables(MapCamera.transform, Vector3.zero);
	}
	
	/// <summary>
	/// Update method which handles the transition process from Iso View to Top View
	/// </summary>
	/// <param name="transitionData">data taken on applying the transition method</param>
	private void InmapBackTransitionToTopUpdate(TransitionData transitionData)
	{
		// transition with easing (<= 1 second)
		float startTime = transitionData.StartTime;
		float endTime = Time.realtimeSinceStartup;
		float T = endTime - startTime;
		const float rightTransitionDauration = 1.0f;
		
		// second animation part - smoothly into final angel
		float rightPerc = (T / rightTransitionDauration);
		if (rightPerc >= 0.0f && rightPerc <= 1.0f)
		{
			float rightEasedPerc = EaseOutQuart(0f, 1f, rightPerc);

			Vector3 transDir = TopViewPos - transitionData.InitMapCamPos;

			MapCamera.transform.position = transitionData.InitMapCamPos + transDir * rightEasedPerc;
			MapCamera.transform.rotation = Quaternion.Lerp(transitionData.InitMapCamRot, topViewRot, rightEasedPerc);
			return;
		}
		
		// done - set new mouse orbit variables
		transitionHandler = NoTransition;
		SetMouseOrbitVariables(MapCamera.transform, Vector3.zero);
	}

	/// <summary>
	/// Initialize transition process to the space level from the sector map (start <see cref="TransitionToGameUpdate()"/>).
	/// </summary>
	public void TransitionToGame(SystemMap3D.TransitionMode transitionMode)
	{
		// get transition data
		TransitionData tData = CreateTransitionData();

		transitionHandler = delegate() { TransitionToGameUpdate(transitionMode, tData); };
		// Runs the first step at once, so Instant mode swaps to the flight camera in this call.
		transitionHandler();
	}

	/// <summary>
	/// Method is called when the last phase of the transition from space map to level, after eased camera and before following the ship, is finished.
	/// </summary>
	public void OnTransitionToGameFinished()
	{
		//disable overlay camera to render
		EnableOverlayCam(false);
	}
	
	/// <summary>
	/// Update method handling the transition to the space level from the sector map.
	/// Few animation steps included. 
	/// </summary>
	/// <param name="transitionData">data taken on applying the transition method</param>
	private void TransitionToGameUpdate(SystemMap3D.TransitionMode transitionMode, TransitionData transitionData)
	{
		// transition with easing (<= 1 second)
		float startTime = transitionData.StartTime;
		float endTime = Time.realtimeSinceStartup;
		float T = endTime - startTime;
		const float leftTransitionDauration = 1.0f;
		const float rightTransitionDauration = 0.7f;
		
		// get main camera
		Transform mainCamTrans = UnityEngine.Camera.main.transform;
		// The flight camera pose is read every frame, so the map camera lands on the ship camera
		// even while the ship keeps moving.
		Vector3 initMainCamPos = mainCamTrans.position;
		Quaternion initMainCamRot = mainCamTrans.rotation;
		
		// determine percentages of animation process per frame
		float leftPerc = Mathf.Min(1.0f, T / leftTransitionDauration);
		float rightPerc = (T - leftTransitionDauration) / rightTransitionDauration;
		
		// check if process is finished
		if (rightPerc >= 1.0f || transitionMode == SystemMap3D.TransitionMode.Instant)
		{
			//set camera in level
			this.CameraSwitcher.SetActiveCamera(UnityEngine.Camera.main, true);
			FacadeFactory.GetInstance().SendMessage(Message.ApplyCombatGui);

			transitionHandler = NoTransition;
			
			systemMap3DManager.TransitionToGameFinished();
			return;
		}
		
		// calculate new distance
		Vector3 playerShipPos = Game.Me.Ship.Position;
		// The flight camera's distance to the ship. It becomes the orbit radius for both phases.
		float newDist = (playerShipPos - initMainCamPos).magnitude;
		
		// calculate near clip position
		Vector3 initMainCamNearClipPos = mainCamTrans.position + newDist * mainCamTrans.forward;
		
		// apply animation
		if (transitionData.TransitionPhase == 0)
		{
			// get direction from near clip position to current map camera position
			Vector3 initDirFromClipToMap = (MapCamera.transform.position - initMainCamNearClipPos).normalized * newDist;
			Vector3 targetMapCamPos = initMainCamNearClipPos + initDirFromClipToMap;
			MapCamera.transform.position = Vector3.Lerp(transitionData.InitMapCamPos, targetMapCamPos, EaseOutQuart(0f, 1f, leftPerc));
			
			// apply rotation
			Quaternion lookAtRot = Quaternion.LookRotation((initMainCamNearClipPos - targetMapCamPos).normalized, transitionData.InitMapCamRot * Vector3.up);
			float angleToMove = Quaternion.Angle(transitionData.InitMapCamRot, lookAtRot);
			// Turns by a share of the total angle that grows linearly with leftPerc, while
			// position uses the eased curve.
			MapCamera.transform.rotation = Quaternion.RotateTowards(transitionData.InitMapCamRot, lookAtRot, leftPerc * angleToMove);

			// save transition state
			if (Math.Abs (leftPerc - 1.0f) < 0.001f)
			{
				transitionData.TransitionPhase = 1;
				transitionData.InitMapCamRot = MapCamera.transform.rotation;
				transitionData.InitMapCamPos = MapCamera.transform.position;
			}
		}
		
		if (transitionData.TransitionPhase == 1)
		{
			// animation - smoothly into right position behind ship
			MapCamera.transform.rotation = Quaternion.Lerp(transitionData.InitMapCamRot, initMainCamRot, EaseOutQuart(0f, 1f, rightPerc));
			// Keeps the camera at newDist behind the pivot along its current rotation, so it ends
			// on the flight camera pose when the rotation reaches it.
			MapCamera.transform.position = MapCamera.transform.rotation * Vector3.back * newDist + initMainCamNearClipPos;
		}
	}
	
	/// <summary>
	/// Make sector map camera look at top view again starts method.
	/// </summary>
	public void GoBackToTopView()
	{
		// get transition data
		TransitionData tData = CreateTransitionData();
		// apply method
		transitionHandler = delegate() { InmapBackTransitionToTopUpdate(tData); };
	}

	/// <summary>
	/// Retrieve current camera position/rotation state.
	/// </summary>
	/// <returns>new transition data</returns>
	private TransitionData CreateTransitionData ()
	{
		TransitionData tData = new TransitionData()
		{
			StartTime = Time.realtimeSinceStartup, 
			InitMapCamPos = MapCamera.transform.position, 
			InitMapCamRot = MapCamera.transform.rotation,
			InitCamDistance = (MapCamera.transform.position - Game.Me.Ship.Position).magnitude
		};
		return tData;
	}
	
	/// <summary>
	/// Calculate an ease out quart based value.
	/// </summary>
	/// <param name="start">easing begin value</param>
	/// <param name="end">easing stop value</param>
	/// <param name="val"></param>
	/// <returns>float easing value between start and end</returns>
	float EaseOutQuart (float start, float end, float val) 
	{
		// Ease out quart: 1 - (1 - t)^4, scaled to start..end. Example: t = 0.5 gives 0.9375.
		// Input is expected within 0..1.
		val--;
		end -= start;
		return -end * (val * val * val * val - 1) + start;
	}
	
	/// <summary>
	/// Calculate an ease out quad based value.
	/// </summary>
	/// <param name="start">easing begin value</param>
	/// <param name="end"></param>
	/// <param name="val"></param>
	/// <returns></returns>
	float EaseOutQuad (float start, float end, float val) 
	{
		end -= start;
		return -end * val * (val - 2) + start;
	}
	
	/// <summary>
	/// Calculate an ease in out quart based value.
	/// </summary>
	/// <param name="start">easing begin value</param>
	/// <param name="end">easing stop value</param>
	/// <param name="val"></param>
	/// <returns></returns>
	float EaseInOutQuart (float start, float end, float val) 
	{
		// First half t^4 * 8, second half mirrored. Example: t = 0.25 gives 0.03125, t = 0.5 gives
		// 0.5, t = 1 gives 1.
		val /= .5f;
		end -= start;
		if (val < 1) return end/2 * val * val * val * val + start;
		val -= 2;
		return -end/2 * (val * val * val * val - 2) + start;
	}
	
	/// <summary>
	/// Calculate an ease out exp based value.
	/// </summary>
	/// <param name="start">easing begin value</param>
	/// <param name="end">easing stop value</param>
	/// <param name="val"></param>
	/// <returns></returns>
	float EaseOutExpo (float start, float end, float val) 
	{
		end -= start;
		return end * (-Mathf.Pow(2, -10 * val/1) + 1) + start;
	}
	
	/// <summary>
	/// Calculate an ease out circ based value.
	/// </summary>
	/// <param name="start">easing begin value</param>
	/// <param name="end">easing stop value</param>
	/// <param name="val"></param>
	/// <returns></returns>
	float EaseOutCirc (float start, float end, float val) 
	{
		val--;
		end -= start;
		return end * Mathf.Sqrt(1 - val * val) + start;
	}

	/// <summary>
	/// Access to game level camera switcher
	/// </summary>
	private CameraSwitcher CameraSwitcher
	{
		get { return GameLevel.Instance.cameraSwitcher; }
	}
	
	/// <summary>
	/// Indicate if camera is in transition used currently or not.
	/// </summary>
	private bool IsInTransition
	{
		// Compares against the NoTransition method group, so only handlers set to NoTransition
		// count as idle. Any other delegate, including an empty one, counts as a running
		// transition.
		get { return transitionHandler != NoTransition; }
	}
	
	/// <summary>
	/// Set mouse orbit variables. Create the rotation variables on the current map camera rotation.
	/// </summary>
	/// <param name="cameraTransform">map cameras transform</param>
	/// <param name="focusPosition">new camera focus position</param>
	private void SetMouseOrbitVariables(Transform cameraTransform, Vector3 focusPosition)
	{
		SwitchToDummyFocusObject(focusPosition);
		SetMouseOrbitVariables(cameraTransform, dummyFocusObject);
	}

	/// <summary>
	/// Set mouse orbit variables. Create the rotation variables on the current map camera rotation.
	/// </summary>
	/// <param name="cameraTransform">map cameras transform</param>
	/// <param name="newFocusObject">new camera focus object</param>
	private void SetMouseOrbitVariables(Transform cameraTransform, ISpaceEntity newFocusObject)
	{
		yGlobalRot = cameraTransform.rotation.eulerAngles.y;
		// Splits the rotation into a yaw around global Y and the remainder relative to the 90
		// degree top rotation. ProcessOrbiting rebuilds the rotation in this same order.
		Quaternion localRot = Quaternion.Inverse(Quaternion.Euler(0f, yGlobalRot, 0f) * topViewRot) * cameraTransform.rotation;
		mouseOrbitLocalRot = localRot.eulerAngles;
		// A local Y of 180 means the frame is upside down, so vertical drag must be inverted to
		// keep its direction on screen.
		mouseOrbitFlipX = Math.Abs(mouseOrbitLocalRot.y - 180f) < 0.1f;
		FocusObject = newFocusObject;
	}

	/// <summary>
	/// Process the user input for zooming.
	/// </summary>
	/// <param name="scrollDelta">scrollDelta parameter of the event data when OnScroll gets called</param>
	private void ProcessZooming (Vector2 scrollDelta)
	{
		// if process is busy or transition take place, return
		if (!IsInputAllowed) 
		{
			return;
		}

		// calculate zoom rate by the direction of the mouse scroll
		int zoomRate = 0;
		float scrollY = scrollDelta.y;
		if (scrollY < 0.0f) 
		{
			// Base zoom step of 500 units per scroll notch. No scroll gives 0, so a zero step is
			// still passed to Zoom.
			zoomRate = -500;
		}
		else if (scrollY > 0.0f) 
		{
			zoomRate = 500;
		}

		if (IsCameraFocusingAnObject && FocusObject.Root.transform != null)
		{
			// calculate relative size of focused object and size of zoom step
			// this allows a more accurate zooming
			float focusObjDist = (MapCamera.transform.position - FocusObject.Position).magnitude;
			// The clamp keeps the sine argument between 0.01 and about pi/2, so the factor rises
			// from about 0.01 to 1. Close to the object the steps shrink.
			float distFactor = Mathf.Clamp(0.78500003936391870604700051979041e-3f * focusObjDist, 0.01f, 1.57f);
			float newZoomRate = Mathf.Sin(distFactor);
			zoomRate = (int)(zoomRate * newZoomRate);

			// calculate size of focused object
			float objSize = FocusObject.MeshBoundsRaw.extents.z * 3f * FocusObject.Root.transform.lossyScale.z;
			// Caps the step so the camera never moves closer than three half depths of the focused
			// object.
			zoomRate = (int)Mathf.Min(focusObjDist - objSize, zoomRate);
		}

		// zoom
		Zoom(zoomRate);
	}

	/// <summary>
	/// Process the user input for orbiting around the focus object.
	/// </summary>
	/// <param name="delta">parameter of the event data when OnDrag gets called</param>
	private void ProcessOrbiting(Vector2 delta)
	{
		// if process is busy or transition takes place, return
		if (!IsInputAllowed)
		{
			return;
		}

		// modify mouse orbit variables
		yGlobalRot += (delta.x) * 0.25f;
		mouseOrbitLocalRot.x -= (delta.y) * 0.25f * (mouseOrbitFlipX ? -1f : 1f);

		if (cameraViewSetting == SystemMap3D.CameraView.Top)
		{
			// inverse rotation for top view on inverted y axis
			if (mouseOrbitLocalRot.x > 180)
			{
				// Wraps to a signed angle before clamping, so 350 becomes -10 and is not clamped
				// to 0.
				mouseOrbitLocalRot.x -= 360;
			}
			// restrict local x rotation
			mouseOrbitLocalRot.x = Mathf.Clamp(mouseOrbitLocalRot.x, -180f, 0f);
		}

		// update camera rotation
		MapCamera.transform.rotation = Quaternion.Euler(0f, yGlobalRot, 0f) * topViewRot * Quaternion.Euler(mouseOrbitLocalRot);

		// update camera's position (rotate about focus object)
		Vector3 focusObjectPosition = FocusObject.Position;
		// Keeps the current distance to the focus point and places the camera behind it along the
		// new forward direction.
		MapCamera.transform.position = focusObjectPosition + (MapCamera.transform.position - focusObjectPosition).magnitude * -MapCamera.transform.forward;
	}

	/// <summary>
	/// Set new focus object to dummy.
	/// </summary>
	/// <param name="newPosition">new dummy position</param>
	private void SwitchToDummyFocusObject(Vector3 newPosition)
	{
		dummyFocusObject.Position = newPosition;
		FocusObject = dummyFocusObject;
	}

	/// <summary>
	/// Process the user input for panning (lateral movement in x and y direction).
	/// </summary>
	/// <param name="delta">parameter of the event data when OnDrag gets called</param>
	private void ProcessLateralMovement(Vector2 delta)
	{
		// switch out the focus object to a dummy focus point if necessary
		if (FocusObject != dummyFocusObject)
		{
			// Panning detaches from a followed object and continues with a free point at its
			// position.
			SwitchToDummyFocusObject(FocusObject.Position);
		}

		// move camera + dummy
		const float panningSpeed = -20f;
		// Negative, so the scene follows the drag direction. Each pixel moves 20 units.
		Vector3 offsetX = panningSpeed * delta.x * MapCamera.transform.right;
		Vector3 offsetY = panningSpeed * delta.y * MapCamera.transform.up;
		Vector3 newPosOffsetFromOldPos = offsetX + offsetY;
		MapCamera.transform.position += newPosOffsetFromOldPos;
		// The pivot moves with the camera, so later orbiting keeps the same radius.
		dummyFocusObject.Position += newPosOffsetFromOldPos;
	}

	/// <summary>
	/// Returns true if user input is currently allowed. A transition might be going on or the sector map is not opened for example.
	/// </summary>
	private bool IsInputAllowed
	{
		get
		{
			return systemMap3DManager.IsSectorMapShown && !IsInTransition;
		}
	}

	/// <summary>
	/// Returns true if the camera is currently focusing an object and not just a dummy point.
	/// </summary>
	private bool IsCameraFocusingAnObject
	{
		get
		{
			return FocusObject != dummyFocusObject;
		}
	}

	/// <summary>
	/// Move forwards / backwards along the map camera's forward vector in space.
	/// </summary>
	/// <param name="meters">amount of meters to move forwards</param>
	private void Zoom(int meters)
	{
		// get current position
		Vector3 curPos = MapCamera.transform.position;
		// calculate new position
		Vector3 offset = MapCamera.transform.forward * meters;
		Vector3 tarPos = offset + MapCamera.transform.position;
		// check if the target is outside and the user wants to zoom in or if the camera is about to go through the target
		bool validMove = tarPos.magnitude < MaxCamDistFromCenter * 1.33f || tarPos.magnitude < curPos.magnitude;
		if (!validMove)
		{
			return;
		}
		// actually move camera
		MapCamera.transform.position = tarPos;
		Vector3 focusObjPos = _focusObject.Position;
		// After the move, a focus that is not in front of the camera has been passed, so the pivot
		// is reset to the camera's new position.
		bool shouldSwitchToDummy = Vector3.Dot(focusObjPos - tarPos, MapCamera.transform.forward) > 0;
		if (!shouldSwitchToDummy)
		{
			SwitchToDummyFocusObject(tarPos);
		}
	}

	private float _sectorSize;

	/// <summary>
	/// Set sector size used for determination of max cam distance.
	/// </summary>
	/// <param name="largestSideOfBox">sector size in meters</param>
	public void SetSectorSize(float largestSideOfBox)
	{
		_sectorSize = largestSideOfBox;
	}

	/// <summary>
	/// Captures max cam distance from center of sector (not outside) depending on sector size.
	/// 
	/// maxDist calc:
	/// 1 * fov = atan( (size/2)  / dist) on aKathethe / gegKathethe
	/// = dist * tan * fov = size/2
	/// = dist = size  / (2 * tan (fov*1)) 
	/// = dist = size / (2 * tan (radfov/2) )
	/// </summary>
	private float MaxCamDistFromCenter
	{
		get
		{
			Camera mapCamera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();
			float radFov = (Mathf.PI / (180 / mapCamera.fieldOfView)); // fov in deg to rad can be done by PI/180= factor * fov to get radFov
			float largestSideOfBox = _sectorSize;
			// Distance at which a span of the sector size fills the vertical view. Example: size
			// 1000 at 60 degrees gives 1000 / 1.155, about 866, then about 953 with the 1.1
			// margin.
			float maxDistFromCenter = largestSideOfBox / (2 * Mathf.Tan(radFov / 2));
			float zoomOutFactor = 1.1f; // maxDest calc leaves some space to outher bouns
			float maxCamDistFromCenter = maxDistFromCenter * zoomOutFactor;
			return maxCamDistFromCenter;
		}
	}
	
	/// <summary>
	/// Returns the camera position for the top view used in the sector map.
	/// </summary>
	private Vector3 TopViewPos
	{
		get
		{
			// Directly above the sector centre at the maximum distance. This matches topViewRot
			// looking straight down.
			return new Vector3(0f, MaxCamDistFromCenter, 0);
		}
	}
	
	/// <summary>
	/// Apply a user setting. Implementation of ISystemMap3DView interface.
	/// </summary>
	/// <param name="setting"></param>
	/// <param name="data"></param>
	public void ApplySetting (UserSetting setting, object data)
	{
		switch (setting)
		{
		case UserSetting.SystemMap3DCameraView:
			cameraViewSetting = (SystemMap3D.CameraView)data;
			break;
		}
	}

	/// <summary>
	/// Camera with EnvironmentLayer (without IconLayer) placed at FFC (Free Flying Camera).
	/// The camera that is sometimes used in gamespace. 
	/// Rendered with <see cref="IconCamera"/> at the same place if the 
	/// map is shown.
	/// </summary>
	private void SetupCameras ()
	{
		// create, load and set object name
		GameObject mapCamera = Resources.Load<GameObject>("Cameras/" + MapCameraName);
		// The loaded prefab is replaced by its scene instance. Only the instance is renamed and
		// parented.
		mapCamera = (GameObject) Instantiate(mapCamera);
		mapCamera.name = MapCameraName;
		mapCamera.transform.parent = this.transform;

		// set MapCamera and MapCameraTransform properties
		this.mapCamera = mapCamera.GetComponent<Camera>();
		this.mapCameraTransform = mapCamera.transform;

		// create, load and set object name
		GameObject iconCamera = Resources.Load<GameObject>("Cameras/SystemMap3DCamera (Icons)");
		iconCamera = (GameObject) Instantiate(iconCamera);
		// The icon camera is parented to the map camera, so it follows every map camera move
		// without separate updates.
		iconCamera.transform.parent = mapCamera.transform;
		
		//create and enable icon camera to render icon layer at camera position
		this.iconCamera = iconCamera.GetComponent<Camera>();
        
		SpaceLevel.GetLevel().cameraSwitcher.AddAdditionalCamera(MapCamera);
		SpaceLevel.GetLevel().cameraSwitcher.AddAdditionalCamera(IconCamera);
	}
	
	/// <summary>
	/// Cameras (overlay and 3d) of the map are disabled with use of this method.
	/// </summary>
	public void DisableAllCameras()
	{
		EnableOverlayCam(false);
		MapCamera.enabled = false;
	}
	
	/// <summary>
	/// Turn rendering of overlay camera off and on.
	/// </summary>
	/// <param name="enable"></param>
	private void EnableOverlayCam(bool enable)
	{
		IconCamera.enabled = enable;
		// Copies the field of view, so the icon overlay lines up with the 3D view.
		IconCamera.fieldOfView = MapCamera.fieldOfView;
	}
	
	/// <summary>
	/// Called when the focused object moves around in the level space to keep up with it.
	/// </summary>
	private void FollowObject()
	{
		// if not focusing an object, return
		if (!IsCameraFocusingAnObject)
		{
			return;
		}

		// only follow the target if not in transition
		if (transitionHandler != NoTransition)
		{
			return;
		}

		// update last focus position
		if (_focusObjectChanged)
		{
			_focusObjectChanged = false;
			_lastFocusPosition = _focusObject.Position;
		}

		// stop following the target if it has left the dradis range
		if (!systemMap3DManager.IconView.IsTargetInDradis(_focusObject))
		{
			SwitchToDummyFocusObject(_focusObject.Position);
			systemMap3DManager.WindowView.SetBlinkingMessageText(Gui.Tools.ParseMessage("%$bgo.sector_map.message.chased_target_left%"));

		}

		// change to dummy focus object at the last target's position
		if (_focusObject.Dead)
		{
			SwitchToDummyFocusObject(_focusObject.Position);
		}
	
		// follow focused object around
		Vector3 focusPosDelta = _focusObject.Position - _lastFocusPosition;
		// The camera moves by the object's displacement since the last frame, keeping its relative
		// offset and orientation.
		_lastFocusPosition = _focusObject.Position;
		if (MapCamera != null) // on jump level level transition happens and camera may be destroyed => null
		{
			MapCamera.transform.position += focusPosDelta;
		}
	}
	
	/// <summary>
	/// Calculates the distance of the camera to the given <paramref name="objectSize"/> so that it occupies the whole screen.
	/// </summary>
	/// <param name="cam">camera where the object is visibly in</param>
	/// <param name="objectSize">size of the object to calculate fit screen distance for</param>
	/// <returns></returns>
	private float CalculateCameraDistanceToFocusObject(Camera cam, float objectSize)
	{
		var cameraFov = (Mathf.PI / (180 / cam.fieldOfView)); // Camera FOV as radians
		var aabb = objectSize;
		var distance = aabb / (2 * Mathf.Tan(cameraFov / 2));
		return distance;
	}

	/// <summary>
	/// Setup specific events and member functions for the 3d system map's camera control.
	/// </summary>
	private void SetupTriggerEvents()
	{
		// add a delegate / callback for pointer down events
		// this events are fired when clicking on / dragging the screen
		UnityAction<BaseEventData> mouseDragEvent = delegate (BaseEventData eventData)
		{
			// Drag and Scroll entries are fired with PointerEventData, so the cast holds for these
			// trigger types.
			PointerEventData pointerEventData = (PointerEventData) eventData;
			// check if a left mouse button press happend
			if (pointerEventData.button == PointerEventData.InputButton.Left)
			{
				ProcessOrbiting(pointerEventData.delta);
			}
			// check if a right mouse button press happend
			if (pointerEventData.button == PointerEventData.InputButton.Middle)
			{
				ProcessLateralMovement(pointerEventData.delta);
			}
		};
		AddTriggerEvent(EventTriggerType.Drag, mouseDragEvent);

		// add a delegate / callback for scroll wheel events
		UnityAction<BaseEventData> mouseScrollEvent = delegate (BaseEventData eventData)
		{
			PointerEventData pointerEventData = (PointerEventData) eventData;
			ProcessZooming(pointerEventData.scrollDelta);
		};
		AddTriggerEvent(EventTriggerType.Scroll, mouseScrollEvent);
	}
	
	/// <summary>
	/// Adds a trigger event / member function for the given trigger type. Needs to be invoked prior to any mouse input 
	/// a user makes on the 3d system map. 
	/// </summary>
	/// <param name="triggerType">type of mouse event to look for</param>
	/// <param name="call">delegate / function to invoke when the given mouse event is triggered</param>
	private void AddTriggerEvent(UnityEngine.EventSystems.EventTriggerType triggerType, UnityAction<BaseEventData> call)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = triggerType;
		entry.callback = new EventTrigger.TriggerEvent();
		entry.callback.AddListener(call);
		// Entries go onto the map window's trigger, so only input over that area drives the
		// camera.
		systemMap3DManager.WindowView.Nav3DAreaEventTrigger.triggers.Add(entry);
	}

	public void Destroy()
	{
	}
	
	/// <summary>
	/// Indicate if this instance is used to render the target.
	/// </summary>
	public bool IsRendered { get; set; }

	/// <summary>
	/// Returns map's Camera with EnvironmentLayer. 3D camera.
	/// </summary>
	public Camera MapCamera
	{
		get
		{
			return mapCamera;
		}
	}

	/// <summary>
	/// Returns map's Camera with <see cref="SystemMap2D.Local2DIcon"/>
	/// Without EnvironmentLayer. Orthogonal Overlay Camera applied in sector map.
	/// </summary>
	public Camera IconCamera
	{
		get
		{
			return iconCamera;
		}
	}

	/// <summary>
	/// Returns <see cref="SystemMap2DCameraView.MapCamera"/> Transform
	/// </summary>
	public Transform MapCameraTransform
	{
		get
		{
			return mapCameraTransform;
		}
	}

	#region joystick input (for r-joystick look around)
	/// <summary>
	/// stores mouse drag deltas
	/// also feeds the stored mouse input values via joystick inputs
	/// </summary>
	private JoystickLookAroundInputs _joystickLookAroundInputs;

	/// <summary>
	/// Electronic Joystick callback
	/// </summary>
	/// <param name="triggerCode">button code</param>
	/// <param name="modifierCode">modifier code</param>
	/// <param name="action">joystick action</param>
	/// <param name="magnitude">magnitude value -1.0f - 1.0f</param>
	/// <param name="delta">delta time</param>
	/// <param name="isAxisInverted">indicates if axis needs to be inverted</param>
	public void OnJoystickLookInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
	{
		#region ignore joystick deadzone
		// Inputs inside the dead zone are stored as zero, so the previous value does not keep
		// orbiting the camera.
		if (Mathf.Abs(magnitude) < JoystickSetup.DeadZone)
		{
			magnitude = 0.0f;
		}
		#endregion
		
		_joystickLookAroundInputs.UpdateInputValue(action, magnitude);
	}

	/// <summary>
	/// applies joystick look around input
	/// </summary>
	private void ProcessJoystickOrbiting()
	{
		Vector2 lookInputs = _joystickLookAroundInputs.GetLookInputs();
		
		// Note: for special reasons, invert the y axis input
		// here in order to let the camera rotate according to
		// the drag interface of the mouse (See: ProcessOrbiting)
		lookInputs.y = -lookInputs.y;
		
		// Doubles the stick value into pixel-like drag units. Because this runs every frame, orbit
		// speed depends on frame rate.
		ProcessOrbiting(lookInputs * 2.0f);
	}
	#endregion

	/// <summary>
	/// Camera state taken when a transition starts.
	/// </summary>
	private class TransitionData
	{
		public float StartTime;
		public Vector3 InitMapCamPos;
		public Quaternion InitMapCamRot;
		public float InitCamDistance;
		/// <summary>
		/// 0 is the first animation phase and 1 the second. The handlers switch it once and never
		/// reset it.
		/// </summary>
		public int TransitionPhase;
	}

	/// <summary>
	/// Handler invoked every frame to drive the current transition.
	/// </summary>
	private delegate void TransitionDelegate();
}
