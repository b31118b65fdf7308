/*
 * Shows one ship prefab inside a GUI panel through its own manually rendered camera, placed at
 * shipViewOffset, and lets the player turn and zoom it. SetPrefab starts an asset request. Update
 * polls that request and, once it is done, starts a coroutine that instantiates the model, applies
 * a skin, moves it onto the avatar layer, waits for the skin to load, then scales and centers it
 * before placing the camera. The camera draws only during Draw on a repaint event, into a viewport
 * derived from the panel rectangle by Reposition. RestoreView animates rotation, position, zoom
 * and idle spin back toward their starting values over 1.9 seconds.
 */
using UnityEngine;
using System.Collections;
using Gui;
using Gui.Common;
using Unity5AssetHandling;

public class ShipView : GuiPanel
{
	/// <summary>
	/// Seconds, since Update subtracts Time.deltaTime from the timer.
	/// </summary>
	const float MS_RESTORE_VIEW_TIMER_MAX	= 1.9f;
	
	public Vector3 shipViewOffset			= new Vector3(0, 50000, 0);
	public bool ShowRust					= true;
	/// <summary>
	/// Camera distance from the model in multiples of fModelRadius. It is reset to 1.3 by each
	/// SetPrefab and kept within limits by ZoomModel.
	/// </summary>
	public float OutRadiusFactor 			= 1.3f;
	
	private string prefabName 				= string.Empty;
	private string skinName					= string.Empty;
	private GameObject obj;
	private ShipSkin shipSkin;
	private ShipSkinSubstance shipSkinSubstance;
	private GameObject cameraObj;
	private Camera camera;
	/// <summary>
	/// Idle spin around world Y in degrees per second. User rotation sets it to 0, and RestoreView
	/// ramps it back to 35.
	/// </summary>
	private float autoRotationY 			= 35.0f;
	/// <summary>
	/// Copied from OutRadiusFactor when a model is set up. Zoom limits and the restore target are
	/// relative to it.
	/// </summary>
	private float fModelInitialRadiusFactor = 1.1f;
	private float fModelRadius				= 0.0f;
	private readonly GuiLabel labelLoading	= new GuiLabel("%$bgo.etc.ship_shop_loading%", Options.FontBGM_BT, 20);
	private readonly GuiImage shipBanner	= new GuiImage();
		
	private float fViewRestoreTimer			= 0;
	private float fVR_radiusRestoreStep 	= 0;
	private float fVR_autoRotationRestoreStep = 0;
	
	private AssetRequest request;
	
	public ShipView()
	{
		InitCamera();
		
		AddChild(labelLoading, Align.MiddleCenter);
		
		AddChild(shipBanner, Align.DownLeft);
	}

	private void InitCamera()
	{
		if (cameraObj != null)
			return;

		cameraObj = InitializeCameraGo();
		
		camera = cameraObj.GetComponent<Camera>();
		
		// Removes the avatar layer from the main camera, so the model is seen only through this
		// view's camera.
		Camera.main.cullingMask &= ~(1 << Gui.Common.AvatarView.layer);

 		Reposition();
	}

	GameObject InitializeCameraGo()
	{
		GameObject cameraGo = new GameObject(GetType() + "Camera");
		cameraGo.transform.position = shipViewOffset;
		cameraGo.transform.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
		
		Camera cameraCamera = cameraGo.AddComponent<Camera>();
		cameraCamera.farClipPlane = 50000;
		cameraCamera.depth = 3;
		cameraCamera.fieldOfView = 60;
		cameraCamera.cullingMask = Gui.Common.AvatarView.GetCullingMask();
		// Clearing only depth lets whatever is already drawn behind the panel show around the
		// model. The disabled camera renders only when Draw calls Render.
		cameraCamera.clearFlags = CameraClearFlags.Depth;
		cameraCamera.enabled = false;
		cameraCamera.renderingPath = RenderingPath.Forward;
		
		// The light is culled to the avatar layer, so only the shown model is lit by it.
		Light light = cameraGo.AddComponent<Light>();
		light.type = LightType.Directional;
		light.intensity = 1;
		light.cullingMask = Gui.Common.AvatarView.GetCullingMask();

		return cameraGo;
	}

