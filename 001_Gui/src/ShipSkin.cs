/*
 * Swaps the materials on a ship's renderers between a default setup and named skins, loading each
 * named skin's materials through the asset catalogue on a coroutine run by Game.Instance.
 * SelectSkin first turns the requested name into the one to use, skips work when that skin is
 * already applied, and then either writes the default material arrays directly or starts LoadSkin.
 * Both paths end in OnSkinLoaded, which records the applied name and sets Loaded.
 * OnRendererChanged picks the skin from the ship's paint system and sets the damaged hull's rust
 * flag to match.
 */
using System.Collections;
using System.Collections.Generic;
using Unity5AssetHandling;
using UnityEngine;

public class ShipSkin : SingleLODListener
{
    public const string DEFAULT_SKIN_KEY = "default";
    public const string ADVANCED_SKIN_KEY = "advanced";

    public bool Loaded { get; set; }
    /// <summary>
    /// Static, so one switch covers every instance; ShowSkin reads it.
    /// </summary>
    public static bool ShowShipSkins { get; set; }

    /// <summary>
    /// For some reason some pieces of ships with skins (e.g. Slush Engine in shop) use this default skin setup (with
    /// first material override). Don't know why.
    /// </summary>
    public ShipSkinDefault[] defaultSkinSetup;

    private bool renderTableInit = false;

    /// <summary>
    /// Starts with a single entry keyed DEFAULT_SKIN_KEY; GetSkin returns the first entry whose key
    /// matches.
    /// </summary>
    public List<ShipSkinMaterials> skins = new List<ShipSkinMaterials>() { new ShipSkinMaterials(DEFAULT_SKIN_KEY) };
    /// <summary>
    /// Stays null until OnSkinLoaded first runs, so the equality check in SelectSkin cannot skip
    /// the first request for a non-null name.
    /// </summary>
    private string appliedSkin;

    private readonly List<Renderer> renderers = new List<Renderer>();

    /// <summary>
    /// Collects the renderers on this object and its children into the table; SelectSkin calls this
    /// lazily before its first material change.
    /// </summary>
    public void InitRendererTable()
    {
        this.renderers.Clear();
        foreach (var renderer in this.gameObject.GetComponentsInChildren<Renderer>())
        {
            this.renderers.Add(renderer);
        }

        this.renderTableInit = true;
    }

    /// <summary>
    /// True when the global switch is on, when the object is the local player's, or when a
    /// RoomLevel exists. Example: a remote ship in space with ShowShipSkins off gets false, so it
    /// stays on the default skin.
    /// </summary>
    public static bool ShowSkin(SpaceObject spaceObject)
    {
        var isRoomLevel = RoomLevel.GetLevel() != null;
        var isMyShip = spaceObject != null && spaceObject.IsMe;

        return ShowShipSkins || isMyShip || isRoomLevel;
    }

    public void SelectSkin(string name)
    {
        if (name == ADVANCED_SKIN_KEY)
        {
            name = DEFAULT_SKIN_KEY;
        }

        if (!ShowSkin(this.SpaceObject))
        {
            name = DEFAULT_SKIN_KEY;
        }

        // This check comes after both remappings, so a request for "advanced" while the default
        // skin is applied returns here without doing anything.
        if (this.appliedSkin == name)
        {
            return;
        }

        // Loaded stays false until OnSkinLoaded runs; for a named skin that happens frames later,
        // when LoadSkin finishes.
        this.Loaded = false;
        if (!this.renderTableInit)
        {
            this.InitRendererTable();
        }

        if (name == DEFAULT_SKIN_KEY)
        {
            this.SwitchToDefaultSkin();
            return;
        }

        var selectedSkin = this.GetSkin(name);
        if (selectedSkin == null)
        {
            Debug.LogWarning("ShipSkin - couldn't find skin: " + name + " , use default skin instead");
            this.SwitchToDefaultSkin();
            return;
        }

        // The coroutine runs on Game.Instance, so it depends on that object staying alive rather
        // than this component.
        Game.Instance.StartCoroutine(this.LoadSkin(selectedSkin));
    }

