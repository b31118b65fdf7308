/*
 * Shows one ship prefab inside a screen rectangle, using its own camera and a model placed far
 * from the rest of the scene. Update must be called every frame. It requests the prefab from
 * AssetCatalogue. When the request is done, it starts the ModelRequestFulfilled coroutine, which
 * creates the camera and light, instantiates and normalises the model, and waits for its skin.
 * Update also runs the view-restore animation and the automatic spin. StillLoading sets the
 * camera's culling mask to zero, so nothing is drawn while a model or skin is loading. A Delete
 * during loading is deferred through deleteOnLoaded until WaitForSkin finishes.
 */
using System.Collections;
using Unity5AssetHandling;
using UnityEngine;

/// <summary>
/// Renders prefab defined in prefabName variable, onto an area defined by ImgRect.
/// ImgRect is given in screen pixels and converted to the camera's viewport rect
/// </summary>
public class RenderModelToImage
{
    //preset immediately after instantiation
    public string LayerName = string.Empty;
    /// <summary>
    /// Recomputed from LayerName before each request. The light mask and the camera culling mask
    /// both use it, so only objects on this layer appear in the image.
    /// </summary>
    public int layer;

    //optional variables, set later
    public string msg = "waiting for names";
    public GameObject obj;
    private string prefabName = string.Empty;
    private ShipSkinSubstance shipSkinSubstance;
    private ShipSkin shipSkin;
    public string skinName = string.Empty;
    private GameObject cameraObj;
    public Camera camera;

    // Rect of region we apply to this model
    // x, y, width, hight
    public float OutRadiusFactor = 1.2f; //ratio to mesh radius (1.0 = touching sphere edge), 
    /// <summary>
    /// Given in GUI pixels with y measured from the top of the screen. UpdateRect flips it into the
    /// camera's bottom-up viewport space.
    /// </summary>
    public Rect ImgRect = new Rect(0, 0, 320, 240);
    /// <summary>
    /// Degrees per second of spin around the vertical axis through shipViewOffset. Any manual
    /// rotation sets it to zero.
    /// </summary>
    public float autoRotationY = 35.0f;  //driven by RotateModelInDirection and RestoreView
    private Vector3 fModelCenter = new Vector3();
    /// <summary>
    /// Copied from OutRadiusFactor when a model is set up. It is the target of RestoreView and the
    /// reference for the ZoomModel limits.
    /// </summary>
    private float fModelInitialRadiusFactor = 1.1f;

    private bool stillLoading;
    private bool deleteOnLoaded;
    private float fModelRadius;
    /// <summary>
    /// Length in seconds of the RestoreView animation.
    /// </summary>
    private static readonly float ms_restoreViewTimerMax = 1.9f;
    private float fViewRestoreTimer;
    private float fVR_radiusRestoreStep;
    private float fVR_autoRotationRestoreStep;
    /// <summary>
    /// The model, the camera and every rotation pivot sit relative to this point. SetupCamera
    /// places the camera as an offset from it.
    /// </summary>
    private readonly Vector3 shipViewOffset = new Vector3(0, 50000, 0);
    private bool showRust = true;
    private Color rustColor;
	private AssetRequest assetRequest;

    public float RestoreTimer => fViewRestoreTimer;

    /// <summary>
    /// The steps are chosen so that, over ms_restoreViewTimerMax seconds of Update, OutRadiusFactor
    /// goes back to its initial value and autoRotationY climbs from 0 to 35. For example, a factor
    /// of 2.2 with an initial 1.2 gives a step of (1.2-2.2)/1.9 ≈ -0.53 per second.
    /// </summary>
    public void RestoreView()
    {
        fViewRestoreTimer = ms_restoreViewTimerMax;
        fVR_radiusRestoreStep = (fModelInitialRadiusFactor - OutRadiusFactor) / fViewRestoreTimer;
        fVR_autoRotationRestoreStep = 35.0f / fViewRestoreTimer;
        autoRotationY = 0.0f;
        SetupCamera();
    }