	public void SetPrefab(string prefabName)
	{
		SetPrefab(prefabName, false);
	}
	
	public void SetSkinName(string skinName)
	{
		this.skinName = skinName;
	}
	
	public void SetSkin(string skinName, bool isAdvanced)
	{
		// A model may carry ShipSkin, ShipSkinSubstance or both. An empty name falls back to
		// default or advanced respectively, and when both exist skinName ends up as the substance
		// name.
		if(shipSkin != null)
		{
			this.skinName = (string.IsNullOrEmpty(skinName)) ? "default" : skinName;
			shipSkin.SelectSkin(this.skinName);		
		}
		if(shipSkinSubstance != null)
		{
			this.skinName = (string.IsNullOrEmpty(skinName)) ? "advanced" : skinName;
			shipSkinSubstance.SelectSkin(this.skinName, obj.GetComponentsInChildren<Renderer>(), isAdvanced, true);
		}
	}

	public void SetPrefab(string prefabName, bool reload)
	{
		// The same name with reload false does nothing. Otherwise the old model is dropped and a
		// new request replaces any pending one. The name is assigned after DeleteModel because
		// DeleteModel sets it to null.
		if (this.prefabName == prefabName && !reload)
			return;
		
		InitCamera();

		DeleteModel();
		
		this.prefabName = prefabName;
		
		labelLoading.IsRendered = true;
		
		OutRadiusFactor = 1.3f;

		request = AssetCatalogue.Instance.Request(prefabName + ".prefab", false);
	}

	public void RestoreView()
	{
		fViewRestoreTimer = MS_RESTORE_VIEW_TIMER_MAX;
		// Rates spread the change over 1.9 s. With an initial factor of 1.3 and a current factor
		// of 3.2, the radius step is (1.3 - 3.2) / 1.9 = -1 per second. Spin climbs by 35 / 1.9 ≈
		// 18.4 degrees per second from 0 back to 35.
		fVR_radiusRestoreStep = (fModelInitialRadiusFactor - OutRadiusFactor) / fViewRestoreTimer;
		fVR_autoRotationRestoreStep = 35.0f / fViewRestoreTimer;
		autoRotationY = 0;
		
		SetupCamera();
	}
	
	public override void Update()
	{
		base.Update();

		if (request != null && request.IsDone)
		{
			Game.Instance.StartCoroutine(ModelRequestFulfilled(request));
			// Cleared after starting the coroutine, so each finished request is handled once.
			request = null;
		}

		if (obj == null)
			return;

		if (0.0f < fViewRestoreTimer)
		{
			// Progress grows from 0 toward 1, and each frame lerps from the current pose toward
			// the target, so the model settles faster as the timer runs out.
			float progress = 1.0f - fViewRestoreTimer / MS_RESTORE_VIEW_TIMER_MAX;
			obj.transform.rotation = Quaternion.Lerp(obj.transform.rotation, Quaternion.identity, progress);
			obj.transform.position = Vector3.Lerp(obj.transform.position, shipViewOffset, progress);
			fViewRestoreTimer -= Time.deltaTime;
			
			autoRotationY += fVR_autoRotationRestoreStep * Time.deltaTime;
			OutRadiusFactor += Time.deltaTime * fVR_radiusRestoreStep;
			SetupCamera();
		}
		
		// Idle spin runs only once no restore is in progress.
		if (fViewRestoreTimer < 0.01f)
			obj.transform.RotateAround(shipViewOffset, new Vector3(0.0f, 1.0f, 0.0f), autoRotationY * Time.deltaTime);
	}

