/*
 * Builds a sector editing scene in Unity from stored sector data and gives it a small on-screen
 * control panel. Start creates the Game, records this component as the static instance and finds
 * the main camera. It then runs a coroutine that, when needed, waits for the asset catalogue and
 * localisation before calling CreateEnvironment. CreateEnvironment fills static ContentDB lookup
 * tables (only while they are still null, so later loads reuse them) and loads the sector numbered
 * CurrentSectorLoaded through SectorIO. It then builds or reparents each kind of sector object
 * under a named root GameObject. OnGUI toggles area gizmos and cycles cameras through the static
 * camera helpers, which look for a CoolCamera on each camera or on its parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BsgoEditor;
using System;

public class EditorLevel : MonoBehaviour
{
	protected BsgoEditor.GUI.EditorGUIManager guiManager;

	public EditorGalaxyMap galaxyMap;

	public static string cylonProgressionPointName = "_CylonProgressionPoints";
	public static string colonialProgressionPointName = "_ColonialProgressionPoints";
	// number of currently loaded sector
	public static int CurrentSectorLoaded = 0;
	/// <summary>
	/// Set by CreateEnvironment; OnGUI shows the sector label only once it is non-null. Most Create
	/// methods empty its lists after using them, so after loading it no longer lists the objects
	/// that were built.
	/// </summary>
	public static Loaders.JSectorDescription desc;

	// scene content
	public GameObject boundBox;
	public GameObject testShip;
	public GameObject decorationCollector;
	public GameObject cargoLoots;
	public GameObject powerupRespawnPoint;
	public GameObject triggerPoint;
	public GameObject staticMobRespawnPoint;
	public GameObject randomMobRespawnPoint;
	public GameObject startingPointCylons;
	public GameObject startingPointCylonOutpost;
	public GameObject startingPointColonials;
	public GameObject startingPointColonialOutpost;
	public GameObject cruisersSP;
	public GameObject convoyPointsParent;
	public GameObject wayPointsParent;
	public GameObject dotPoint;
	public GameObject asteroidsParent;
	public GameObject planetoidsParent;
	public GameObject eventObjectsParent;
	public GameObject eventVolumesParent;
	public GameObject cargoPickups;
	public GameObject cargoDropoffs;
	public GameObject cylonProgressionRootPoint;
	public GameObject colonialProgressionRootPoint;
	public GameObject sectorEvents;

	/// <summary>
	/// Keyed by world card Id; null until the first CreateEnvironment call, and static, so the
	/// tables outlive this component.
	/// </summary>
	public static Dictionary<string, Loaders.JWorldCard>    asteroidTypes = null;
	public static Dictionary<string, Loaders.JWorldCard>    planetoidTypes = null;
	public static string[] asteroidFamilies = { "asteroid_1", "asteroid_2", "asteroid_3" };
	public static string[] asteroidVariants = { "1", "2", "3", "4", "5" };
	public static Dictionary<string, Loaders.JWorldCard>	decorationsTypes = null;
	public static Dictionary<string, Loaders.JWorldCard>    eventObjectTypes = null;

	public static Dictionary<string, Loaders.JWorldCard> eventVolumeTypes = null;

	// mob name strings
	public static string[] allEnemyStrings = null;
	public static string[] allMobsStrings = null;
	public static string[] allBonusStrings = null;
	public static Dictionary<string, Loaders.JWorldCard> planetCards = null;
	public static Dictionary<string, Loaders.JWorldCard> cargoDropOffCards = null;
	public static string[] planetTypes = null;
	public static string[] allDotAreas = null;

	public static string[] lootRespawnPoints = null;
	public static string[] powerups = null;
	public static string[] allCargoPickups = null;
	public static string[] allCargoDropoffs = null;
	Camera mainCamera;
	bool hideUi = false;
	/// <summary>
	/// Assigned in Start, so GetInstance returns null before any EditorLevel has started.
	/// </summary>
	static EditorLevel instance;

	public static EditorLevel GetInstance ()
	{
		return instance;
	}

	SectorIO sectorIO;
	/// <summary>
	/// Creates the SectorIO lazily on first request and returns the same object afterwards.
	/// </summary>
	public SectorIO GetSectorIO()
	{
		if (sectorIO == null)
			sectorIO = new SectorIO();
		return sectorIO;
	}

	// Use this for initialization
	public void Start()
	{

		// Turns the LOD system off before any sector object is built.
		LODScript.LodSystemEnabled = false;

		// Resets to 0 on every Start, so each start loads sector 0.
		CurrentSectorLoaded = 0;

		Game.Create();
		instance = this;

		// Falls back to the first Camera under the object tagged "MainCamera", including inactive
		// ones, when Camera.main finds none.
		mainCamera = Camera.main ??
			GameObject.FindGameObjectWithTag("MainCamera")
				.GetComponentsInChildren<Camera>(true)[0];

		StartCoroutine(Preload());
	}

	/// <summary>
	/// Loads only when the asset catalogue is not ready: it switches to local files, waits one
	/// frame at a time until the map is ready, then waits for localisation and sets
	/// Game.IsLocaLoaded. If the catalogue is already ready, both steps are skipped and
	/// CreateEnvironment runs at once.
	/// </summary>
	IEnumerator Preload()
	{
		if (!Unity5AssetHandling.AssetCatalogue.Instance.IsReady)
		{
			Unity5AssetHandling.AssetCatalogue.Instance.UseLocalFiles = true;
			Unity5AssetHandling.AssetCatalogue.Instance.LoadAssetMap(string.Empty);
			while (!Unity5AssetHandling.AssetCatalogue.Instance.IsReady)
				yield return 0;

			LocaLoader locaLoader = LocaLoader.CreateAndStartLoading();
			while (!locaLoader.IsLocaLoaded)
				yield return 0;
			Game.IsLocaLoaded = true;
			// The loader is destroyed only after IsLocaLoaded reports true.
			locaLoader.Destroy();
		}
		CreateEnvironment();
	}
	#region Editor GUI

	/// <summary>
	/// Does nothing while guiManager is null.
	/// </summary>
	public void Update()
	{
		if(guiManager != null)
			guiManager.Update();
	}

	public void OnGUI()
	{
		if (hideUi)
			return;

		// All panel controls are laid out inside this 250 by 150 rectangle at (5,5); anything
		// beyond it is clipped.
		GUI.BeginGroup(new Rect(5, 5, 250, 150));

		if (desc != null)
			GUILayout.Label("Sector Loaded = " + CurrentSectorLoaded.ToString() + "\nSector Name = " + desc.Name);

		// showAreaGizmos drives the four root objects, while SphereGizmos.ENABLED is flipped on
		// its own. The two stay in step only as long as nothing else changes ENABLED.
		if (GUILayout.Button("Toggle area gizmos"))
		{
			showAreaGizmos = !showAreaGizmos;
			startingPointColonials.SetActive(showAreaGizmos);
			startingPointCylons.SetActive(showAreaGizmos);
			dotPoint.SetActive(showAreaGizmos);
			powerupRespawnPoint.SetActive(showAreaGizmos);
			SphereGizmos.ENABLED = !SphereGizmos.ENABLED;
		}
		// Runs on every OnGUI call. If no CoolCamera is enabled, it takes the first one found and
		// calls SwitchCamera, which enables the next valid camera. The button label is refreshed
		// on the next call.
		activeCoolCam = FindObjectsOfType<CoolCamera>().FirstOrDefault(c => c.enabled);
		if (activeCoolCam == null)
		{
			activeCoolCam = FindObjectsOfType<CoolCamera>().FirstOrDefault();
			SwitchCamera();
		}

		if (activeCoolCam != null && GUILayout.Button("Switch Camera (Now: " + activeCoolCam.gameObject.name + ")"))
		{
			SwitchCamera();
		}

		GUI.EndGroup();
	}


	/// Cycles cameras until the given camera is active
	public static void SwitchCameraTo(Camera camera)
	{
		Camera[] cameras = FindObjectsOfType<Camera>();
		for (int i = 0; i < cameras.Length; i++)
		{
			Camera f = SwitchCamera();
			if (f == camera)
				return;
		}
		Debug.Log("Couldn't switch to / find given camera: " + camera);

	}
	
	/// <summary>
	/// Returns the first camera, in FindObjectsOfType order, whose own or parent CoolCamera is
	/// enabled. It logs an error and returns null when none is.
	/// </summary>
	public static Camera GetActiveCamera
	{
		get
		{
			Camera[] cameras = FindObjectsOfType<Camera>();

			foreach (Camera f in cameras)
			{
				CoolCamera cam = f.GetComponent<CoolCamera>();
				if (cam == null) cam = f.transform.parent == null ? null : f.transform.parent.GetComponent<CoolCamera>();
				if (cam != null && cam.enabled)
				{
					return f;
				}
			}

			Debug.LogError("GetActiveCamera(): Couldn't find active cam");
			return null;
		}
	}

	/// <summary>
	/// Disables every camera whose CoolCamera (on itself or its parent) is enabled, along with that
	/// CoolCamera. It then enables the valid camera after the active one, adding a CoolCamera if
	/// none exists, and hands it to LODScript.
	/// </summary>
	public static Camera SwitchCamera()
	{
		Camera[] cameras = FindObjectsOfType<Camera>();
		List<Camera> validCameras = new List<Camera>();
		Camera activeCam = null;
		foreach (Camera f in cameras)
		{
			// Cameras with these object names are left out of the cycle, but they are still
			// disabled above if their CoolCamera was active.
			string[] cameraNames = { "OverlayCamera", "BgCamera", "Camera" };
			CoolCamera cam = f.GetComponent<CoolCamera>();
			if (cam == null) cam = f.transform.parent == null ? null : f.transform.parent.GetComponent<CoolCamera>();
			if (cam != null && cam.enabled)
			{
				// If several cameras are active, all are disabled and activeCam ends up as the
				// last one seen.
				activeCam = f;
				f.enabled = cam.enabled = false;
			}

			if (!cameraNames.Contains(f.gameObject.name))
			{
				validCameras.Add(f);
			}

		}

		// Steps to the next index and wraps around. Example: 3 valid cameras with the active one
		// at index 2 gives 3 % 3 = 0. No active camera gives -1 + 1 = 0. validCameras must not be
		// empty, because its Count is the divisor.
		int selectedCameraIndex = validCameras.FindIndex(c => c == activeCam);
		selectedCameraIndex++;
		selectedCameraIndex %= validCameras.Count;

		Camera selectedCamera = validCameras[selectedCameraIndex];
		CoolCamera selectedCoolCam = selectedCamera.GetComponent<CoolCamera>();
		if (selectedCoolCam == null) selectedCoolCam = selectedCamera.transform.parent == null ? null : selectedCamera.transform.parent.GetComponent<CoolCamera>();
		if (selectedCoolCam == null)
		{
			selectedCoolCam = selectedCamera.gameObject.AddComponent<CoolCamera>();
		}
		// The CoolCamera is pointed at the chosen camera before both are enabled.
		selectedCoolCam.SetMainCamera(selectedCamera);
		selectedCamera.enabled = selectedCoolCam.enabled = true;

		LODScript.SetActiveCamera(selectedCamera);

		return selectedCamera;
	}

	bool showTriggerAreas = true;
	/// <summary>
	/// Starts true, matching the root objects, which are created active.
	/// </summary>
	bool showAreaGizmos = true;
	bool enableBloom = true;

	/// <summary>
	/// Refreshed on every OnGUI call.
	/// </summary>
	public static CoolCamera activeCoolCam;
	#endregion

	/// <summary>
	///Load sector info;
	///Create models
	///Initialize objects
	/// </summary>
	private void CreateEnvironment()
	{
		// collect asteroid types
		if (asteroidTypes == null)
		{
			// ToDictionary throws if two asteroid cards share an Id. Decorations and event volumes
			// instead log duplicates and keep the first entry.
			var files = ContentDB.GetFiles("asteroid_*");
			asteroidTypes = files.Select(i => ContentDB.GetDocument<Loaders.JWorldCard>(i)).ToDictionary(j => j.Id, j => j);
		}

		// get planetoid content
		if (planetoidTypes == null)
		{
			var files = ContentDB.GetFiles("planetoid_*");
			planetoidTypes = files.Select(i => ContentDB.GetDocument<Loaders.JWorldCard>(i)).ToDictionary(j => j.Id, j => j);
		}

		// These tables hold file names only; no documents are loaded for them.
		if (allEnemyStrings == null)
			allEnemyStrings = ContentDB.GetFiles("enemy_*");

		if (allDotAreas == null)
			allDotAreas = ContentDB.GetFiles("dot_area*");

		if (allMobsStrings == null)
		{
			List<string> str = new List<string>();

			var files = ContentDB.GetFiles("mob_*");
			for (int i = 0; i < files.Length; i++)
				str.Add(files[i]);

			files = ContentDB.GetFiles("convoy_*");
			for (int i = 0; i < files.Length; i++)
				str.Add(files[i]);

			files = ContentDB.GetFiles("patrol_*");
			for (int i = 0; i < files.Length; i++)
				str.Add(files[i]);

			allMobsStrings = str.ToArray();
		}

		if (allBonusStrings == null)
			allBonusStrings = ContentDB.GetFiles("*bonus_*");

		if (lootRespawnPoints == null)
			lootRespawnPoints = ContentDB.GetFiles("loot_*");

		if (powerups == null)
			powerups = ContentDB.GetFiles("sector_powerup_*");

		if (allCargoPickups == null)
			allCargoPickups = ContentDB.GetFiles("sector_cargo_parcel_*");

		// planetTypes is filled only inside this block, so it is built only on the same call that
		// builds planetCards.
		if (planetCards == null)
		{
			planetCards = new Dictionary<string, Loaders.JWorldCard>();

			var files = ContentDB.GetFiles("planet_*");

			List<string> strings = new List<string>();

			for (int i = 0; i < files.Length; i++)
			{
				var planet = ContentDB.GetDocument<Loaders.JWorldCard>(files[i]);
				planetCards.Add(planet.Id, planet);
				strings.Add(planet.Id);
			}
			planetTypes = strings.ToArray();
		}

		// allCargoDropoffs is likewise built only together with cargoDropOffCards.
		if (cargoDropOffCards == null)
		{
			cargoDropOffCards = new Dictionary<string, Loaders.JWorldCard>();
			var files = ContentDB.GetFiles("sector_cargo_dropoff_*");
			List<string> strings = new List<string>();
			for (int i = 0; i < files.Length; i++)
			{
				var dropoff = ContentDB.GetDocument<Loaders.JWorldCard>(files[i]);
				cargoDropOffCards.Add(dropoff.Id, dropoff);
				strings.Add(dropoff.Id);
			}
			allCargoDropoffs = strings.ToArray();
		}

		// collect decoration types
		if (decorationsTypes == null)
		{
			decorationsTypes = new Dictionary<string, Loaders.JWorldCard>();

			var files = ContentDB.GetFiles("decoration_*");

			foreach (string file in files)
			{
				var decorationDescr = ContentDB.GetDocument<Loaders.JWorldCard>(file);
				var key = decorationDescr.Id;
				// A card with an empty Id is keyed by its prefab name. A duplicate key makes Add
				// throw; the catch logs it and keeps the earlier entry.
				if (key == string.Empty)
					key = decorationDescr.prefabName;
				try
				{
					decorationsTypes.Add(key, decorationDescr);
				}
				catch (Exception)
				{
					Debug.LogWarning("Duplicate decoration: " + key);
				}
			}
		}

		#region Event objects
		// Among the "global_bonus" files, only cards with category "asteroid" are kept, keyed by
		// Id. A kept card with no prefabName borrows one from the ship document it names, changing
		// the card before it is stored.
		if (eventObjectTypes == null)
		{
			// parse by id
			eventObjectTypes = new Dictionary<string, Loaders.JWorldCard>();
			var files = ContentDB.GetFiles("global_bonus*");
			foreach (var file in files)
			{
				var document = ContentDB.GetDocument<Loaders.JWorldCard>(file);
				if (document.category != "asteroid")
					continue;
				var key = document.Id;
				if (string.IsNullOrEmpty(document.prefabName) && !string.IsNullOrEmpty(document.ship))
				{
					// if worldCard doesn't have set prefabname, fetch it from associated ship name.
					var ship = ContentDB.GetDocument<Loaders.JWorldCard>(document.ship);
					document.prefabName = ship.prefabName;
				}
				eventObjectTypes.Add(key, document);
			}
		}

		#endregion

		#region Event volumes
		// Same pattern as decorations: only category "volume" cards are kept, with a prefab-name
		// fallback for an empty Id and a warning for duplicates.
		if (eventVolumeTypes == null)
		{
            // parse by id
            eventVolumeTypes = new Dictionary<string, Loaders.JWorldCard>();
            var files = ContentDB.GetFiles("sector_volume*");
            foreach (var file in files)
            {
                Loaders.JWorldCard document = ContentDB.GetDocument<Loaders.JWorldCard>(file);
                if (document.category != "volume")
                    continue;

                string key = document.Id;

                if (key == string.Empty)
                    key = document.prefabName;

                try
                {
                    eventVolumeTypes.Add(key, document);
                }
                catch (Exception)
                {
                    Debug.LogWarning("Duplicate event volumes: " + key);
                }
            }
		}
		#endregion

		// Replaces any inspector value with the scene object named "TestShip". If it is missing,
		// loading stops here, after the lookup tables are built but before the sector is loaded.
		testShip = GameObject.Find("TestShip");
		if (testShip == null)
		{
			Debug.LogError("TestShip not found");
			return;
		}
		testShip.SetActive(false);

		desc = SectorIO.Load(CurrentSectorLoaded);

		asteroidsParent = new GameObject("_Asteroids");
		// Every asteroid is placed under "_Asteroids" through the Constructed callback, which is
		// set before Construct runs. Unknown types are logged and left unbuilt. Scale is Radius ×
		// 0.05, so a radius of 200 gives a scale of 10.
		foreach (Asteroid asteroid in desc.Asteroids)
		{
			asteroid.SetDistance(0f);
			asteroid.Constructed = go => go.transform.parent = asteroidsParent.transform;
			if(!asteroidTypes.ContainsKey(asteroid.type))
			{
				Debug.LogError("Asteroid Type "+asteroid.type+" is unknown.");
			}
			else
			{
				asteroid.WorldCard = asteroidTypes[asteroid.type].FormWorldCard();
				asteroid.Construct();
				asteroid.Scale = (float)asteroid.Radius * 0.05f;
				asteroid.Root.name = "AsteriodSpaceObject";
			}
		}
		


		// planetzz
		CreatePlanetoids(desc.Planetoids);

		// asteroid belts
		foreach (AsteroidBelt belt in desc.Belts)
			belt.InitAfterAutoConstruct();

		foreach (PlanetReal planet in desc.PlanetsReal)
			planet.PostInit();

		// Applies the sector's ambient colour, lights, star fog, stardust, global fog and camera
		// effects before the background is built.
		RenderSettings.ambientLight = desc.AmbientColor;
		AlterLights(desc.Lights);
		AlterStarFog(desc.Starfog);
		AlterStarDust(desc.Stardust);
        AlterGlobalFog(desc.GlobalFog);
		AlterCameraFx(desc.CameraFx);

		// Builds four background layers, each from its sector description and its matching
		// SectorIO path.
		new BackgroundConstructor(desc.Nebula, SectorIO.NebulaXPath).Construct();
		new BackgroundConstructor(desc.Stars, SectorIO.StarsXPath).Construct();
		new BackgroundConstructor(desc.StarsMultiply, SectorIO.Starsmultiply).Construct();
		new BackgroundConstructor(desc.StarsVariance, SectorIO.StarsvariancesXPath).Construct();

		foreach (SunDesc sun in desc.Suns)
		{
			var c = new SunConstructor(sun);
			c.Construct();
		}
		
		foreach (MovingNebulaDesc movingNebula in desc.MovingNebulas)
		{
			var c = new MovingNebulaConstructor(movingNebula);
			c.Construct();
		}

		CreateBoundaryBox(desc.Size);

		CreateCargoLoot(desc.CargoLoots);
		CreatePowerupRespawning(desc.Powerups);
		// Missing lists are replaced with empty ones so the Create methods below can iterate them;
		// desc keeps the empty lists.
		if (desc.TriggerPoints == null)
			desc.TriggerPoints = new List<TriggerPoint>();

		CreatePositionTrigger(desc.TriggerPoints);
		if (desc.DotAreas == null)
			desc.DotAreas = new List<DotArea>();

		CreateDotPoint(desc.DotAreas);
		if (desc.StaticMobRespawn == null)
			desc.StaticMobRespawn = new List<MobRespawnPoint>();

		CreateStaticBotRespawning(desc.StaticMobRespawn);
		if (desc.RandomMobRespawn == null)
			desc.RandomMobRespawn = new List<MobRespawnPoint>();
		CreateRandomBotRespawning(desc.RandomMobRespawn);
		CreateDecorations(desc.Decorations);
		CreateEventObjects(desc.EventObjects);
		CreateEventVolumes(desc.EventVolumes);
		CreateCargoPickups(desc.CargoPickups);
		CreateCargoDropoffs(desc.CargoDropoffs);
    
		// Starting points, cruiser points, convoys, waypoints, sector events and progression
		// points are set up after all content objects.
		CreateStartingPoint(desc.StartingPoints);
		CreateCruisersSPs(desc.CruiserSPs);
		CreateConvoys(desc.ConvoyPoints);
		CreateWayPoints(desc.WayPoints);
		CreateSectorEvents(desc.sectorEvents);
		CreateCylonProgressionPoints(desc.cylonProgressionPoints);
		CreateColonialProgressionPoints(desc.colonialProgressionPoints);
	}

	/// <summary>
	/// The root takes its name from colonialProgressionPointName and is stored for later use.
	/// </summary>
	private void CreateColonialProgressionPoints(Loaders.ProgressionPoint colonialProgressionPoints)
	{
		colonialProgressionRootPoint = new GameObject(colonialProgressionPointName);
		CreateProgressionPoints(colonialProgressionPoints, colonialProgressionRootPoint);
	}

	private void CreateCylonProgressionPoints(Loaders.ProgressionPoint cylonProgressionPoints)
	{
		cylonProgressionRootPoint = new GameObject(cylonProgressionPointName);
		CreateProgressionPoints(cylonProgressionPoints, cylonProgressionRootPoint);
	}

	/// <summary>
	/// Reparents the outpost, the beacon and the four platforms under root, skipping any that are
	/// null. Nothing else about them is changed.
	/// </summary>
	private void CreateProgressionPoints(Loaders.ProgressionPoint point, GameObject root)
	{
        List<Loaders.ProgressionPointEntity> entities = new List<Loaders.ProgressionPointEntity> { point.outpost, point.beacon, point.platformOne, point.platformTwo, point.platformThree, point.platformFour };
        foreach(Loaders.ProgressionPointEntity entity in entities)
        {
            if (entity != null && root != null)
            {
                entity.gameObject.transform.parent = root.transform;
            }
        }
	}

	/// <summary>
	/// Each planetoid is built by Tools.ConstructPlanetoid. An exception is logged by its message
	/// and does not stop the remaining planetoids. The list is then emptied.
	/// </summary>
	private void CreatePlanetoids(List<Loaders.JPlanetoid> list)
	{
		planetoidsParent = new GameObject("_Planetoids");
		foreach (var planetoid in list)
		{
			try
			{
				Tools.ConstructPlanetoid(planetoid);
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
			}
		}
		list.Clear();
	}

	private void CreatePowerupRespawning(List<PowerUpRespawnPoint> list)
	{
		powerupRespawnPoint = new GameObject();
		powerupRespawnPoint.name = "_PowerupRespawnPoints";

		foreach (var point in list)
		{
			point.gameObject.transform.parent = powerupRespawnPoint.transform;
			// One powerup names the object after its type. Any other count, including zero, gives
			// "multiple_powerups".
			point.gameObject.name = point.Powerups.Count == 1 ? point.Powerups[0].type : "multiple_powerups";
		}
		list.Clear();
	}

	private void CreateCargoPickups(List<JCargoPickup> list)
	{
		cargoPickups = new GameObject();
		cargoPickups.name = "_CargoPickups";

		foreach (var point in list)
		{
			point.gameObject.transform.parent = cargoPickups.transform;
			point.gameObject.name = "CargoPickup";
		}

		list.Clear();
	}

	private void CreateCargoDropoffs(List<JCargoDropoff> list)
	{
		cargoDropoffs = new GameObject();
		cargoDropoffs.name = "_CargoDropoffs";

		foreach (var point in list)
		{
			point.gameObject.transform.parent = cargoDropoffs.transform;
			point.gameObject.name = "CargoDropoff";
			// Unlike pickups, dropoffs are constructed here, after being reparented and named.
			point.Construct();
		}

		list.Clear();
	}

	private void CreateCargoLoot(List<JCargoLoot> desc)
	{
		cargoLoots = new GameObject();
		cargoLoots.name = "_CargoLoot(white spheres)";

		foreach (var loot in desc)
		{
			loot.gameObject.transform.parent = cargoLoots.transform;
			// The object is named after its first loot type, so every loot needs at least one
			// entry in Types.
			loot.gameObject.name = loot.Types[0].type;
		}
		desc.Clear();
	}

	private void CreatePositionTrigger(List<TriggerPoint> desc)
	{
		triggerPoint = new GameObject();
		triggerPoint.name = "_TriggerPoints (yellow sphere)";
		foreach (var point in desc)
		{
			point.gameObject.transform.parent = triggerPoint.transform;
			// Radius is turned into a diameter for a unit sphere: a radius of 50 gives a scale of
			// (100,100,100).
			float size = point.radius*2;
			point.gameObject.transform.localScale = new Vector3(size, size, size);
		}
		desc.Clear();
	}

	private void CreateDotPoint(List<DotArea> desc)
	{
		dotPoint = new GameObject();
		dotPoint.name = "_DotPoint (red Spheres)";
		foreach (var point in desc)
		{
			point.gameObject.transform.parent = dotPoint.transform;
			// Scale is read from the Collider.size x, y and z values in the raw ContentDB document
			// named by the point's key. That key also becomes the object's name.
			var doc = ContentDB.GetDocumentRaw(point.key);
			var size = doc.Object["Collider"].Object["size"];
			point.gameObject.transform.localScale = new Vector3(size.Object["x"].Float, size.Object["y"].Float, size.Object["z"].Float);
			point.gameObject.name = point.key;
		}
		desc.Clear();
	}

	private void CreateStaticBotRespawning(List<MobRespawnPoint> desc)
	{
		staticMobRespawnPoint = new GameObject();
		staticMobRespawnPoint.name = "_StaticMobRespawners";
		foreach (var point in desc)
		{
			point.gameObject.transform.parent = staticMobRespawnPoint.transform;
			// AfterInit runs after reparenting. The random variant sets m_random before the same
			// call.
			point.AfterInit();
		}
		desc.Clear();
	}

	private void CreateEventObjects(List<Loaders.JEventObject> desc)
	{
		eventObjectsParent = new GameObject("_EventObjects");
		foreach (var o in desc)
		{
			// Only keys loaded into eventObjectTypes (asteroid-category global bonus cards) are
			// found. Any other key throws here and stops the rest of CreateEnvironment.
			var type = eventObjectTypes[o.key];
			var bonus = new EventObject(0);
			bonus.EventActivation = o.eventActivation;
			bonus.SpawnBox = o.spawnBox;
			bonus.WorldCard = type.FormWorldCard();
			bonus.Construct();
			GameObject go = bonus.Root.gameObject;
			go.name = type.Id;
			go.transform.parent = eventObjectsParent.transform;
			go.transform.position = o.position;
			go.transform.rotation = o.rotation;
		}
		desc.Clear();
	}

	private void CreateEventVolumes(List<Loaders.JEventVolumeSectorInstance> desc)
	{
		eventVolumesParent = new GameObject("_EventVolumes");
		foreach (var o in desc)
		{
			var eventVolumeType = eventVolumeTypes[o.key];

			var volume = new EventVolume(0);
			// The faction string is matched to the Faction enum ignoring case. A value that is not
			// a member throws.
			Faction faction = (Faction)Enum.Parse(typeof(Faction), o.Faction, true);
			volume.ChangeFaction(faction);
			volume.WorldCard = eventVolumeType.FormWorldCard();
			volume.Construct();

			GameObject go = volume.Root.gameObject;
			// The name must be set to the type Id before AttachVisualizationToEventVolume, which
			// uses that name as its ContentDB key.
			go.name = eventVolumeType.Id;
			go.transform.parent = eventVolumesParent.transform;
			go.transform.position = o.position;

			AttachVisualizationToEventVolume(volume.Root);
		}
		desc.Clear();
	}

	/// <summary>
	/// Adds a child "_BoundariesRenderer" at the volume's origin. Its SphereGizmos radius comes
	/// from the JEventVolume document named after the root object, drawn in half-transparent red.
	/// </summary>
	public static void AttachVisualizationToEventVolume(Transform eventVolumeRoot)
	{
        GameObject go = new GameObject("_BoundariesRenderer");
        go.transform.parent = eventVolumeRoot;
        go.transform.localPosition = Vector3.zero;
        SphereGizmos sphereGizmos = go.AddComponent<SphereGizmos>();
        var key = eventVolumeRoot.gameObject.name;
        var doc = ContentDB.GetDocument<Loaders.JEventVolume>(key);
        sphereGizmos.Radius = doc.radius;
        sphereGizmos.SphereColor = new Color(1f, 0f, 0f, 0.5f);
	}

	private void CreateRandomBotRespawning(List<MobRespawnPoint> desc)
	{
		randomMobRespawnPoint = new GameObject();
		randomMobRespawnPoint.name = "_RandomMobRespawners";
		foreach (var point in desc)
		{
			point.gameObject.transform.parent = randomMobRespawnPoint.transform;
			point.m_random = true;
			point.AfterInit();
		}
		desc.Clear();
	}

	private void CreateDecorations(List<JDecorationDescription> list)
	{
		decorationCollector = new GameObject();
		decorationCollector.name = "_Decorations";

		foreach (JDecorationDescription o in list)
		{
			// An unknown key throws with the list of valid keys, which stops CreateEnvironment.
			// This list is not emptied afterwards.
			if (!decorationsTypes.ContainsKey(o.key))
			{
				string message = "Decoration " + o.key + " is invalid. We have only ";
				foreach (string d in decorationsTypes.Keys)
					message += "'" + d + "' ";
				throw new Exception(message);
			}

			Loaders.JWorldCard type = decorationsTypes[o.key];

			var decoration = new DebrisPile(0);
			decoration.RotationSpeed = o.rotationSpeed;
			decoration.WorldCard = type.FormWorldCard();
			decoration.Construct();
			GameObject go = decoration.Root.gameObject;
			go.name = type.Id;
			go.transform.parent = decorationCollector.transform;
			go.transform.position = o.position;
			go.transform.rotation = o.rotation;
			// Position, rotation and scale are all taken from the description after the object is
			// constructed.
			go.transform.localScale = o.scale;
		}
	}

	/// <summary>
	/// Builds four root objects. Cylon points get CylonColor and colonial points get ColonialColor,
	/// in both the main and outpost groups. Null lists become empty, and each list is emptied once
	/// it is handled.
	/// </summary>
	private void CreateStartingPoint(Loaders.JStartingPoints desc )
	{
		startingPointCylons = new GameObject();
		startingPointCylons.name = "_StartingPointCylons (red parallgrm)";

		startingPointColonials = new GameObject();
		startingPointColonials.name = "_StartingPointColonials (blue parallgrm)";

		startingPointCylonOutpost = new GameObject();
		startingPointCylonOutpost.name = "_StartingPointCylonOutpost (red parallgrm)";

		startingPointColonialOutpost = new GameObject();
		startingPointColonialOutpost.name = "_StartingPointColonialOutpost (blue parallgrm)";

		if (desc.Cylon == null)
			desc.Cylon = new List<PlayerRespawnPoint>();
		if(desc.Colonial == null)
			desc.Colonial = new List<PlayerRespawnPoint>();

		foreach (var point in desc.Cylon)
		{
			point.gameObject.transform.parent = startingPointCylons.transform;
			point.Color = point.CylonColor;
		}

		foreach (var point in desc.Colonial)
		{
			point.gameObject.transform.parent = startingPointColonials.transform;
			point.Color = point.ColonialColor;
		}
		desc.Colonial.Clear();
		desc.Cylon.Clear();
		
		if (desc.CylonOutpost == null)
			desc.CylonOutpost = new List<PlayerRespawnPoint>();
		if (desc.ColonialOutpost == null)
			desc.ColonialOutpost = new List<PlayerRespawnPoint>();
		foreach (var point in desc.CylonOutpost)
		{
			point.gameObject.transform.parent = startingPointCylonOutpost.transform;
			point.Color = point.CylonColor;
		}

		foreach (var point in desc.ColonialOutpost)
		{
			point.gameObject.transform.parent = startingPointColonialOutpost.transform;
			point.Color = point.ColonialColor;
		}
		desc.ColonialOutpost.Clear();
		desc.CylonOutpost.Clear();

	}

	private void CreateCruisersSPs(List<CruiserSP> list)
	{
		cruisersSP = new GameObject();
		cruisersSP.name = "_CruiserSPs (white parallgrm)";
		foreach (var sp in list)
		{
			sp.gameObject.transform.parent = cruisersSP.transform;
			// LateInit runs after each point is reparented.
			sp.LateInit();
		}
		list.Clear();
	}

	private void CreateWayPoints(List<WayPointPath> list)
	{
		wayPointsParent = new GameObject();
		wayPointsParent.name = "_Waypoints";
		foreach (var point in list)
		{
			point.gameObject.transform.parent = wayPointsParent.transform;
			point.InitAfterAutoConstruct();
		}
		list.Clear();
	}

	private void CreateConvoys(List<ConvoyGo> list)
	{
		convoyPointsParent = new GameObject();
		convoyPointsParent.name = "_Convoy";
		foreach (var point in list)
		{
			point.gameObject.transform.parent = convoyPointsParent.transform;
			point.InitAfterAutoConstruct();		
		}
		list.Clear();
	}

	private void AlterLights(List<Loaders.JLightDescription> lights)
	{
		// The first Light found in the scene is used as a template. Each description gets a clone
		// with its own name, pose and colour, and double the intensity, so 0.75 becomes 1.5. The
		// template is destroyed only when at least one light is described; otherwise it stays as
		// the sector's light.
		var defaultLight = FindObjectOfType(typeof(Light)) as Light;
		GameObject defaultLightGo = defaultLight.gameObject;

		foreach (Loaders.JLightDescription light in lights)
		{
			GameObject go = Instantiate(defaultLightGo) as GameObject;
			var lightComponent = go.GetComponentInChildren<Light>();
			go.name = light.name;
			go.transform.position = light.position;
			go.transform.rotation = light.rotation;
			lightComponent.color = light.color;
			lightComponent.intensity = light.intensity * 2f;
		}

		if (lights.Count > 0)
		{
			Destroy(defaultLightGo);
		}
	}

	private void AlterStarFog(Loaders.JStarfog desc)
	{
		// Relies on a StarFog2 component on mainCamera; Recreate applies the new colour and cloud
		// count.
		var sf = mainCamera.GetComponent<StarFog2>();
		sf.Color = desc.Color;
		sf.CloudCount = desc.MaxPoints;
		sf.Recreate();
	}

	private void AlterStarDust(Loaders.JStardust desc)
	{
		var sd = mainCamera.GetComponent<Stardust>();
		sd.Initialize(desc.Color);
	}

	private void AlterGlobalFog(Loaders.JGlobalFog desc)
	{
		desc.Apply();
	}

	private void AlterCameraFx(JCameraFx desc)
	{
		desc.Apply();
	}

	private void CreateBoundaryBox(Vector3 size)
	{
		// The gizmo cube takes the sector size as its size.
		boundBox = new GameObject("_Boundaries");
		var cube = boundBox.AddComponent<CubeGizmos>();
		cube.Size = size;
	}



	/// <summary>
	/// The root is created before the null check, so sectorEvents is set even when there are no
	/// events. Each event gets a 2000-unit sphere with a half-transparent yellowish material and a
	/// SectorEventObjects component set up from that event. This list is not emptied afterwards.
	/// </summary>
	void CreateSectorEvents(List<Loaders.JSectorEvents> jSectorEvents)
	{
		sectorEvents = new GameObject("_SectorEvents");
		if (jSectorEvents == null)
			return;

		foreach (var evt in jSectorEvents)
		{
			var go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			// The colour is set on the sphere's material before its shader is changed to
			// "Transparent/Diffuse".
			go.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.1f, 0.6f);
			go.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
			var comp = go.AddComponent<SectorEventObjects>();
			comp.Init(evt);
			go.transform.localScale = new Vector3(2000, 2000, 2000);
			go.transform.parent = sectorEvents.transform;
		}
	}
}