    public void Update()
    {
        if (0.0f < fViewRestoreTimer && obj != null)
        {
            // t rises from 0 toward 1 as the timer runs down. Each frame lerps from the current
            // rotation, so the model closes in on the identity rotation faster near the end.
            float t = 1.0f - fViewRestoreTimer / ms_restoreViewTimerMax;
            obj.transform.rotation = Quaternion.Lerp(obj.transform.rotation, new Quaternion(0, 0, 0, 1), t);
            fViewRestoreTimer -= Time.deltaTime;
            autoRotationY += fVR_autoRotationRestoreStep * Time.deltaTime;
            OutRadiusFactor += Time.deltaTime * fVR_radiusRestoreStep;
            SetupCamera();
        }

        // Requests the prefab only once a name and a layer are set, no model exists and nothing is
        // loading.
        if (prefabName != string.Empty && LayerName != string.Empty && obj == null && !StillLoading)
        {
			layer = LayerMask.NameToLayer(LayerName);
			assetRequest = AssetCatalogue.Instance.Request(prefabName + ".prefab", false);
        }
        // This class is not a MonoBehaviour, so its coroutines run on Game.Instance. Clearing
        // assetRequest keeps the same request from being handled twice.
        if (assetRequest != null && assetRequest.IsDone)
        {
            Game.Instance.StartCoroutine(ModelRequestFulfilled(assetRequest));
            assetRequest = null;
        }

        if (obj != null)
        {
            obj.transform.RotateAround(shipViewOffset, new Vector3(0, 1, 0), autoRotationY * Time.deltaTime);
        }
    }

    /// <summary>
    /// Converts the pixel rect to normalized viewport values. For example, on a 1920x1080 screen,
    /// ImgRect (0,0,320,240) gives width 0.167 and height 0.222, and y = 1-0-0.222 = 0.778. That
    /// places the viewport at the top-left corner.
    /// </summary>
    public void UpdateRect()
    {
        if (camera == null)
        {
            return;
        }
        float x = ImgRect.xMin / Screen.width;
        float y = ImgRect.yMin / Screen.height;
        float width = ImgRect.width / Screen.width;
        float height = ImgRect.height / Screen.height;
        y = (1.0f - y) - height;
        camera.rect = new Rect(x, y, width, height);
    }

    public void OnRender()
    {
    }

    /// <summary>
    /// Rotates about the world Y and X axes through shipViewOffset. The angle is not scaled by
    /// deltaTime here, so the caller's dx, dy and rate define the per-call amount.
    /// </summary>
    public void RotateModelInDirection(float dx, float dy, float DegreesPerSecond, bool NeedMousePressed)
    {
        if (!obj)
        {
            return;
        }

        if (NeedMousePressed && !Input.GetMouseButton(0))
        {
            return;
        }

        obj.transform.RotateAround(shipViewOffset, new Vector3(0, 1, 0), -dx * DegreesPerSecond);
        obj.transform.RotateAround(shipViewOffset, new Vector3(1, 0, 0), DegreesPerSecond * dy);

        autoRotationY = 0.0f;
    }

    public void RotateModelByMouse(float2 position, float2 previousPosition, float SpeedFactor, bool NeedMousePressed)
    {
        if (!obj)
        {
            return;
        }

        // Shrinks the rect by 16 px on each side, so drags near the border are ignored. For
        // example, 320x240 at (0,0) becomes 288x208 at (16,16).
        Rect mouseArea = new Rect(ImgRect);
        mouseArea.x += 16;
        mouseArea.y += 16;
        mouseArea.width -= 32;
        mouseArea.height -= 32;

        if (!mouseArea.Contains(new Vector2(position.x, position.y)))
        {
            return;
        }

        if (NeedMousePressed && !Input.GetMouseButton(0))
        {
            return;
        }

        float dx = position.x - previousPosition.x;
        float dy = position.y - previousPosition.y;

        // Tests the sum, so a drag with dx equal to -dy leaves the automatic spin running.
        if (Mathf.Abs(dx + dy) > 0)
        {
            autoRotationY = 0.0f;
        }

        if (dx != 0)
        {
            obj.transform.RotateAround(shipViewOffset, new Vector3(0, 1, 0), -dx * SpeedFactor);
        }
        if (dy != 0)
        {
            obj.transform.RotateAround(shipViewOffset, new Vector3(1, 0, 0), -dy * SpeedFactor);
        }
    }

    /// <summary>
    /// Switching to a different name destroys the current model, then stores the new name so Update
    /// requests it. Passing the same name keeps the model.
    /// </summary>
    public void SetPrefab(string prefabName)
    {
        if (this.prefabName != prefabName)
        {
            DeleteModel();
        }
        this.prefabName = prefabName;
    }