    /// <summary>
    /// Each mapping overwrites the first materials.Length slots of every listed renderer and keeps
    /// any later slots. The array is read, edited and assigned back because Renderer.materials
    /// returns a copy. Null renderers are skipped.
    /// </summary>
    public void SwitchToDefaultSkin()
    {
        foreach (var rendererMapping in this.defaultSkinSetup)
        {
            for (var r = 0; r < rendererMapping.renderers.Count; r++)
            {
                if (rendererMapping.renderers[r] == null)
                {
                    continue;
                }

                var rendererMaterials = rendererMapping.renderers[r].materials;
                for (var m = 0; m < rendererMapping.materials.Length; m++)
                {
                    rendererMaterials[m] = rendererMapping.materials[m];
                }

                rendererMapping.renderers[r].materials = rendererMaterials;
            }
        }

        this.OnSkinLoaded(DEFAULT_SKIN_KEY);
    }

    /// <summary>
    /// Material name i is requested as its lowercase name plus ".mat" and written into slot i of
    /// each listed renderer. Example: names ["Hull", "Glass"] load "hull.mat" into slot 0 and
    /// "glass.mat" into slot 1. Each request is polled once per frame until it is done. A null
    /// result is logged and still assigned.
    /// </summary>
    IEnumerator LoadSkin(ShipSkinMaterials selectedSkin)
    {
        foreach (var skinDescription in selectedSkin.materials)
        {
            for (var i = 0; i < skinDescription.materialNames.Length; i++)
            {
                var materialName = skinDescription.materialNames[i];

                var skinAssetRequest = AssetCatalogue.Instance.Request(materialName.ToLowerInvariant() + ".mat", this.SpaceObject != null && this.SpaceObject.IsMe);

                while (!skinAssetRequest.IsDone)
                {
                    yield return 0;
                }

                var material = (Material)skinAssetRequest.Asset;

                if (material == null)
                {
                    Debug.LogWarning("Material for " + materialName + " is NULL");
                }

                // this might be a performance bottleneck when materials are created, will need to find out if we can omit
                // it for the moments when instantiating static ship models
                for (var j = 0; j < skinDescription.renderers.Count; j++)
                {
                    if (skinDescription.renderers[j] == null)
                    {
                        continue;
                    }

                    var materials = skinDescription.renderers[j].materials;
                    materials[i] = material;
                    skinDescription.renderers[j].materials = materials;
                }
            }
        }

        // Runs only after every listed material has been processed, so Loaded turns true once the
        // whole skin is in place.
        this.OnSkinLoaded(selectedSkin.key);
    }

    private void OnSkinLoaded(string skinName)
    {
        this.appliedSkin = skinName;
        this.Loaded = true;
    }

    /// <summary>
    /// A ship with a non-empty paint texture clears the rust flag and selects that texture as a
    /// skin name. Anything else is marked as carrying the default skin without touching its
    /// materials, and is made rusty. Because appliedSkin then equals the default key, a later
    /// request for the default skin returns early.
    /// </summary>
    private void OnRendererChanged(Renderer[] newRenderers)
    {
        var ship = this.SpaceObject as Ship;
        var damagedHullComponent = this.GetComponent<DamagedHull>();
        if (ship != null && ship.Bindings != null && ship.Bindings.paintSystem != null
            && ship.Bindings.paintSystem.paintTexture.Length > 0)
        {
            if (damagedHullComponent != null)
            {
                damagedHullComponent.Rusty = false;
            }

            this.SelectSkin(ship.Bindings.paintSystem.paintTexture);
        }
        else
        {
            this.OnSkinLoaded(DEFAULT_SKIN_KEY);

            if (damagedHullComponent != null)
            {
                damagedHullComponent.Rusty = true;
            }
        }
    }

    /// <summary>
    /// Linear search by key; returns null when no entry matches, and SelectSkin then falls back to
    /// the default skin.
    /// </summary>
    private ShipSkinMaterials GetSkin(string name)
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
}
