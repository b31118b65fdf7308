using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 618 // dont give us the deprecated message. We need to work with a deprecated framework at the moment anyway.

/// <summary>
/// Shared helpers for faction UI paths, ship model preparation, geometry, parsing and background
/// asset loading.
/// </summary>
public static class BgoUtils
{
    /// <summary>
    /// Determines which folder of ui textures to use for the given faction.
    /// </summary>
    /// <returns></returns>
    public static string FactionUiFolder(Faction faction)
    {
        // Only Cylon has its own folder. Every other faction uses the base folder.
        switch (faction)
        {
            case Faction.Cylon:
                return "_cylon/";
            case Faction.Neutral:
                return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the NGUI atlas for the provided GUICard.
    /// </summary>
    public static UIAtlas GetNguiAtlas(GUICard guiCard)
    {
        // The folder depends on the player's faction, not on the card, so one card can resolve to
        // different atlases.
        string atlasPath = FactionUiFolder(Game.Me.Faction) + Utils.GetFilenameFromPath(guiCard.GUIAtlasTexturePath);

        var gui = Resources.Load("GUI/gui_2013/atlas/" + atlasPath, typeof(GameObject)) as GameObject;
        if (gui == null)
        {
            Debug.LogError("Unknown atlas: " + atlasPath);
            return null;
        }
        return gui.GetComponent<UIAtlas>();
    }

    /// <summary>
    /// Applies the default skin and advanced paint on the given GameObject instance.
    /// </summary>
    public static void ApplyDefaultSkin(GameObject shipGameObject, bool isAdvanced)
    {
        var skin = shipGameObject.GetComponentInChildren<ShipSkin>();
        var paintSkin = shipGameObject.GetComponentInChildren<ShipSkinSubstance>();

        if (skin != null)
        {
            // Resets Loaded before SelectSkin so the skin is applied again even if it was loaded
            // before.
            skin.Loaded = false;
            skin.SelectSkin("default");
        }
        if (paintSkin != null)
        {
            paintSkin.Loaded = false;
            paintSkin.SelectSkin(
                "advanced",
                shipGameObject.GetComponentsInChildren<Renderer>(),
                isAdvanced, 
                false); // I do not want to always have the advanced paint
        }
    }

    // Turns the given ship-model into a puppet, only keeping important transform bones and some other stuff.
    private static void TurnShipIntoPuppet(GameObject ship, string[] childrenWhitelist, List<Type> additionalComponentWhitelist = null)
    {
        // These types stay on the root. Every other root component is destroyed.
        List<Type> componentWhitelist = new List<System.Type>()
                                            {
                                                typeof (ShipSkin),
                                                typeof(Transform),
                                                typeof (ShipSkinSubstance),
                                                typeof (Gearbox)
                                            };
        if (additionalComponentWhitelist != null)
        {
            componentWhitelist.AddRange(additionalComponentWhitelist);
        }

        // Only direct children are checked. A child is kept if its lower-cased name contains a
        // whitelist entry, so "LOD1_hull" matches "lod1". Every other child is deactivated, not
        // destroyed.
        foreach (Transform t in ship.transform)
        {
            var t1 = t;
            var inWhitelist = childrenWhitelist.Any(s => t1.name.ToLower().Contains(s));
            if (!inWhitelist)
                t.gameObject.SetActive(false);
            else
                foreach (var renderer in t.GetComponentsInChildren<Renderer>())
                    renderer.enabled = true;
        }

        var components = ship.GetComponents<Component>();
        for (int i = 0; i < components.Length; i++)
        {
            var componentType = components[i].GetType();

            if (componentWhitelist.Contains(componentType))
                continue;

            // Object.Destroy is deferred to the end of the frame, so the removed components still
            // exist while the caller continues in this frame.
            UnityEngine.Object.Destroy(components[i]);
        }
    }

    /// <summary>
    /// Removes unnecessary children and components.
    /// </summary>
    public static void CleanupModelForShopView(GameObject ship)
    {
        string[] childrenWhitelist = { "lod1", "sticker" };
        TurnShipIntoPuppet(ship, childrenWhitelist);
    }

    /// <summary>
    /// Removes unnecessary children and components.
    /// </summary>
    public static void CleanupModelForCutscene(GameObject ship)
    {
        // Uses lod1 when any direct child name contains it. Otherwise it falls back to lod4.
        bool hasLod1Children = ship.transform.Cast<Transform>().Any(t => t.name.ToLower().Contains("lod1"));
        string lod1Or4 = hasLod1Children ? "lod1" : "lod4";

        string[] childrenWhitelist = { lod1Or4, "sticker", "engine", "gearbox", "thruster" };
        List<System.Type> componentWhitelist = new List<System.Type>()
                                             {
                                                 typeof (Gearbox),
                                                 typeof(Thrusters),
                                                 typeof (JumpEffectNew),
                                                 typeof(ShipSkinSubstance)
                                             };
        TurnShipIntoPuppet(ship, childrenWhitelist, componentWhitelist);
    }

    ///<summary>
    /// Creates a copy of the given ship model for the cutscene usage.
    ///</summary>
    public static GameObject CreateShipCopyForCutscene(GameObject originalShipModel)
    {
        if (originalShipModel == null)
        {
            Debug.LogError("CreateShipCopyForCutscene(): parsed ship to copy was null");
            return null;
        }

        GameObject shipHolderGameObject = new GameObject("Cutscene_ShipCopy_" + originalShipModel.name);
        // The copy sits at the origin of a holder with unit scale and no rotation. Callers
        // position the holder, not the ship.
        GameObject shipGameObject = UnityEngine.Object.Instantiate(originalShipModel) as GameObject;
        shipGameObject.transform.localScale = Vector3.one;
        shipGameObject.transform.parent = shipHolderGameObject.transform;
        shipGameObject.transform.localPosition = Vector3.zero;
        shipGameObject.transform.localRotation = Quaternion.identity;
        CleanupModelForCutscene(shipGameObject);

        // Correctly initialize original engine scale
        ShipEngine[] engines = originalShipModel.GetComponentsInChildren<ShipEngine>(true);
        ShipEngine[] engineCopies = shipGameObject.GetComponentsInChildren<ShipEngine>(true);
        for (int i = 0; i < engines.Count(); ++i)
        {
            engineCopies[i].FlareOriginalScale = engines[i].FlareOriginalScale;
        }
        return shipHolderGameObject;
    }

    /// <summary>
    /// set length of vector (Change vector size) while retaining the vectors direction
    /// </summary>
    /// <param name="vector">Vector to change</param>
    /// <param name="size">Vectors new Size</param>
    /// <returns></returns>
    public static Vector3 SetVectorLength(Vector3 vector, float size)
    {
        //normalize the vector
        Vector3 vectorNormalized = Vector3.Normalize(vector);

        //scale the vector
        return vectorNormalized *= size;
    }


    /// <summary>
    /// This function returns true if the ray intersects with the sphere, 
    /// and the point of intersection is nearest to the start of the ray.
    /// </summary>
    /// <param name="intersectionPoint">The point of interstection between the ray and the sphere</param>
    /// <param name="rayStart">The start of the ray to compare on collision</param>
    /// <param name="rayDirection">The direction of the ray to compare on collision</param>
    /// <param name="sphereCenter">The center of the sphere in world coordinates</param>
    /// <param name="sphereRadius">The radius of the sphere</param>
    /// <returns></returns>
    public static bool RaySphereIntersection(out Vector3 intersectionPoint, Vector3 rayStart, Vector3 rayDirection, Vector3 sphereCenter, float sphereRadius)
    {
        // Solves |start + t*dir - center|^2 = r^2. The "a" term is taken as 1, so dir is expected
        // to be a unit vector. Example: start (0,0,-5), dir (0,0,1), center 0, r 1 gives b=10,
        // c=24, disc=4, t=-4 or -6.
        Vector3 difference = rayStart - sphereCenter;
        float otherPart = 2 * Vector3.Dot(rayDirection, difference);
        float theQuadraticMess = Vector3.Dot(difference, difference) - (sphereRadius * sphereRadius);
        float someMess = otherPart * otherPart - 4 * theQuadraticMess;
    
        // If smaller than 0, the ray is far away from the sphere.
        // If 0, the ray is close to the sphere, but it does not intersect it.
        // If larger than 0, than the ray intersects the sphere. Note that if it is larger than 0, then tMinus must be smaller than tPlus.
        if (someMess > 0)
        {
            float tMinus = (-otherPart - Mathf.Sqrt(someMess)) / 2;
            float tPlus = (-otherPart + Mathf.Sqrt(someMess)) / 2;

            // Must be greater than 0 so it is on the positive part of the ray (starting at the ray's origin).
            if (tMinus >= 0 && tPlus >= 0)
            {
                intersectionPoint = rayStart + rayDirection * tMinus;
                return true;

            }
            // A negative tMinus with a non-negative tPlus means the ray starts inside the sphere,
            // so the exit point is returned.
            if (tMinus < 0 && tPlus >= 0)
            {
                intersectionPoint = rayStart + rayDirection * tPlus;
                return true;
            }
        }

        intersectionPoint = Vector3.zero;
        return false;
    }


    private static readonly string[] colonialShips = new[] { "ship_viper", "ship_raptor", "ship_rhino", "ship_berserker", "ship_avenger", "ship_dominator", "ship_halberd", "ship_gunstar", "ship_cruiser", "ship_dreadnought", "ship_gungnir", "ship_brimir" };
    private static readonly string[] cylonShips = new[] { "ship_raider", "ship_heavy_raider", "ship_war_raider", "ship_scout", "ship_wrath", "ship_spectre", "ship_banshee", "ship_liche", "ship_nova", "ship_phantom", "ship_sentinel", "ship_nidhogg", "ship_surtur" };
    /// <summary>
    /// Uses an exact, case-sensitive name match. Unknown names return Neutral.
    /// </summary>
    public static Faction GetFactionForShip(string shipname)
    {
        if (colonialShips.Contains(shipname)) return Faction.Colonial;
        if (cylonShips.Contains(shipname)) return Faction.Cylon;
        return Faction.Neutral;
    }

    public static bool Vector3FromString(string inputString, out Vector3 outputVector)
    {
        // Spaces and brackets are removed, so "(1, 2, 3)" parses. Entries past the third are
        // ignored.
        string[] vectorArray = inputString.Replace(" ", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty).Split(',');

        if (vectorArray.Length < 3)
        {
            outputVector = Vector3.zero;
            return false;
        }

        float x;
        float y;
        float z;

        // Every component is still assigned on failure; TryParse leaves a failed component at 0.
        // The parse follows the current culture.
        bool vectorCorrect = true;

        vectorCorrect &= float.TryParse(vectorArray[0], out x);
        vectorCorrect &= float.TryParse(vectorArray[1], out y);
        vectorCorrect &= float.TryParse(vectorArray[2], out z);

        outputVector.x = x;
        outputVector.y = y;
        outputVector.z = z;

        return vectorCorrect;
    }

    public static bool Vector3FromString(string xS, string yS, string zS, out Vector3 outputVector)
    {
        float x;
        float y;
        float z;

        bool vectorCorrect = true;

        vectorCorrect &= float.TryParse(xS, out x);
        vectorCorrect &= float.TryParse(yS, out y);
        vectorCorrect &= float.TryParse(zS, out z);

        outputVector.x = x;
        outputVector.y = y;
        outputVector.z = z;

        return vectorCorrect;
    }

    // searches for the renderer with the largest measurement at Z axis, if that might be enough
    public static Bounds MeasureRenderingBounds(GameObject model)
    {
        // Only MeshRenderer is measured, so skinned meshes are ignored. An empty model gives zero
        // bounds at the origin.
        var renderers = model.GetComponentsInChildren<MeshRenderer>();
        if (renderers.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
        var renderer = renderers[0];
        foreach (var r in renderers)
            if (r.bounds.size.z > renderer.bounds.size.z)
                renderer = r;
        return renderer.bounds;
    }

    #region Asset Bundle Helper

    public delegate void AssetLoadedCallback<T>(T loadedAsset);

    private static LoaderBehaviour _loaderBehaviour;
    /// <summary>
    /// Lazily creates a hidden host object for coroutines and recreates it if it was destroyed, for
    /// example by a scene change.
    /// </summary>
    private static LoaderBehaviour loaderBehaviour
    {
        get
        {
            if (_loaderBehaviour == null)
            {
                var go = new GameObject();
                _loaderBehaviour = go.AddComponent<LoaderBehaviour>();
            }
            return _loaderBehaviour;
        }
    }


    // a dummy class, which is used to start coroutine in the void LoadAssetFromBundle
    private class LoaderBehaviour : MonoBehaviour { }
    
    /// <summary>
    /// loads an asset and returns it
    /// </summary>
    public static void LoadAssetFromBundle<T>(string filename, AssetLoadedCallback<T> assetLoadedCallback) where T: class
    {
        loaderBehaviour.StartCoroutine(LoadAssetCoroutine(filename, assetLoadedCallback));
    }

    private static IEnumerator LoadAssetCoroutine<T>(string fileName, AssetLoadedCallback<T> assetLoadedCallback) where T: class 
    {
        // That must be ensured for 4.2 --> 4.5.1 migration due to changed asset loader for new unity version
        fileName = fileName.ToLower();

        var assetRequest = Unity5AssetHandling.AssetCatalogue.Instance.Request(fileName, removeFromLoadedList: false);
        while (!assetRequest.IsDone)
            yield return 0;

        // The callback never runs when loading fails, and it gets null when the asset is not of
        // type T.
        if (assetRequest.Asset != null)
            assetLoadedCallback(assetRequest.Asset as T);
        else
            Debug.LogError("BgoUtils:LoadAssetCoroutine<T>: Did not load the requestes asset (requested asset name was: " + fileName + ")");
    }

    #endregion

#region Logging

/// <summary>
/// Grows without limit. Messages that differ in any way are each logged once.
/// </summary>
private static readonly HashSet<string> _loggedMessages = new HashSet<string>();

/// <summary>
/// Logs the errorMessage using Debug.LogError, but only if the error message has not occured before. This 
/// helps prevent console spamming.
/// </summary>
/// <param name="errorMsg">A unique error message to log</param>
public static void LogOnce(string errorMsg)
{
    if (!_loggedMessages.Contains(errorMsg))
    {
        _loggedMessages.Add(errorMsg);
        Debug.LogError(errorMsg);
    }
}

#endregion

}