    public void SetSkinnedModel(ShipSystemPaintCard paintCard, bool loadSkin)
    {
        SetPrefab(paintCard.PrefabName);
        SetSkin(paintCard.paintTexture, loadSkin);
    }

    public void SetSkin(string skinName, bool loadSkin)
    {
        // Hides the camera output. Only WaitForSkin sets this back to false, so with loadSkin
        // false it stays hidden until some WaitForSkin run ends.
        StillLoading = true;
        this.skinName = skinName;

        if (shipSkin != null)
            shipSkin.SelectSkin(this.skinName);
        if (shipSkinSubstance != null)
            shipSkinSubstance.SelectSkin(this.skinName, obj.GetComponentsInChildren<Renderer>(), true, true);

        if (loadSkin)
            Game.Instance.StartCoroutine(WaitForSkin());
    }

    /// <summary>
    /// Polls at each end of frame until the skin reports Loaded or DeleteModel clears the
    /// component. It then shows the camera output and carries out any deferred Delete.
    /// </summary>
    private IEnumerator WaitForSkin()
    {
        if (shipSkin != null)
        {
            while (shipSkin != null && !shipSkin.Loaded)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else if (shipSkinSubstance != null)
        {
            while (shipSkinSubstance != null && !shipSkinSubstance.Loaded)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        StillLoading = false;
        if (deleteOnLoaded)
        {
            DeleteModel();
            deleteOnLoaded = false;
        }
    }

    /// <summary>
    /// Uses the ship's world prefab, switches any skin component to its default, and keeps the
    /// output hidden until that skin has loaded.
    /// </summary>
    public void ShowDefaultSkin(HangarShip hangarShip)
    {
        SetPrefab(hangarShip.Card.WorldCard.PrefabName);

        StillLoading = true;
        if (shipSkin != null)
            shipSkin.SwitchToDefaultSkin();
        if (shipSkinSubstance != null)
            shipSkinSubstance.SwitchToDefaultSkin();
        Game.Instance.StartCoroutine(WaitForSkin());
    }

	/// <summary>
	/// Recurses through every descendant, so child meshes are also drawn by the layer-masked
	/// camera.
	/// </summary>
	void SetLayerToAll(GameObject obj, int layer)
	{
		obj.layer = layer;
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			SetLayerToAll(obj.transform.GetChild(i).gameObject, layer);
		}
	}

    private IEnumerator ModelRequestFulfilled(AssetRequest request)
    {
        if (obj)
        {
            yield break;
        }

        StillLoading = true;					// avoid rendering model for couple frames after creating new, empty camera

        if (request.Asset == null)
        {
            msg = "model not loaded!";
            StillLoading = false;
            deleteOnLoaded = false;
            // Also empties prefabName, so the missing prefab is not requested again every frame.
            DeleteModel();
        }
        else
        {
            msg = "model loaded!";
            // Removes any camera left from an earlier model before a new one is created.
            if ((cameraObj != null) || (camera != null))
            {
                DeleteModel();
            }
            cameraObj = new GameObject("shipCam");
            cameraObj.transform.position = shipViewOffset;
            cameraObj.transform.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
            camera = cameraObj.AddComponent<Camera>();
            camera.farClipPlane = 50000.0f;
            // The higher depth makes this camera draw after cameras with lower depth.
            camera.depth = 3;
            camera.fieldOfView = 60;

            UpdateRect();

            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.renderingPath = RenderingPath.Forward;
            camera.nearClipPlane = 0.23f;

            //init light
            Light light = cameraObj.AddComponent<Light>();
            light.type = LightType.Directional;
            light.intensity = 1.0f;
            // The light only affects the model's layer.
            light.cullingMask = 1 << layer;

		    //create a ship
			obj = UnityEngine.Object.Instantiate(request.Asset) as GameObject;
            obj.layer = layer;
            
            BgoUtils.CleanupModelForShopView(obj);

            shipSkin = obj.GetComponent<ShipSkin>();
            shipSkinSubstance = obj.GetComponent<ShipSkinSubstance>();

            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                Material[] materials = renderer.materials;
                foreach (Material material in materials)
                {
                    if (material.HasProperty("_RustColor"))
                    {
                        // Only the last value found is kept. ShowRust later writes that single
                        // color back into every material that has the property.
                        rustColor = material.GetColor("_RustColor");
                        if (!ShowRust)
                        {
                            material.SetColor("_RustColor", Color.clear);
                        }
                    }
                }
            }
            
            SetLayerToAll(obj, layer);

            // Passes false so that WaitForSkin is not started twice. The coroutine below waits for
            // the skin itself.
            SetSkin(skinName, false); // don't load it just yet

            // Must run before SetupCamera, because it sets fModelRadius. SetupCamera does nothing
            // while the radius is zero.
            SetupCameraOnce();

            SetupCamera();

            // now load the skin before we turn camera on
            yield return Game.Instance.StartCoroutine(WaitForSkin());

            if (obj == null)			// WaitForSkin() might call DeleteModel() and set it to null 
            {
                yield break;
            }

            AudioSource[] src = obj.GetComponentsInChildren<AudioSource>();
            foreach(AudioSource value in src)
			{
			    // Silences every audio source on the preview copy.
			    value.Stop();
			    value.volume = 0;
			}
        }
    }

