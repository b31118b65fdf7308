/*
 * Applies ship skins that come from prefabs carrying a SubstanceSkinProvider, using the provider's
 * procedural material or its plain fallback. SelectSkin maps empty or "default" names to this
 * class's default key, skips a skin that is already applied, rebuilds requiredMaterials at once,
 * and starts LoadSubstance on Game.Instance. LoadSubstance handles the skin's material entries in
 * order: it loads each prefab, may rebuild the substance, and assigns the result to the
 * skinRenderers whose materialIndex equals that entry's position. Outside shop view it also
 * refills the DamagedHull damage material lists. OnDestroy stops the running load.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity5AssetHandling;
using UnityEngine;

/// <summary>
/// A named skin; the position of each entry in materials is the index that
/// ShipSkinRenderer.materialIndex refers to.
/// </summary>
[System.Serializable]
public class ShipSkinMaterial
{
    public string key = string.Empty;
    public List<SubstanceMaterialManager> materials = new List<SubstanceMaterialManager>();
}

[System.Serializable]
public class SubstanceMaterialManager
{
    // prefab name that holds skin data of the material
    public string skinPrefab;
}

[System.Serializable]
public class ShipSkinRenderer
{
    public Renderer renderer;
    /// <summary>
    /// Position in the selected skin's materials list whose material this renderer receives.
    /// </summary>
    public int materialIndex;
}

public class ShipSkinSubstance : SingleLODListener
{
    /// <summary>
    /// Rebuilt synchronously in SelectSkin before the asynchronous load starts.
    /// </summary>
    public List<ProceduralMaterial> requiredMaterials = new List<ProceduralMaterial>();

    public bool Loaded { get; set; }
    public static bool ShowShipSkins { get; set; }
    /// <summary>
    /// Static switch that lets every ship use procedural materials; see
    /// CheckUsingSubstanceMaterial.
    /// </summary>
    public static bool UseProceduralTextures { get; set; }

    public List<ShipSkinMaterial> skins = new List<ShipSkinMaterial>();
    public List<ShipSkinRenderer> skinRenderers = new List<ShipSkinRenderer>();

    /// <summary>
    /// Unlike ShipSkin's default key, this is "advanced", so empty or "default" requests load the
    /// skin keyed "advanced".
    /// </summary>
    public const string DEFAULT_SKIN_KEY = "advanced";

    private string appliedSkin;
    /// <summary>
    /// Kept so OnDestroy can stop the load on Game.Instance, which is the object that runs it.
    /// </summary>
    private Coroutine loadingRoutine;

    public void SelectSkin(string name, Renderer[] activeRenderers, bool isAdvanced, bool isShipInShopView)
    {
        if (name == string.Empty || name == "default")
        {
            name = DEFAULT_SKIN_KEY;
        }

        if (!ShipSkin.ShowSkin(this.SpaceObject))
        {
            name = DEFAULT_SKIN_KEY;
        }

        if (this.appliedSkin == name)
        {
            return;
        }

        this.Loaded = false;

        var selectedSkin = this.GetSkin(name);
        if (selectedSkin == null)
        {
            Debug.LogWarning("ShipSkin - couldn't find substance skin '" + name + "' for object: " + transform.root.name);
            // Passing null sets Loaded and leaves appliedSkin null, so a repeated request for the
            // same missing name is not skipped and logs again.
            this.OnSkinLoaded(null);
            return;
        }

        // RebuildTexturesImmediately blocks, so these textures are ready before the first frame of
        // the coroutine.
        this.BuildRequiredMats(isShipInShopView);
        loadingRoutine = Game.Instance.StartCoroutine(this.LoadSubstance(selectedSkin, isShipInShopView, isAdvanced));
    }

    IEnumerator LoadSubstance(ShipSkinMaterial selectedSkin, bool isShipInShopView, bool isAdvanced)
    {
        var materialIndex = 0;

        foreach (var skinDescription in selectedSkin.materials)
        {
            // 1) step: load mat and procedural material
            // 2) step: apply new properties and wait for substance to rebuild it
            // 3) step: reapply properties to ship for every renderer

            // load material

            var skinAssetRequest = AssetCatalogue.Instance.Request(skinDescription.skinPrefab + ".prefab", this.SpaceObject != null && this.SpaceObject.IsMe);

            // The request's second argument is whether the object is the local player's; the asset
            // is polled once per frame.
            while (!skinAssetRequest.IsDone)
            {
                yield return 0;
            }

            // Sometimes happens, after skins were loaded, the ship root is destroyed, e.g. ship spawns clientside,
            // gets destroyed quickly after.
            if (this.SpaceObject != null && this.SpaceObject.Root == null)
            {
                Debug.LogWarning("ShipSkinSubstance: Root destroyed for SpaceObject: " + this.SpaceObject.Name);
                // yield break ends the whole load without OnSkinLoaded, so Loaded stays false and
                // appliedSkin keeps its old value.
                yield break;
            }

            // Damage materials are cleared before the first entry is applied and then refilled with the
            // new renderer materials further down.
            if (materialIndex == 0 && !isShipInShopView && this.SpaceObject != null)
            {
                // Remove all damage materials from this ship's components (resizing the ship).
                var damagedHullComponents = this.SpaceObject.Root.gameObject.GetComponentsInChildren<DamagedHull>(true);
                // The true argument includes inactive children, so hidden hull parts also lose
                // their old damage materials.
                for (var d = 0; d < damagedHullComponents.Length; d++)
                {
                    damagedHullComponents[d].DamageMaterials.Clear();
                }
            }

            var skinObject = (GameObject)skinAssetRequest.Asset;
            if (skinObject == null)
            {
                Debug.LogError("NULL skin object for skin '" + skinAssetRequest.AssetName + "'" );
                continue;
            }

            var skinProvider = skinObject.GetComponent<SubstanceSkinProvider>();
            if (skinProvider == null)
            {
                Debug.LogError("Invalid skin object for " + skinDescription.skinPrefab);
                // Unlike a null asset, which moves on to the next entry, a prefab without a
                // provider ends the load with Loaded still false.
                yield break;
            }

            var material = skinProvider.fallbackMaterial;
            var proceduralMaterial = skinProvider.substanceMaterial;
            // The procedural material is used only if the provider has one and the view is the
            // shop, the global switch is on, or the ship is the local player's. Example: a remote
            // ship in space with the switch off gets fallbackMaterial.
            var useSubstance = proceduralMaterial != null && this.CheckUsingSubstanceMaterial(isShipInShopView);
            if (useSubstance)
            {
                // OnRendererChanged passes true only for ships with a paint texture. The rebuild
                // is asynchronous, so isProcessing is polled each frame.
                proceduralMaterial.SetProceduralBoolean("Advanced_Ship_Weathering", isAdvanced);
                proceduralMaterial.RebuildTextures();

                while (proceduralMaterial.isProcessing)
                {
                    yield return 0;
                }
            }

            foreach (var skinRenderer in this.skinRenderers)
            {
                if (skinRenderer.materialIndex != materialIndex)
                {
                    continue;
                }

                if (skinRenderer.renderer == null)
                {
                    // Ends the load without OnSkinLoaded, leaving Loaded false.
                    yield break;
                }

                skinRenderer.renderer.material = useSubstance ? proceduralMaterial : material;
                if (!isShipInShopView && this.SpaceObject != null)
                {
                    // Every DamagedHull under the root gets every assigned renderer's material.
                    // Reading renderer.material back returns the renderer's own instance.
                    var damagedHullComponents = this.SpaceObject.Root.gameObject.GetComponentsInChildren<DamagedHull>(true);
                    for (var d = 0; d < damagedHullComponents.Length; d++)
                    {
                        damagedHullComponents[d].DamageMaterials.Add(skinRenderer.renderer.material);
                    }
                }
            }

            materialIndex++;
        }

        this.OnSkinLoaded(selectedSkin.key);
    }

    /// <summary>
    /// Game.Instance can already be gone when this object is destroyed, so it is checked before the
    /// coroutine is stopped.
    /// </summary>
    protected override void OnDestroy()
    {
        if (this.loadingRoutine != null && Game.Instance != null)
        {
            Game.Instance.StopCoroutine(this.loadingRoutine);
        }
    }

    private void OnSkinLoaded(string name)
    {
        this.Loaded = true;
        this.appliedSkin = name;
    }

    /// <summary>
    /// Null entries are logged and skipped, so one missing material does not stop the others from
    /// rebuilding.
    /// </summary>
    private void BuildRequiredMats(bool isShipInShopView)
    {
        // build materials
        foreach (var mat in this.requiredMaterials)
        {
            if (mat == null)
            {
                Debug.LogError("Required material is missing for ship skin: " + base.name);
                continue;
            }

            mat.RebuildTexturesImmediately();
        }
    }

    private ShipSkinMaterial GetSkin(string name)
    {
        for (var i = 0; i < this.skins.Count; i++)
        {
            if (this.skins[i].key == name)
            {
                return this.skins[i];
            }
        }

        return null;
    }

    public void SwitchToDefaultSkin()
    {
        // The empty renderer array, isAdvanced false and shop view true mean the procedural
        // material is used whenever the provider has one, and DamagedHull lists are left
        // untouched.
        this.SelectSkin(DEFAULT_SKIN_KEY, new Renderer[0], false, true);
    }

    private bool CheckUsingSubstanceMaterial(bool isShipInShopView)
    {
        return isShipInShopView
           || UseProceduralTextures
           || (this.SpaceObject != null && this.SpaceObject.IsMe);
    }

    /// <summary>
    /// A painted ship loads its paint texture skin with advanced weathering. Any other Ship loads
    /// the default without it. Objects that are not ships are ignored.
    /// </summary>
    protected virtual void OnRendererChanged(Renderer[] newRenderers)
    {
        var ship = this.SpaceObject as Ship;
        if (ship != null && ship.Bindings != null && ship.Bindings.paintSystem != null
            && ship.Bindings.paintSystem.paintTexture.Length > 0)
        {
            this.SelectSkin(ship.Bindings.paintSystem.paintTexture, newRenderers, true, false);
        }
        else if (ship != null)
        {
            this.SelectSkin(DEFAULT_SKIN_KEY, newRenderers, false, false);
        }
    }
}
