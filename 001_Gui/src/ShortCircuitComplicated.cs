/*
 * Builds a lightning-and-glow effect on a space object's hull. Start reads hull paths from a
 * HullPathPoints component, creates one lightning bolt per path, and clones the active LOD model
 * as a slightly enlarged shell painted with one shared glow material. Everything it creates hangs
 * under a single cluster object parented to the model, so it all moves with the ship and OnDestroy
 * removes it in one step. A self-restarting Flicker coroutine tweens the glow alpha through
 * UpdateGlowColor. If hull paths or an active LOD object cannot be found, the component logs a
 * warning and removes itself before building anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DigitalRuby.ThunderAndLightning;

/// <summary>
/// Displays lightning that zips across the hull of the attached SpaceObject.
/// All operation is self-charged and runs continuously until the effect is removed.
/// </summary>
public class ShortCircuitComplicated : ModelScript
{

    /// <summary>
    /// Resources path of the lightning prefab; CreateLightningPath reads a LightningBoltPathScript
    /// from each clone of it.
    /// </summary>
    private const string PREFAB = "Fx/ShortCircuitComplex";
    /// <summary>
    /// Resources path of the glow material; Start instantiates a private copy so the flicker tween
    /// changes only this effect.
    /// </summary>
    private const string GLOW_MATERIAL = "Fx/lightning_glow";

    /// <summary>
    /// Average of the raw mesh bounds on x and z, used to scale lightning trunk width; e.g. bounds
    /// of 40 by 20 give 30.
    /// </summary>
    private float size;
    private Material glowMaterial;

    /// <summary>
    /// Parent of every object the effect creates; it stays null if Start exits early, which
    /// OnDestroy checks.
    /// </summary>
    private GameObject clusterObject;

    /// <summary>
    /// Keeps the missing burst prefab error to one log per component, even though
    /// CreateLightningPath runs once per hull path.
    /// </summary>
    private bool burstNotFoundErrorLogged;

    // --------------------------------------------------------------------------------------------

    #region MonoBehaviours

    void Start()
    {
        // Hull paths are searched anywhere under the root, not only under the model; a missing
        // component or a null path array aborts the effect.
        var hullPathPoints = SpaceObject.Root.GetComponentInChildren<HullPathPoints>();
        if (hullPathPoints == null || hullPathPoints.paths == null)
        {
            UnityEngine.Debug.LogWarning("No HullPathPoints found, cannot display ShortCircuit effect for " + SpaceObject.Root.name);
            // Every failure path ends by disabling and destroying the component; OnDestroy then
            // finds clusterObject still null and has nothing to clean up.
            enabled = false;
            Destroy(this);
            return;
        }

        // This lookup must succeed before anything is created, so failing here leaves nothing
        // behind.
        var activeRendererObject = GetActiveRendererObject(SpaceObject);
        if (activeRendererObject == null)
        {
            UnityEngine.Debug.LogWarning("No active renderer found, cannot display ShortCircuit effect for " + SpaceObject.Root.name);
            enabled = false;
            Destroy(this);
            return;
        }

        clusterObject = new GameObject("ShortCircuitEffect");
        // The identity local pose puts the cluster in model space, so hull path points and the
        // shell clone line up with the mesh.
        clusterObject.transform.parent = SpaceObject.Model.transform;
        clusterObject.transform.localPosition = Vector3.zero;
        clusterObject.transform.localRotation = Quaternion.identity;

        // Must be set before the path loop, because CreateLightningPath scales trunk width by it.
        size = (SpaceObject.MeshBoundsRaw.size.x + SpaceObject.MeshBoundsRaw.size.z) / 2f;

        // Requires clusterObject and size to be set already, since each path parents its bolt to
        // the cluster.
        foreach (var hullPath in hullPathPoints.paths)
        {
            CreateLightningPath(hullPath);
        }

        // The LOD object is a direct child of the model and the cluster sits at identity, so
        // copying its local pose places the clone exactly over it; the 1 percent scale-up puts the
        // glow surface just outside the hull.
        var shellClone = Instantiate(activeRendererObject);
        shellClone.name = "Shell";
        shellClone.transform.parent = clusterObject.transform;
        shellClone.transform.localPosition = activeRendererObject.transform.localPosition;
        shellClone.transform.localRotation = activeRendererObject.transform.localRotation;
        shellClone.transform.localScale *= 1.01f;

        var renderers = shellClone.GetComponentsInChildren<Renderer>();
        var flatLightningMaterial = Resources.Load<Material>(GLOW_MATERIAL);
        // One material instance goes into every slot of every renderer, so tweening its color
        // flickers the whole shell at once.
        glowMaterial = Instantiate(flatLightningMaterial);
        foreach (var r in renderers)
        {
            // Renderer.materials returns an array; the slots are edited there and written back,
            // because editing the returned array alone does not change the renderer.
            var materials = r.materials;
            for (var i = 0; i < materials.Length; i++)
            {
                materials[i] = glowMaterial;
            }
            r.materials = materials;
            // Renderers are forced on, so the shell shows even where a source renderer was
            // switched off.
            r.enabled = true;
        }

        // Starts the flicker loop, which keeps restarting itself until OnDestroy stops all
        // coroutines.
        StartCoroutine(Flicker());
    }

    #endregion


    // --------------------------------------------------------------------------------------------

    /// <summary>
    /// Basic flicker effect for the glow material.
    /// </summary>
    IEnumerator Flicker()
    {
        // Each cycle picks a random length; the tween rises from alpha 0 to 0.15 in half of it and
        // ping-pongs back once, e.g. duration 0.4 gives 0.2 s up and 0.2 s down.
        var duration = UnityEngine.Random.Range(.2f, .7f);
        LeanTween.value(gameObject,
            UpdateGlowColor,
            new Color(1f, 1f, 1f, 0f),
            new Color(1f, 1f, 1f, .15f),
            duration*.5f)
            .setEase(LeanTweenType.easeInElastic)
            .setLoopPingPong(1);

        // The extra 0.05 s lets the ping-pong finish before the next cycle; this coroutine then
        // ends and a fresh one takes over.
        yield return new WaitForSeconds(duration + .05f);
        StartCoroutine(Flicker());
    }

    /// <summary>
    /// Callback for the flicker effect.
    /// </summary>
    void UpdateGlowColor(Color color)
    {
        // glowMaterial is shared by all shell renderers, so this single write updates the whole
        // shell.
        glowMaterial.color = color;
    }

    // --------------------------------------------------------------------------------------------

    private void CreateLightningPath(HullPathPoints.HullPath hullPath)
    {
        // Loads the prefab, parents a clone to the cluster, and turns one hull path into a
        // local-space lightning path, adding a tier-matched burst particle system for ships.
        var lightningPrefab = Resources.Load<GameObject>(PREFAB);

        var lightningClone = Instantiate(lightningPrefab);
        lightningClone.transform.parent = clusterObject.transform;
        lightningClone.transform.localPosition = Vector3.zero;
        lightningClone.transform.localRotation = Quaternion.identity;

        var lightningPathScript = lightningClone.GetComponent<LightningBoltPathScript>();
        lightningPathScript.Camera = Camera.main;
        // Multiplies the clone's own width range, so prefab widths act as widths per unit of size.
        lightningPathScript.TrunkWidthRange.Minimum *= size;
        lightningPathScript.TrunkWidthRange.Maximum *= size;

        // Each hull point becomes an empty GameObject under the clone; with UseWorldSpace off, the
        // bolt follows these local positions, which stay aligned with the model because both clone
        // and cluster sit at identity.
        var list = new ReorderableList_GameObject();
        list.List = new List<GameObject>(hullPath.points.Length);
        for (var i = 0; i < hullPath.points.Length; i++)
        {
            var point = new GameObject("lightning_point_" + i);
            point.transform.parent = lightningClone.transform;
            point.transform.localPosition = hullPath.points[i];
            list.List.Add(point);
        }

        lightningPathScript.LightningPath = list;
        lightningPathScript.UseWorldSpace = false;

        // Only ships with a loaded card get a burst; the prefab name is built from the tier, e.g.
        // tier 3 gives Fx/BurstGlowT3.
        var ship = SpaceObject as Ship;
        if (ship != null && ship.ShipCardLight != null && ship.ShipCardLight.IsLoaded)
        {
            var tier = ship.ShipCardLight.Tier;
            var burstPrefabName = "Fx/BurstGlowT" + tier;
            var burstPrefab = Resources.Load<GameObject>(burstPrefabName);

            if (burstPrefab != null)
            {
                var burstObject = Instantiate(burstPrefab);
                burstObject.transform.parent = lightningClone.transform;
                // One burst object serves as both the origin and the destination particle system.
                lightningPathScript.LightningOriginParticleSystem = burstObject.GetComponent<ParticleSystem>();
                lightningPathScript.LightningDestinationParticleSystem = burstObject.GetComponent<ParticleSystem>();
            }
            else if (!burstNotFoundErrorLogged)
            {
                Debug.LogError("ShortCircuitComplicated(): Didn't find burstPrefab: " + burstPrefabName);
                burstNotFoundErrorLogged = true;
            }
        }
    }

    /// <summary>
    /// Returns a Body's renderer array directly, or flattens a MultiBody's renderer groups into one
    /// array; returns null when the object has neither.
    /// </summary>
    private Renderer[] GetRenderers(SpaceObject spaceObject)
    {
        var body = spaceObject.GetModelScript<Body>();
        if (body != null)
        {
            return body.Renderers;
        }

        var multiBody = spaceObject.GetModelScript<MultiBody>();
        if (multiBody != null)
        {
            var renderers = new List<Renderer>();
            foreach (var rendererArray in multiBody.Renderers)
            {
                renderers.AddRange(rendererArray.Elements);
            }
            return renderers.ToArray();
        }

        return null;
    }

    /// <summary>
    /// Finds the active renderer, where a MultiBody's first active renderer takes precedence over a
    /// Body's. It then returns the direct model child whose name contains _lod in any case and
    /// holds that renderer, or null when no such child exists.
    /// </summary>
    private GameObject GetActiveRendererObject(SpaceObject spaceObject)
    {
        var body = spaceObject.GetModelScript<Body>();
        GameObject rootObject = null;

        if (body != null)
        {
            var renderer = body.ActiveRenderer;
            if (renderer != null)
                rootObject = renderer.gameObject;
        }

        var multiBody = spaceObject.GetModelScript<MultiBody>();
        if (multiBody != null)
        {
            var renderer = multiBody.ActiveRenderers;
            if (renderer != null)
                rootObject = renderer[0].gameObject;
        }

        if (rootObject == null)
        {
            return null;
        }

        var modelTransform = spaceObject.Model.transform;
        for (var i = 0; i < modelTransform.childCount; i++)
        {
            var child = modelTransform.GetChild(i);

            if (child.gameObject.name.ToLower().Contains("_lod"))
            {
                var gameObj = child.gameObject;

                if (rootObject.transform.IsChildOf(gameObj.transform))
                {
                    return gameObj;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Takes the renderer at index 2 when more than two exist, otherwise the active one or ones,
    /// and collects their MeshFilter meshes. A Body renderer without a MeshFilter falls through to
    /// the MultiBody check, and null comes back when there is neither.
    /// </summary>
    private Mesh[] GetEmittingMeshes(SpaceObject spaceObject)
    {
        var body = spaceObject.GetModelScript<Body>();
        if (body != null)
        {
            var renderer = body.Renderers != null && body.Renderers.Length > 2 ? body.Renderers[2] : body.ActiveRenderer;
            var filter = renderer.GetComponent<MeshFilter>();
            if (filter != null)
            {
                return new[] { filter.mesh };
            }
        }

        var multiBody = spaceObject.GetModelScript<MultiBody>();
        if (multiBody != null)
        {
            var renderers = multiBody.Renderers != null && multiBody.Renderers.Length > 2 ? multiBody.Renderers[2].Elements : multiBody.ActiveRenderers;
            var meshes = new List<Mesh>();
            foreach (var renderer in renderers)
            {
                var filter = renderer.GetComponent<MeshFilter>();
                if (filter != null)
                {
                    meshes.Add(filter.mesh);
                }
            }
            return meshes.ToArray();
        }

        return null;
    }

    // --------------------------------------------------------------------------------------------

    /// <summary>
    /// Clean-up when the effect is removed.
    /// </summary>
    protected override void OnDestroy()
    {
        // Stopping coroutines and cancelling tweens first keeps Flicker from restarting and
        // UpdateGlowColor from writing to the material after teardown.
        StopAllCoroutines();
        LeanTween.cancel(gameObject);

        if (clusterObject == null)
        {
            return;
        }

        // Removes the bolts, burst objects and glow shell together, since all of them hang under
        // the cluster.
        Destroy(clusterObject);
    }
}