    /// <summary>
    /// Makes two passes over the mesh filters. The first strips colliders and rigidbodies and finds
    /// the largest renderer extent, then scales the model so that extent becomes 4 units. The
    /// second combines the bounds of the visible meshes to centre the model and to take its radius.
    /// </summary>
    private void SetupCameraOnce()
    {
        Vector3 bbox = new Vector3(0, 0, 0);
        float diam = 0;
        MeshFilter[] mf = obj.GetComponentsInChildren<MeshFilter>();
        msg = "meshes: ";
        int counter = 0;

        obj.transform.position = shipViewOffset;

        //make sure all colliders are removed
        if (obj.GetComponent<Collider>() != null)
        {
            UnityEngine.Object.Destroy(obj.GetComponent<Collider>());
        }

        if (obj.GetComponent<Rigidbody>() != null)
        {
            UnityEngine.Object.Destroy(obj.GetComponent<Rigidbody>());
        }

        foreach (MeshFilter meshfilter in mf)
        {
            // exclude stickers as they skew bbox into some artefact size
            // instead use just *meshes* to calculate bbox for radius
            if (meshfilter.name.Contains("sticker"))
                continue;

            if (meshfilter.GetComponent<Rigidbody>() != null)
            {
                meshfilter.GetComponent<Rigidbody>().detectCollisions = false;
            }

            if (meshfilter.GetComponent<Collider>() != null)
            {
                UnityEngine.Object.Destroy(meshfilter.GetComponent<Collider>());
            }

            if (meshfilter.GetComponent<Rigidbody>() != null)
            {
                UnityEngine.Object.Destroy(meshfilter.GetComponent<Rigidbody>());
            }

            if (meshfilter.GetComponent<Renderer>())
            {
                if (diam < meshfilter.GetComponent<Renderer>().bounds.extents.magnitude)
                {
                    diam = meshfilter.GetComponent<Renderer>().bounds.extents.magnitude;
                }
            }
        }

        // For example, a largest extent of 20 gives scl = 5, and then a localScale of 1/5 = 0.2.
        // Extents below 0.1 leave the scale at 1 instead of dividing by almost zero.
        float scl = diam / 4.0f;

        if (diam < 0.1)
        {
            scl = 1.0f;
        }

        scl = 1.0f / scl;
        obj.transform.localScale = new Vector3(scl, scl, scl);

        Vector3 min, max;
        min = new Vector3();
        max = new Vector3();

        int numMC = 0;
        counter = 0;
        diam = 0;
        foreach (MeshFilter meshfilter in mf)
        {
            if (meshfilter.GetComponent<Renderer>())
            {
                // do not show engine meshes they just obsure the artwork
                if (meshfilter.name.Contains("sticker"))
                {
                    counter++;
                    continue;
                }
                
                // Engine meshes stay disabled for the life of this preview and are left out of the
                // bounds.
                if (meshfilter.mesh && meshfilter.mesh.name.Contains("engine"))
                {
                    meshfilter.GetComponent<Renderer>().enabled = false;
                    continue;
                }

                // The first counted mesh seeds min and max. If no mesh qualifies, both stay at
                // zero, the radius becomes 0, and SetupCamera never moves the camera.
                if (numMC == 0)
                {
                    min = meshfilter.GetComponent<Renderer>().bounds.min;
                    max = meshfilter.GetComponent<Renderer>().bounds.max;
                }
                else
                {
                    min.x = Mathf.Min(min.x, meshfilter.GetComponent<Renderer>().bounds.min.x);
                    min.y = Mathf.Min(min.y, meshfilter.GetComponent<Renderer>().bounds.min.y);
                    min.z = Mathf.Min(min.z, meshfilter.GetComponent<Renderer>().bounds.min.z);

                    max.x = Mathf.Max(max.x, meshfilter.GetComponent<Renderer>().bounds.max.x);
                    max.y = Mathf.Max(max.y, meshfilter.GetComponent<Renderer>().bounds.max.y);
                    max.z = Mathf.Max(max.z, meshfilter.GetComponent<Renderer>().bounds.max.z);
                }
                numMC++;
                msg += ", " + meshfilter.name;
            }
        }

        Bounds bboxb = new Bounds();
        bboxb.SetMinMax(min, max);
        diam = bboxb.extents.magnitude;
        bbox = bboxb.center;

        obj.transform.position -= bbox; // center it to the middle of mesh
        obj.transform.position += new Vector3(0.0f, bbox.y, 0.0f); // keep the height advantage represented by bbox.y - camera is from below

        // The radius is half the diagonal of the combined bounds. The current OutRadiusFactor
        // becomes the baseline for zoom and restore.
        fModelRadius = diam;
        fModelCenter = new Vector3(0.0f, 0.0f, 0.0f);
        fModelInitialRadiusFactor = OutRadiusFactor; 
    }

