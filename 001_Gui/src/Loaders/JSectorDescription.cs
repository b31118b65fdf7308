/*
 * Sector document that collects everything placed in or configured for one sector: mining
 * settings, asteroids, planetoids, decorations, lights, background layers, fog and camera effects,
 * spawn points for mobs, power-ups and cargo, triggers, waypoints, events and progression. Only
 * fields marked JsonField map to JSON entries under their JsonName; Asteroids, Lights, the
 * background descriptors and the other unmarked fields have no JSON attribute here. Every list
 * except sectorEvents starts empty and most settings have a default, so a new description can be
 * used before anything is loaded.
 */
using System.Collections.Generic;
using Json;
using UnityEngine;
using Loaders;
using BsgoEditor;

namespace Loaders
{
	public class JSectorDescription : CouchDB.CouchDocumentBase
	{
        public JSectorDescription()
            : base()
        {
            // Sets the inherited category so the document is marked as a sector.
            this._category = "sector";
        }

		public JMiningProperties MiningProperties = new JMiningProperties();
		public List<Asteroid> Asteroids = new List<Asteroid>();
		public List<JPlanetoid> Planetoids = new List<JPlanetoid>();
		public List<JDecorationDescription> Decorations = new List<JDecorationDescription>();
		public List<AsteroidBelt> Belts = new List<AsteroidBelt>();
		public List<SunDesc> Suns = new List<SunDesc>();
		/// <summary>
		/// The three-argument Color constructor gives this default ambient colour an alpha of 1.
		/// </summary>
		public Color AmbientColor = new Color(0.2745098f, 0.5686275f, 0.454902f);
		public List<JLightDescription> Lights = new List<JLightDescription>();
        public List<PlanetReal> PlanetsReal = new List<PlanetReal>();
		public BackgroundDesc Nebula = new BackgroundDesc("nebula1");
		public BackgroundDesc Stars = new BackgroundDesc("stars");
		public BackgroundDesc StarsMultiply = new BackgroundDesc("starsmultiply_mid");
		public BackgroundDesc StarsVariance = new BackgroundDesc("starsvariances");
		public List<MovingNebulaDesc> MovingNebulas = new List<MovingNebulaDesc>();
		public JStarfog Starfog = new JStarfog();
		public JStardust Stardust = new JStardust();
		public JGlobalFog GlobalFog = new JGlobalFog();
        public JCameraFx CameraFx = new JCameraFx();

		/// <summary>
		/// Default extent of 50000 by 1000 by 50000, flat along y.
		/// </summary>
		[Json.JsonField(JsonName = "Size")]
		public Vector3 Size = new Vector3(50000f, 1000f, 50000f);

        [Json.JsonField(JsonName = "CargoLoots")]
        public List<JCargoLoot> CargoLoots = new List<JCargoLoot>();

		[Json.JsonField(JsonName = "Powerups")]
		public List<PowerUpRespawnPoint> Powerups = new List<PowerUpRespawnPoint>();

        /// <summary>
        /// Each JCargoPickup or JCargoDropoff created for these lists builds its own scene
        /// GameObject in its constructor.
        /// </summary>
        [Json.JsonField(JsonName = "CargoPickups")]
		public List<JCargoPickup> CargoPickups = new List<JCargoPickup>();

        [Json.JsonField(JsonName = "CargoDropoffs")]
		public List<JCargoDropoff> CargoDropoffs = new List<JCargoDropoff>();


		/// <summary>
		/// Static and random area mobs share the MobRespawnPoint type and differ only in list and
		/// JSON name.
		/// </summary>
		[Json.JsonField(JsonName = "StaticAreaMobs")]
		public List<MobRespawnPoint> StaticMobRespawn = new List<MobRespawnPoint>();

		[Json.JsonField(JsonName = "RandomAreaMobs")]
		public List<MobRespawnPoint> RandomMobRespawn = new List<MobRespawnPoint>();

		[Json.JsonField(JsonName = "StartingPoints")]
		public JStartingPoints StartingPoints = new JStartingPoints();

		[Json.JsonField(JsonName = "Cruisers")]
		public List<CruiserSP> CruiserSPs = new List<CruiserSP>();

		[Json.JsonField(JsonName = "PositionTriggers")]
		public List<TriggerPoint> TriggerPoints = new List<TriggerPoint>();

		[Json.JsonField(JsonName = "DotAreas")]
		public List<DotArea> DotAreas = new List<DotArea>();

		[Json.JsonField(JsonName = "ConvoyMobs")]
		public List<ConvoyGo> ConvoyPoints = new List<ConvoyGo>();

		[Json.JsonField(JsonName = "WayPoints")]
		public List<WayPointPath> WayPoints = new List<WayPointPath>();

		[Json.JsonField(JsonName = "EventObjects")]
		public List<JEventObject> EventObjects = new List<JEventObject>();

        [Json.JsonField(JsonName = "Volumes")]
        public List<JEventVolumeSectorInstance> EventVolumes = new List<JEventVolumeSectorInstance>();

        /// <summary>
        /// Each side gets a progression key with a default value plus a points object.
        /// </summary>
        [Json.JsonField(JsonName = "CylonProgression")]
        public string cylonProgression = "sector_progression_default_cylon";

        [Json.JsonField(JsonName = "CylonProgressionPoints")]
        public ProgressionPoint cylonProgressionPoints = new ProgressionPoint();

        [Json.JsonField(JsonName = "ColonialProgression")]
        public string colonialProgression = "sector_progression_default_colonial";

        [Json.JsonField(JsonName = "ColonialProgressionPoints")]
        public ProgressionPoint colonialProgressionPoints = new ProgressionPoint();

        /// <summary>
        /// Per-side threat level; both sides start at 0 through RaceChar's default(T).
        /// </summary>
        [Json.JsonField(JsonName = "ThreatLevel")]
        public RaceChar<int> Threatlevel = new RaceChar<int>();

        [Json.JsonField(JsonName = "Faction")]
        public string faction = "colonial";

	    [Json.JsonField(JsonName = "Name")]
	    public string Name = "New Sector";

        [Json.JsonField(JsonName = "Regulation")]
	    public string regulation = "sector_regulation_global";

        [Json.JsonField(JsonName = "RequiredAssets")]
        public List<string> RequiredAssets = new List<string>();

        [Json.JsonField(JsonName = "MaxCometCount")]
        public int MaxCometCount = 0;

        /// <summary>
        /// No initializer, so this stays null unless loaded; code that iterates it must check for
        /// null first.
        /// </summary>
        [Json.JsonField(JsonName = "Events")]
        public List<JSectorEvents> sectorEvents;

        /// <summary>
        /// Same shape as the RaceChar nested in the galaxy map's sector type, but a separate type,
        /// so values don't convert between the two.
        /// </summary>
        public class RaceChar<T>
        {
            public T colonial = default(T);

            public T cylon = default(T);
        }
    }
}