	public override void Reposition()
	{
		base.Reposition();

		if (camera != null)
		{
			// Converts the panel rectangle, inset one pixel per side, to viewport fractions and
			// flips y, because viewport y grows upward. For example, yMin 101 and height 202 on a
			// 1000-high screen give y 0.1 and h 0.2, and then y = 1 - 0.1 - 0.2 = 0.7.
			float x = (Rect.xMin - 1) / Screen.width;
			float y = (Rect.yMin - 1) / Screen.height;
			float w = (Rect.width - 2) / Screen.width;
			float h = (Rect.height - 2) / Screen.height;

			y = 1 - y - h;

			camera.rect = new Rect(x, y, w, h);
		}
	}

	public override void Draw()
	{
		// Renders on repaint only, before base draws the loading label and banner on top.
		if (camera != null && Event.current.type == EventType.repaint)
			camera.Render();

		base.Draw();
	}

	public void SetShipBanner(int hangarId)
	{
		switch (hangarId)
		{
		// Only hangar 16 has a banner; every other ID gets an empty 0x0 texture.
		case 16:
			shipBanner.Texture = Resources.Load(@"GUI/BuyShip/ShipBanners/BloodAndChrome") as Texture2D;
			break;
		default:
			shipBanner.Texture = new Texture2D(0, 0);
			break;
			
		}
	}

	public void RotateModelInDirection(float dx, float dy, float DegreesPerSecond, bool NeedMousePressed)
	{
		if (!obj)
			return;
		
		if (NeedMousePressed && !Input.GetMouseButton(0))
			return;
		
		// Turns about world Y by -dx and about world X by dy, each scaled by DegreesPerSecond,
		// around the view point, and stops the idle spin.
		obj.transform.RotateAround(shipViewOffset, new Vector3(0.0f, 1.0f, 0.0f), -dx * DegreesPerSecond);
		obj.transform.RotateAround(shipViewOffset, new Vector3(1.0f, 0.0f, 0.0f), DegreesPerSecond * dy);
		
		autoRotationY = 0;
	}
	
	public void RotateModelByMouse(float2 position, float2 previousPosition, float SpeedFactor, bool NeedMousePressed)
	{
		if (!obj)
			return;
		
		if (NeedMousePressed && !Input.GetMouseButton(0))
			return;

		float xDrag = position.x - previousPosition.x;
		float yDrag = position.y - previousPosition.y;
		
		if(Mathf.Abs(xDrag + yDrag) > 0)
			autoRotationY = 0;
		
		if (xDrag != 0)
			obj.transform.RotateAround(shipViewOffset, new Vector3(0.0f, 1.0f, 0.0f), -xDrag * SpeedFactor);
		if (yDrag != 0)
			obj.transform.RotateAround(shipViewOffset, new Vector3(1.0f, 0.0f, 0.0f), -yDrag  * SpeedFactor); 
	}
	
	/// <summary>
	/// Recurses through every descendant, so avatar-layer culling applies to the whole model.
	/// </summary>
	void SetLayerToAll(GameObject obj, int layer)
	{
		obj.layer = layer;
		
		for (int i = 0; i < obj.transform.childCount; ++i)
		{
			SetLayerToAll(obj.transform.GetChild(i).gameObject, layer);
		}
	}
	
