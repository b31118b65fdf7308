/*
 * Moves sector and galaxy map descriptions between the editor scene and ContentDB documents. Load
 * and LoadGalaxyMap read a document by name and fall back to a fresh default when it is missing.
 * Save rebuilds the passed sector description from the live scene and then replaces the stored
 * document. Each Grab helper owns one part of that description: most clear a list and refill it
 * from the children of a parent object held by EditorLevel, while others scan the whole scene or
 * find a fixed object by name. Save therefore expects the editor level and those named objects to
 * be loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace BsgoEditor
{
    public class SectorIO
    {
        /// <summary>
        /// Document name for the galaxy map. LoadGalaxyMap and SaveGalaxyMap both read it through
        /// GalaxyMapName, so setting it points both at another document.
        /// </summary>
        private static string galaxyMapDocName = "galaxy_map";
        public static string GalaxyMapName
        {
            get { return SectorIO.galaxyMapDocName; }
            set { SectorIO.galaxyMapDocName = value; }
        }


        /// <summary>
        /// Returns the stored galaxy map when its document exists. Otherwise it builds a default
        /// description and creates the document at once, so the next call loads that document
        /// instead of making another default.
        /// </summary>
        public static Loaders.JGalaxyMapDescription LoadGalaxyMap()
        {
            if (ContentDB.DocumentExists(GalaxyMapName))
            {
                Loaders.JGalaxyMapDescription desc = ContentDB.GetDocument<Loaders.JGalaxyMapDescription>(GalaxyMapName);
                Debug.Log("Galaxy Map " + desc.Id + " loaded");
                return desc;
            }
            else
            {
                Loaders.JGalaxyMapDescription desc = new Loaders.JGalaxyMapDescription();

                ContentDB.CreateDocument(desc, GalaxyMapName);

                Debug.Log("Sector " + desc + " not found. Default description created.");
                return desc;
            }

        }

        /// <summary>
        /// Overwrites the whole document named by GalaxyMapName with desc.
        /// </summary>
        public static void SaveGalaxyMap(Loaders.JGalaxyMapDescription desc)
        {
            ContentDB.ReplaceDocument(desc, GalaxyMapName);
        }
        
        
        /// <summary>
        /// The document key is "sector" plus the number, so 7 gives "sector7", the same key Save
        /// writes. A missing sector yields a default description that is not stored; it reaches
        /// ContentDB only when Save is called with it.
        /// </summary>
        public static Loaders.JSectorDescription Load(int sectorNumber)
        {
            string secXml = "sector" + sectorNumber.ToString();

            if (ContentDB.DocumentExists(secXml))
            {
                Loaders.JSectorDescription desc = ContentDB.GetDocument<Loaders.JSectorDescription>(secXml);

                Debug.Log("Sector " + desc.Id + " loaded");
                return desc;
            }
            else // create sector
            {
                var desc = new Loaders.JSectorDescription();
                // The default gets empty, non-null resource lists for asteroids and planetoids and
                // a fresh mining ship config, so MiningProperties holds objects rather than nulls.
                desc.MiningProperties.asteroidResources = new Loaders.JAsteroidProperties();
                desc.MiningProperties.asteroidResources.resources = new List<Loaders.JResourceEntry>();
                
                desc.MiningProperties.planetoidResources = new Loaders.JAsteroidProperties();                
                desc.MiningProperties.planetoidResources.resources = new List<Loaders.JResourceEntry>();

                desc.MiningProperties.miningShipConfig = new Loaders.JMiningShipConfig();

                Debug.Log("Sector " + sectorNumber + " not found. Default description created.");
                return desc;
            }
        }
        /// <summary>
        /// Scene object names that the background grabbers look up with GameObject.Find, one each
        /// for nebula, star variance, stars and star multiply.
        /// </summary>
        public static readonly string NebulaXPath = "_Nebula";
        public static readonly string StarsvariancesXPath = "StarsVariance";
        public static readonly string StarsXPath = "_Stars";
        public static readonly string Starsmultiply = "_StarsMult";


        /// <summary>
        /// Overwrites the given sector in place from the current scene, then replaces the stored
        /// "sector" + number document with it. Each grabber replaces only its own part, mostly by
        /// clearing and refilling a list, so objects deleted in the scene drop out of the saved
        /// data. Fields no grabber touches, such as MiningProperties, are saved as they were passed
        /// in.
        /// </summary>
        public static void Save(Loaders.JSectorDescription sector, int sectorNumber)
        {
            GrabAsteroids(sector);
            GrabPlanetoids(sector.Planetoids);
            GrabBelts(sector);

            GrabSuns(sector);
            GrabLights(sector);
            GrabPlanetsReal(sector.PlanetsReal);

            GrabNebula(sector.Nebula);
            GrabStarsVariances(sector.StarsVariance);
            GrabStars(sector.Stars);
            GrabStarsMultiply(sector.StarsMultiply);

            GrabMovingNebulas(sector.MovingNebulas);
            GrabSize(sector);

            GrabSectorEvents(sector);
            GrabDecorations(sector.Decorations);
            GrabEventObjects(sector.EventObjects);
            GrabEventVolumes(sector.EventVolumes);

            // Each of these calls rebuilds one list from the direct children of an EditorLevel
            // parent object. Starting points are kept separately per faction and per outpost.
            AddSectorObjectsByType<JCargoLoot>(sector.CargoLoots, EditorLevel.GetInstance().cargoLoots);
            AddSectorObjectsByType<MobRespawnPoint>(sector.StaticMobRespawn, EditorLevel.GetInstance().staticMobRespawnPoint);
            AddSectorObjectsByType<MobRespawnPoint>(sector.RandomMobRespawn, EditorLevel.GetInstance().randomMobRespawnPoint);
            AddSectorObjectsByType<TriggerPoint>(sector.TriggerPoints, EditorLevel.GetInstance().triggerPoint);
            AddSectorObjectsByType<PowerUpRespawnPoint>(sector.Powerups, EditorLevel.GetInstance().powerupRespawnPoint);
            AddSectorObjectsByType<JCargoPickup>(sector.CargoPickups, EditorLevel.GetInstance().cargoPickups);
            AddSectorObjectsByType<JCargoDropoff>(sector.CargoDropoffs, EditorLevel.GetInstance().cargoDropoffs);

            AddSectorObjectsByType<PlayerRespawnPoint>(sector.StartingPoints.Colonial, EditorLevel.GetInstance().startingPointColonials);
            AddSectorObjectsByType<PlayerRespawnPoint>(sector.StartingPoints.Cylon, EditorLevel.GetInstance().startingPointCylons);
            AddSectorObjectsByType<PlayerRespawnPoint>(sector.StartingPoints.ColonialOutpost, EditorLevel.GetInstance().startingPointColonialOutpost);
            AddSectorObjectsByType<PlayerRespawnPoint>(sector.StartingPoints.CylonOutpost, EditorLevel.GetInstance().startingPointCylonOutpost);

            AddSectorObjectsByType<DotArea>(sector.DotAreas, EditorLevel.GetInstance().dotPoint);
            
            AddSectorObjectsByType<CruiserSP>(sector.CruiserSPs, EditorLevel.GetInstance().cruisersSP);
            AddSectorObjectsByType<ConvoyGo>(sector.ConvoyPoints, EditorLevel.GetInstance().convoyPointsParent);
            AddSectorObjectsByType<WayPointPath>(sector.WayPoints, EditorLevel.GetInstance().wayPointsParent);


            // Progression points are filled in place after all lists, just before the document is
            // written.
            GrabSectorProgression(sector);

            string secXml = "sector" + sectorNumber.ToString();
            ContentDB.ReplaceDocument(sector, secXml);

            Log.DebugInfo("Sector " + sectorNumber + " being saved");
        }

        /// <summary>
        /// Looks up the cylon and colonial progression parents by the names EditorLevel holds. It
        /// fills the existing ProgressionPoint objects of desc rather than creating new ones. Both
        /// objects must exist in the scene, since FillSectorProgression reads their transforms
        /// directly.
        /// </summary>
        private static void GrabSectorProgression(Loaders.JSectorDescription desc)
        {
            GameObject cylonProgressionPoint = GameObject.Find(EditorLevel.cylonProgressionPointName);
            GameObject colonialProgressionPoint = GameObject.Find(EditorLevel.colonialProgressionPointName);

            FillSectorProgression(desc.cylonProgressionPoints, cylonProgressionPoint);
            FillSectorProgression(desc.colonialProgressionPoints, colonialProgressionPoint);
        }

        private static void FillSectorProgression(Loaders.ProgressionPoint p, GameObject ga)
        {
            // Each child's name chooses the slot it fills. Slots with no matching child keep
            // whatever they held before, and when two children share a name the later one in
            // hierarchy order wins.
            for (int i = 0; i < ga.transform.childCount; i++)
            {
                GameObject child = ga.transform.GetChild(i).gameObject;
                
                {
                    // Children whose EditorRootScript holds something other than a
                    // ProgressionPointEntity are skipped.
                    if (child.GetComponent<EditorRootScript>() != null)
                    {
                        if (!(child.GetComponent<EditorRootScript>().EditorObject is Loaders.ProgressionPointEntity))
                        {
                            continue;
                        }
                    }
                }

                Loaders.ProgressionPointEntity bp = child.GetComponent<EditorRootScript>().EditorObject as Loaders.ProgressionPointEntity;

                if (bp == null)
                {
                    Debug.Log("ERROR!!! ch is empty");
                }
                // Names must match exactly, case included; a child named "beacon" is only logged
                // and not saved.
                switch (child.name)
                {
                    case "Outpost":
                        p.outpost = bp;
                        break;
                    case "Beacon":
                        p.beacon = bp;
                        break;
                    case "PlatformOne":
                        p.platformOne = bp;
                        break;
                    case "PlatformTwo":
                        p.platformTwo = bp;
                        break;
                    case "PlatformThree":
                        p.platformThree = bp;
                        break;
                    case "PlatformFour":
                        p.platformFour = bp;
                        break;

                    default:
                        Debug.Log("STRANGE NAMES CHILD WAS FOUND " + child.name);
                        break;
                }
            }
        }

        /// <summary>
        /// Clears list and refills it from parent's direct children in hierarchy order, converting
        /// each with EditorHelper.GetObject. A child that yields no T is logged, left out and
        /// renamed so it stands out in the hierarchy. For example, "Loot1" becomes
        /// "**NotCreatedCorrectly_Loot1_DeleteMe", and each further save wraps the name again until
        /// the child is deleted.
        /// </summary>
        private static void AddSectorObjectsByType<T>(List<T> list, GameObject parent) where T : class
        {
            list.Clear();
            int childsCount = parent.transform.childCount;

            for (int i = 0; i < childsCount; i++)
            {
                GameObject child = parent.transform.GetChild(i).gameObject;

                T obj = EditorHelper.GetObject<T>(child);
                if (obj == null)
                {
                    Debug.LogError("The following " + typeof(T).Name + " can not be saved " + child.name + " because it wasn't created correctly. Please delete it and create a replacement using correct Editor tool.");
                    child.name = "**NotCreatedCorrectly_" + child.name + "_DeleteMe";
                    continue;
                }
                list.Add(obj);
            }
        }

        /// <summary>
        /// Replaces desc.sectorEvents with a new list built from the children of the scene object
        /// named "_SectorEvents", which must exist. Children without a SectorEventObjects component
        /// are logged and skipped.
        /// </summary>
        public static void GrabSectorEvents(Loaders.JSectorDescription desc)
        {
            desc.sectorEvents = new List<Loaders.JSectorEvents>();
            GameObject parentObj = GameObject.Find("_SectorEvents");

            for (int i = 0; i < parentObj.transform.childCount; i++)
            {
                GameObject child = parentObj.transform.GetChild(i).gameObject;

                SectorEventObjects script = child.GetComponent<SectorEventObjects>();
                if (script == null)
                {
                    Debug.LogError("editorRootScript is null");
                    continue;
                }

                Loaders.JSectorEvents sectorEvents = new Loaders.JSectorEvents();
                sectorEvents.Init(script);
                // Set after Init, so the child's current world position replaces any position Init
                // wrote.
                sectorEvents.pos.position = child.transform.position;

                desc.sectorEvents.Add(sectorEvents);
                
            }
        }

        /// <summary>
        /// Each child is read as an Asteroid through its RootScript. Refreshing its cache first
        /// makes Tools.GetPlanetoidDescription see the current transform rather than the values
        /// from the last save.
        /// </summary>
        private static void GrabPlanetoids(List<Loaders.JPlanetoid> list)
        {
            list.Clear();
            GameObject parentObj = EditorLevel.GetInstance().planetoidsParent;
            int childsCount = parentObj.transform.childCount;
            for (int i = 0; i < childsCount; i++)
            {
                var child = parentObj.transform.GetChild(i).gameObject;
                Asteroid planetoid = child.GetComponent<RootScript>().SpaceObject as Asteroid;
                UpdateAsteroidCache(planetoid);
                Loaders.JPlanetoid desc = Tools.GetPlanetoidDescription(planetoid);
                list.Add(desc);
            }
        }

        /// <summary>
        /// The child's name is the decoration key, and the decoration is saved only if
        /// EditorLevel.decorationsTypes knows that key, so renaming a decoration in the scene stops
        /// it from being saved. Scale is taken as lossyScale, the world scale including any parent
        /// scaling.
        /// </summary>
        private static void GrabDecorations(List<JDecorationDescription> list)
        {
            list.Clear();
            GameObject parentObj = EditorLevel.GetInstance().decorationCollector;
            int childsCount = parentObj.transform.childCount;
            for (int i = 0; i < childsCount; i++)
            {
                GameObject child = parentObj.transform.GetChild(i).gameObject;
                DebrisPile debrisPile = child.GetComponent<RootScript>().SpaceObject as DebrisPile;

                JDecorationDescription desc = new JDecorationDescription()
                {
                    position = child.transform.position,
                    rotation = child.transform.rotation,
                    scale = child.transform.lossyScale,
                    key = child.name,
                    rotationSpeed = debrisPile.RotationSpeed
                };
                
                if (EditorLevel.decorationsTypes.ContainsKey(desc.key))
                {
                    list.Add(desc);
                }
                else
                {
                    Debug.LogError("The following Decoration" + desc.key + " can not be saved because it wasn't created correctly. Please delete it and create a replacement using correct Editor tool.");
                }

            }
        }

        /// <summary>
        /// As with decorations, the child name is the key and must be registered, here in
        /// EditorLevel.eventObjectTypes. Children whose RootScript holds no EventObject are logged
        /// and skipped before the key check.
        /// </summary>
        private static void GrabEventObjects(List<Loaders.JEventObject> list)
        {
            list.Clear();
            GameObject parentObj = EditorLevel.GetInstance().eventObjectsParent;
            int childsCount = parentObj.transform.childCount;
            for (int i = 0; i < childsCount; i++)
            {
                var child = parentObj.transform.GetChild(i).gameObject;
                var eventObject = child.GetComponent<RootScript>().SpaceObject as EventObject;
                if (eventObject == null)
                {
                    Debug.LogError("Error while saving event object " + child.name);
                    continue;
                }
                                                
                Loaders.JEventObject desc = new Loaders.JEventObject()
                {
                    position = child.transform.position,
                    rotation = child.transform.rotation,
                    key = child.name,
                    eventActivation = eventObject.EventActivation,
                    spawnBox = eventObject.SpawnBox
                };

                if (EditorLevel.eventObjectTypes.ContainsKey(desc.key))
                {
                    list.Add(desc);
                }
                else
                {
                    Debug.LogError("The following Event Object" + desc.key + " can not be saved because it wasn't created correctly. Please delete it and create a replacement using correct Editor tool.");
                }
            }
        }

        /// <summary>
        /// Same scheme, checked against EditorLevel.eventVolumeTypes. The faction is stored as its
        /// lower-cased name, so a value printing as "Cylon" is saved as "cylon". Only position is
        /// kept, with no rotation or scale.
        /// </summary>
        private static void GrabEventVolumes(List<Loaders.JEventVolumeSectorInstance> list)
        {
            list.Clear();
            GameObject parentObj = EditorLevel.GetInstance().eventVolumesParent;
            int childsCount = parentObj.transform.childCount;
            for (int i = 0; i < childsCount; i++)
            {
                var child = parentObj.transform.GetChild(i).gameObject;
                var eventVolume = child.GetComponent<RootScript>().SpaceObject as EventVolume;
                if (eventVolume == null)
                {
                    Debug.LogError("Error while saving event object " + child.name);
                    continue;
                }

                Loaders.JEventVolumeSectorInstance desc = new Loaders.JEventVolumeSectorInstance()
                {
                    position = child.transform.position,
                    key = child.name,
                    Faction = eventVolume.Faction.ToString().ToLower()
                };

                if (EditorLevel.eventVolumeTypes.ContainsKey(desc.key))
                {
                    list.Add(desc);
                }
                else
                {
                    Debug.LogError("The following Event Volume" + desc.key + " can not be saved because it wasn't created correctly. Please delete it and create a replacement using correct Editor tool.");
                }
            }
        }

        /// <summary>
        /// Children whose RootScript holds no Asteroid are skipped without a log. For the rest the
        /// cache is refreshed and Radius is the x local scale divided by 0.05: a scale of 0.5 gives
        /// radius 10, and a scale of 2 gives 40. The scene's own Asteroid objects are added to
        /// sector.Asteroids.
        /// </summary>
        private static void GrabAsteroids(Loaders.JSectorDescription sector)
        {
            sector.Asteroids.Clear();
            GameObject parentObj = EditorLevel.GetInstance().asteroidsParent;


            List<Asteroid> list = new List<Asteroid>();
            int childsCount = parentObj.transform.childCount;
            for (int i = 0; i < childsCount; i++)
            {
                var child = parentObj.transform.GetChild(i).GetComponent<RootScript>().SpaceObject as Asteroid;

                if (child != null)
                {
                    UpdateAsteroidCache(child);
                    child.Radius = child.Root.transform.localScale.x / 0.05f;
                    list.Add(child);
                }
            }
            sector.Asteroids.AddRange(list);
        }

        /// <summary>
        /// Copies the Root transform's world position and rotation into the asteroid. Only the x
        /// component of local scale is stored, so y and z scale are not saved.
        /// </summary>
        private static void UpdateAsteroidCache(Asteroid ast)
        {
            ast.Position = ast.Root.position;
            ast.Rotation = ast.Root.rotation;
            ast.Scale = ast.Root.transform.localScale.x;
        }



        /// <summary>
        /// Collects every active Sun in the scene, in the order FindObjectsOfType returns them, and
        /// converts each with GrabbingHelpers.GrabSun.
        /// </summary>
        private static void GrabSuns(Loaders.JSectorDescription sector)
        {
            sector.Suns.Clear();
            Sun[] ss = (Sun[])GameObject.FindObjectsOfType(typeof(Sun));
            for (int i = 0; i < ss.Length; i++)
            {
                SunDesc s = GrabbingHelpers.GrabSun(ss[i].gameObject);

                sector.Suns.Add(s);
            }
        }

        /// <summary>
        /// Saves the scene ambient colour and every active directional light; point and spot lights
        /// are ignored. Intensity is stored halved, so a light at 1.2 in the editor is saved as
        /// 0.6.
        /// </summary>
        private static void GrabLights(Loaders.JSectorDescription sector)
        {
            sector.AmbientColor = RenderSettings.ambientLight;
            sector.Lights.Clear();
            Light[] lightsArray = (Light[])UnityEngine.GameObject.FindObjectsOfType(typeof(Light));

            Light[] directionalLights = lightsArray.Where(l => l.type == LightType.Directional).ToArray();

            foreach(Light l in directionalLights)
            {
                GameObject obj = l.gameObject;

                Loaders.JLightDescription lightDesc = new Loaders.JLightDescription
                {
                    name = obj.name,
                    position = obj.transform.position,
                    rotation = obj.transform.rotation,
                    color = l.color,
                    intensity = l.intensity / 2
                };

                sector.Lights.Add(lightDesc);
            }
        }

        /// <summary>
        /// Scans every active GameObject in the scene rather than one parent's children. It keeps
        /// each object that EditorHelper can map to a PlanetReal.
        /// </summary>
        private static void GrabPlanetsReal(List<PlanetReal> list)
        {
            list.Clear();
            GameObject[] gameObjects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
            foreach (GameObject child in gameObjects)
            {
                PlanetReal p = EditorHelper.GetObject<PlanetReal>(child);

                if (p != null)
                {
                    list.Add(p);
                }
            }
        }

        /// <summary>
        /// Same whole-scene scan for asteroid belts. Each belt refreshes its asteroids' cached
        /// transforms before it is added.
        /// </summary>
        private static void GrabBelts(Loaders.JSectorDescription sector)
        {
            sector.Belts.Clear();
            GameObject[] gameObjects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));

            AsteroidBelt[] belts = gameObjects
                .Select(go => EditorHelper.GetObject<AsteroidBelt>(go))
                .Where(b => b != null)
                .ToArray();

            foreach (AsteroidBelt b in belts)
            {
                b.UpdateAsteroidCaches();
                sector.Belts.Add(b);
            }
        }









        /// <summary>
        /// Expects an object named "_Nebula" with at least one child. The first child's name
        /// becomes the prefab name, while position, rotation and world scale come from the parent.
        /// Colour is read from _Color, falling back to _Tint; with neither, an error is logged and
        /// desc.color keeps its previous value.
        /// </summary>
        public static void GrabNebula(BackgroundDesc desc)
        {
            GameObject nebulaObj = GameObject.Find(SectorIO.NebulaXPath);

            desc.prefabName = nebulaObj.transform.GetChild(0).gameObject.name;
            desc.position = nebulaObj.transform.position;
            desc.rotation = nebulaObj.transform.rotation;
            desc.scale = nebulaObj.transform.lossyScale;


            Renderer renderer = nebulaObj.GetComponentInChildren<Renderer>();
            if (renderer.material.HasProperty("_Color"))
            {
                desc.color = renderer.material.color;
            }
            else if (renderer.material.HasProperty("_Tint"))
            {
                desc.color = renderer.material.GetColor("_Tint");
            }
            else
            {
                Debug.LogError("GrabNebula(): Couldn't save color");
            }
        }

        /// <summary>
        /// Unlike the other background grabbers, this one switches to the first child before
        /// reading. The saved transform is therefore the child's, not the container's. Colour is
        /// saved only when the material has _Color.
        /// </summary>
        private static void GrabStarsVariances(BackgroundDesc desc)
        {
            GameObject nebulaObj = GameObject.Find(SectorIO.StarsvariancesXPath);

            nebulaObj = nebulaObj.transform.GetChild(0).gameObject;

            desc.prefabName = nebulaObj.name;
            desc.position = nebulaObj.transform.position;
            desc.rotation = nebulaObj.transform.rotation;
            desc.scale = nebulaObj.transform.lossyScale;

            Renderer renderer = nebulaObj.GetComponentInChildren<Renderer>();
            if (renderer.material.HasProperty("_Color"))
            {
                desc.color = renderer.material.color;
            }
        }

        /// <summary>
        /// Works like GrabNebula but has no _Tint fallback.
        /// </summary>
        private static void GrabStars(BackgroundDesc desc)
        {
            GameObject nebulaObj = GameObject.Find(SectorIO.StarsXPath);

            desc.prefabName = nebulaObj.transform.GetChild(0).gameObject.name;
            desc.position = nebulaObj.transform.position;
            desc.rotation = nebulaObj.transform.rotation;
            desc.scale = nebulaObj.transform.lossyScale;

            Renderer renderer = nebulaObj.GetComponentInChildren<Renderer>();
            if (renderer.material.HasProperty("_Color"))
            {
                desc.color = renderer.material.color;
            }
        }

        /// <summary>
        /// The only background object that may be absent. When "_StarsMult" is missing, desc is
        /// left unchanged and the save continues.
        /// </summary>
        private static void GrabStarsMultiply(BackgroundDesc desc)
        {
            GameObject nebulaObj = GameObject.Find(SectorIO.Starsmultiply);

            if (nebulaObj == null)
            {
                Log.DebugInfo(SectorIO.Starsmultiply + " not found");
                return;
            }

            desc.prefabName = nebulaObj.transform.GetChild(0).gameObject.name;
            desc.position = nebulaObj.transform.position;
            desc.rotation = nebulaObj.transform.rotation;
            desc.scale = nebulaObj.transform.lossyScale;

            Renderer renderer = nebulaObj.GetComponentInChildren<Renderer>();
            if (renderer.material.HasProperty("_Color"))
            {
                desc.color = renderer.material.color;
            }
        }




        /// <summary>
        /// Finds every active object named MovingNebulaConstructor.goName and records its first
        /// child. That child's transform, _MainTex offset and scale, colour and material suffix
        /// describe one moving nebula.
        /// </summary>
        private static void GrabMovingNebulas(List<MovingNebulaDesc> list)
        {
            list.Clear();

            GameObject[] allGameObjects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));

            GameObject[] nebulas = allGameObjects.Where(n => n.name == MovingNebulaConstructor.goName)
                .Select(m => m.transform.GetChild(0).gameObject)
                .ToArray();

            foreach (GameObject go in nebulas)
            {
                MovingNebulaDesc desc = new MovingNebulaDesc();
                desc.position = go.transform.position;
                desc.rotation = go.transform.rotation;
                desc.scale = go.transform.lossyScale;
                desc.modelName = go.name;

                // Drops the last underscore and everything after it, so "Cloud_big_2" is stored as
                // "Cloud_big". Names without an underscore are kept whole.
                if (desc.modelName.Contains("_"))
                    desc.modelName = desc.modelName.Substring(0, desc.modelName.LastIndexOf("_"));

                Material mat = go.GetComponent<Renderer>().material;

                desc.textureOffset = mat.GetTextureOffset("_MainTex");
                desc.textureScale = mat.GetTextureScale("_MainTex");
                desc.color = mat.GetColor("_Color");

                string suffix = GetMaterialSuffix(go);
                desc.matSuffix = suffix;

                list.Add(desc);
            }
        }

        /// <summary>
        /// Gets a suffix for nebula!
        /// </summary>
        /// <param name="obj">Nebula</param>
        /// <remarks>
        /// Suffix is an '_' with a string after it.
        /// </remarks>
        /// <returns>Suffix.</returns>
        private static string GetMaterialSuffix(GameObject obj)
        {
            // Unity names per-renderer material copies like "Dust_red (Instance)". Cutting at the
            // first space gives "Dust_red", and the part after the last underscore, "red", is
            // returned. "Dust (Instance)" gives an empty suffix.
            string matName = obj.GetComponent<Renderer>().material.name;
            string suffix = matName.Split(' ')[0];
            string[] suffix2 = suffix.Split(new char[] { '_' });
            suffix = suffix2.Length > 1 ? suffix2[suffix2.Length - 1] : string.Empty;
            return suffix;
        }

        /// <summary>
        /// Sector size is copied from the CubeGizmos on EditorLevel's bound box.
        /// </summary>
        static void GrabSize(Loaders.JSectorDescription desc)
        {
            EditorLevel level = EditorLevel.GetInstance();
            desc.Size = level.boundBox.GetComponent<CubeGizmos>() .Size;
        }

    }
}