    /// <summary>
    /// The setter rewrites every rust material on the live model. It uses either the stored
    /// rustColor or Color.clear.
    /// </summary>
    public bool ShowRust
    {
        get
        {
            return showRust;
        }
        set
        {
            showRust = value;
            if (obj != null)
            {
                Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
                foreach (Renderer renderer in renderers)
                {
                    Material[] materials = renderer.materials;
                    foreach (Material material in materials)
                    {
                        if (material.HasProperty("_RustColor"))
                        {
                            Color color = showRust ? rustColor : Color.clear;
                            material.SetColor("_RustColor", color);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// StillLoading == true prevents rendering of the camera
    /// </summary>
    public bool StillLoading
    {
        get
        {
            return stillLoading;
        }
        private set
        {
            stillLoading = value;
            if (camera != null)
            {
                // A mask of 0 draws no objects, but the camera still clears its viewport to the
                // solid color.
                camera.cullingMask = stillLoading ? 0 : 1 << layer;
            }
        }
    }

    /// <summary>
    /// Keeps the factor between 0.75x and 5x the initial factor. For example, an initial factor of
    /// 1.2 allows 0.9 to 6.0, and a step past either limit is ignored completely.
    /// </summary>
    public void ZoomModel(float zFactor)
    {
        if (OutRadiusFactor + zFactor < fModelInitialRadiusFactor * 0.75f || OutRadiusFactor + zFactor > 5 * fModelInitialRadiusFactor)
        {
            return;
        }
        OutRadiusFactor += zFactor;
        SetupCamera();
    }

    /// <summary>
    /// Places the camera on the -z side of the model at a distance of radius times factor, looking
    /// along +z under its identity rotation. For example, a radius of 3 and a factor of 1.2 put it
    /// at shipViewOffset + (0,0,-3.6).
    /// </summary>
    private void SetupCamera()
    {
        if (fModelRadius > 0 && cameraObj != null)
        {
            Vector3 cameraPos = fModelCenter;
            cameraPos.z -= fModelRadius * OutRadiusFactor;
            cameraObj.transform.position = shipViewOffset + cameraPos;
        }
    }

    /// <summary>
    /// Destroying the camera object also removes its light. Emptying prefabName stops Update from
    /// requesting the model again until SetPrefab supplies a name.
    /// </summary>
    private void DeleteModel()
    {
        camera = null;
        if (cameraObj != null)
        {
            UnityEngine.Object.Destroy(cameraObj);
        }
        cameraObj = null;

        if (obj != null)
        {
            UnityEngine.Object.Destroy(obj);
        }
        prefabName = string.Empty;
        obj = null;
        shipSkin = null;
        shipSkinSubstance = null;
    }

    /// <summary>
    /// While a load is in progress, the deletion waits for WaitForSkin, so the coroutine never
    /// works on destroyed objects.
    /// </summary>
    public void Delete()
    {
        if (!StillLoading)
        {
            DeleteModel();
        }
        else
        {
            deleteOnLoaded = true;
        }
    }
}