	IEnumerator ModelRequestFulfilled(AssetRequest request)
	{
		// Stops if the asset is missing, if prefabName no longer matches the request's asset
		// (after a newer SetPrefab or a DeleteModel), or if the camera was deleted.
		if (request.Asset == null)
			yield break;
		
		if (prefabName + ".prefab" != request.AssetName)
			yield break;

		if (cameraObj == null)
			yield break;
			
		obj = (GameObject) GameObject.Instantiate(request.Asset);
		
		BgoUtils.CleanupModelForShopView(obj);
		
		obj.name = GetType() + "Ship";
		
		shipSkin = obj.GetComponent<ShipSkin>();
		shipSkinSubstance = obj.GetComponent<ShipSkinSubstance>();
		// Hiding rust passes isAdvanced true to the substance skin.
		SetSkin(skinName, !ShowRust);
		
		SetLayerToAll(obj, Gui.Common.AvatarView.layer);

		if (shipSkin != null)
		{
			// Waits a frame at a time until the skin reports Loaded. The null checks end the wait
			// if the component is destroyed meanwhile.
			while (shipSkin != null && !shipSkin.Loaded)
				yield return 0;
		}
		else if (shipSkinSubstance != null)
		{
			while (shipSkinSubstance != null && !shipSkinSubstance.Loaded)
				yield return 0;
		}
		
		// The model may have been deleted while the coroutine was waiting.
		if (obj == null)
			yield break;
		
		foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>())
		{	
			foreach(Material mat in renderer.materials)
			{
				// With ShowRust off, every material that has _RustColor gets it set to clear.
				if(!ShowRust && mat.HasProperty("_RustColor"))
					mat.SetColor("_RustColor", UnityEngine.Color.clear);   
			}
		}
		
		// SetupCameraOnce must run first, because SetupCamera moves the camera only once
		// fModelRadius is above 0.
		SetupCameraOnce();
		SetupCamera();

