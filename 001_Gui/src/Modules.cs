using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Object = UnityEngine.Object;

public class Modules : SingleLODListener
{
    // script properties
    Ship ship;
    readonly List<Renderer> renderers = new List<Renderer>();
    readonly List<GameObject> moduleInstances = new List<GameObject>();
    bool isBuilding;

    public static bool ShowModules
    { get; set; }

    /// <summary>
    /// Get all module bindings, check if bindings match faction (ship and object), create binding,
    /// enable or disable visibility according to distance from player
    /// </summary>
    private void Start()
    {
        this.ship = this.SpaceObject as Ship;
        // Only Cylon and Colonial have prefab names; a null SpaceObject passes this check.
        if (this.SpaceObject != null && this.SpaceObject.Faction != Faction.Cylon &&
            this.SpaceObject.Faction != Faction.Colonial)
        {
            Debug.LogWarning("No module bindings defined for faction: " + this.SpaceObject.Faction +
                " Object: " + this.SpaceObject.PrefabName);
            return;
        }
        // In the editor level a non-ship continues, but the else branch then needs SpaceObject to
        // be non-null.
        if (this.ship == null && !SectorEditorHelper.IsEditorLevel())
        {
            Debug.LogError("Modules have to be attached to Ship. GameObject: " + gameObject.name +
                " SpaceObject: " + this.SpaceObject);
            return;
        }
        else if (Modules.ShowModules || this.SpaceObject.IsMe)
        {
            StartCoroutine(BuildModules());
        }
    }

    private IEnumerator BuildModules()
    {
        // Stops a second build while modules exist or a build is running; RemoveModules must clear them first.
        if (moduleInstances.Count > 0 || isBuilding) yield break;
        isBuilding = true;

        // Might not yet be spawned
        while (this.ship is PlayerShip && !this.ship.SpawnedInSector)
        {
            yield return 0;
        }

        foreach (ShipModuleBinding bind in ship.Bindings.ModuleBindings)
        {
            var spot = ship.GetObjectPoint(bind.ObjectPointHash) as FixingSpot;
            if (spot != null)
            {
                string prefabName = string.Empty;
                if (ship.Faction == Faction.Cylon)
                {
                    prefabName = bind.Module.CylonPrefab;
                }
                else if (ship.Faction == Faction.Colonial)
                {
                    prefabName = bind.Module.ColonialPrefab;
                }

                // The binding gives a bare prefab name; the catalogue is asked for the ".prefab"
                // asset.
                prefabName += ".prefab";
                Unity5AssetHandling.AssetRequest moduleRequest = Unity5AssetHandling.AssetCatalogue.Instance.Request(prefabName, false);
                // Each module loads in turn, so one slow request holds up the ones after it.
                while (!moduleRequest.IsDone)
                {
                    yield return 0;
                }

                if (moduleRequest.Asset != null)
                {
                    // A spot with children gets a copy at every child; a bare spot gets one copy
                    // at itself.
                    if (spot.Transform.childCount == 0)
                    {
                        InstallModule(moduleRequest.Asset, spot.Transform);
                    }
                    else
                    {
                        foreach (Transform childTransform in spot.Transform)
                        {
                            InstallModule(moduleRequest.Asset, childTransform);
                        }
                    }
                }
            }
        }

        isBuilding = false;
        // after all modules are back on, re-apply current LOD
        OnSwitched(Level == 0);
    }

    private void OnDisable()
    {
        // Deactivating the object ends a running build, so a later EnableModules may build again.
        if (!gameObject.activeInHierarchy) isBuilding = false;
    }

    /// <summary>
    /// Called from Ship.cs DisplayShip to add modules paths from server.
    /// </summary>
    public void EnableModules()
    {
        // Start runs its faction and ship checks again, and BuildModules returns early if modules
        // already exist.
        Start();
    }

    /// <summary>
    /// Public interface. Disable all module instances and delete references
    /// </summary>
    public void RemoveModules()
    {
        if (this.moduleInstances == null || this.moduleInstances.Count == 0) return;

        foreach (GameObject module in this.moduleInstances)
        {
            Destroy(module);
        }

        // Both lists are cleared together because OnSwitched indexes renderers that belong to
        // these instances.
        this.moduleInstances.Clear();
        this.renderers.Clear();
    }

    /// <summary>
    /// Instantiate module at fixing spot. Add module renderer to rendered modules list and module to module instances list
    /// </summary>
    /// <param name="module">Reference on Module</param>
    /// <param name="target">Target spot transform</param>
    private void InstallModule(Object module, Transform target)
    {
        GameObject clone = (GameObject)Instantiate(module);
        // Zeroed local transform so the module sits exactly on its mounting point at its authored
        // size.
        clone.transform.parent = target;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localRotation = Quaternion.identity;
        clone.transform.localScale = Vector3.one;
        // Only the first renderer in each module is stored, so only that one follows LOD
        // switching.
        this.renderers.Add(clone.GetComponentInChildren<Renderer>());
        this.moduleInstances.Add(clone);
    }

    protected override void OnSwitched(bool value)
    {
        for (int i = 0; i < this.renderers.Count; i++)
        {
            this.renderers[i].enabled = value;
        }
    }
}