		AudioSource[] sources = obj.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < sources.Length; ++i)
		{
			sources[i].Stop();
			sources[i].volume = 0;
		}

		labelLoading.IsRendered = false;
	}

	/// <summary>
	/// First pass removes colliders and rigidbodies and finds the largest renderer extent, skipping
	/// meshes named with sticker. The scale brings that extent to 4 units: an extent of 20 gives 1
	/// / (20 / 4) = 0.2, and under 0.1 the scale stays at 1.
	/// </summary>
	void SetupCameraOnce()
	{
		float maxDistance = 0.0f;
		MeshFilter[] meshes = obj.GetComponentsInChildren<MeshFilter>();
		
		obj.transform.position = shipViewOffset;
		if (obj.GetComponent<Collider>() != null)
			UnityEngine.Object.Destroy(obj.GetComponent<Collider>());
		if (obj.GetComponent<Rigidbody>() != null)
			UnityEngine.Object.Destroy(obj.GetComponent<Rigidbody>());
		foreach (MeshFilter mesh in meshes)
		{
			if (mesh.name.Contains("sticker"))
				continue;
			
			if (mesh.GetComponent<Rigidbody>() != null)
				mesh.GetComponent<Rigidbody>().detectCollisions = false;

			if (mesh.GetComponent<Collider>() != null)
				UnityEngine.Object.Destroy(mesh.GetComponent<Collider>());
			if (mesh.GetComponent<Rigidbody>() != null)
				UnityEngine.Object.Destroy(mesh.GetComponent<Rigidbody>());
		
			if (mesh.GetComponent<Renderer>())
			{			
				if (maxDistance < mesh.GetComponent<Renderer>().bounds.extents.magnitude)
				{
					maxDistance = mesh.GetComponent<Renderer>().bounds.extents.magnitude;
				}
			}
		}
		
		float scaleFactor = maxDistance / 4;
		if (maxDistance < 0.1)
			scaleFactor = 1;
		scaleFactor = 1 / scaleFactor;
		
		obj.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
		
		Vector3 boundsMin = new Vector3();
		Vector3 boundsMax = new Vector3();
		int boundsUsageCount = 0;
		
		// Second pass merges renderer bounds after scaling. Meshes whose mesh name contains engine
		// are hidden and left out, and with no renderer counted the bounds stay at zero.
		foreach (MeshFilter mesh in meshes)
		{
			if (mesh.GetComponent<Renderer>())
			{
				if (mesh.name.Contains("sticker"))
					continue;
				
				if (mesh.mesh && mesh.mesh.name.Contains("engine"))
					mesh.GetComponent<Renderer>().enabled = false;
				else
				{
					if (boundsUsageCount == 0)
					{
						boundsMin = mesh.GetComponent<Renderer>().bounds.min;
						boundsMax = mesh.GetComponent<Renderer>().bounds.max;
					}
					else
					{
						boundsMin.x = Mathf.Min(boundsMin.x, mesh.GetComponent<Renderer>().bounds.min.x);
						boundsMin.y = Mathf.Min(boundsMin.y, mesh.GetComponent<Renderer>().bounds.min.y);
						boundsMin.z = Mathf.Min(boundsMin.z, mesh.GetComponent<Renderer>().bounds.min.z);
						boundsMax.x = Mathf.Max(boundsMax.x, mesh.GetComponent<Renderer>().bounds.max.x);
						boundsMax.y = Mathf.Max(boundsMax.y, mesh.GetComponent<Renderer>().bounds.max.y);
						boundsMax.z = Mathf.Max(boundsMax.z, mesh.GetComponent<Renderer>().bounds.max.z);
					}
					boundsUsageCount++;
				}
			}
		}

		Bounds bounds = new Bounds();
		bounds.SetMinMax(boundsMin, boundsMax);

		maxDistance = bounds.extents.magnitude;
		Vector3 center = bounds.center;
		// Net move is minus the bounds center in x and z only, keeping the model's height.
		obj.transform.position -= center;
		obj.transform.position += new Vector3(0, center.y, 0);

		obj.transform.rotation = Quaternion.Euler(0, -90, 0);
		fModelRadius = maxDistance;
		fModelInitialRadiusFactor = OutRadiusFactor;
	}
	
	public void ZoomModel(float zFactor)
	{
		// Rejects a step that would leave 0.75 to 5 times the initial factor. With an initial
		// factor of 1.3 the range is 0.975 to 6.5, so a 0.2 step from 6.4 is refused.
		if (OutRadiusFactor + zFactor < fModelInitialRadiusFactor * 0.75f || 
			OutRadiusFactor + zFactor > fModelInitialRadiusFactor * 5.0f)
			return;

		OutRadiusFactor += zFactor;
		SetupCamera();
	}
	
	void SetupCamera()
	{
		if (fModelRadius > 0.0f)
		{
			Vector3 camPosition = new Vector3(0.0f, 0.0f, 0.0f);
    		// The unrotated camera sits on the -z side of the view point at radius times factor,
    		// looking along +z at the model.
    		camPosition.z -= fModelRadius * OutRadiusFactor;
			cameraObj.transform.position = camPosition + shipViewOffset; 
		}
	}
	
    public override void OnHide()
    {
        base.OnHide();
        // Also removes the camera. A later SetPrefab rebuilds it through InitCamera.
        Delete();
    }

	public void DeleteModel()
	{
		if (obj != null)
		{
			UnityEngine.Object.DestroyObject(obj);
		}

		Game.Instance.StopCoroutine(ModelRequestFulfilled(request));
		
		obj = null;
		shipSkin = null;
		shipSkinSubstance = null;
		
		// A request finishing after this without a new SetPrefab fails the name check in
		// ModelRequestFulfilled. A later SetPrefab with the old name loads again.
		prefabName = null;
	}

	public void Delete()
	{
		DeleteModel();
		if (cameraObj != null)
		{
			UnityEngine.Object.DestroyObject(cameraObj);
			cameraObj = null;
		}
		camera = null;
	}

	public override bool ScrollDown(float2 position)
	{
		// Scrolling is ignored during a restore. Scrolling down moves the camera out by 0.2
		// radius.
		if(fViewRestoreTimer > 0.0f)
			return false;
		
		ZoomModel(0.2f);
		base.ScrollDown (position);
        return true;
	}

	public override bool ScrollUp(float2 position)
	{
		if(fViewRestoreTimer > 0.0f)
			return false;
		
		ZoomModel(-0.2f);
		base.ScrollUp (position);
		return true;
	}
	
	public override bool MouseMove(float2 position, float2 previousPosition)
	{
		// Turns the model 0.3 degrees per pixel of drag, only while the left mouse button is held.
		RotateModelByMouse(position, previousPosition, 0.3f, true);
		
		return base.MouseMove(position, previousPosition);
	}
}
