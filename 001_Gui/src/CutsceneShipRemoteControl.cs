/*
 * Lets cutscene commands drive a ship actor's engine gear and thrusters through the Gearbox and
 * Thrusters found in its children. The last engine state and thruster request are cached, so
 * OnModelChange can apply them again to newly built children. DestroyChildrenOnAwake optionally
 * removes existing children when the component wakes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CutsceneActor))]
public class CutsceneShipRemoteControl : MonoBehaviour
{
    public bool DestroyChildrenOnAwake;

    private readonly ThrusterInfo thrusterInfoCached = new ThrusterInfo();
    private ShipEngine.EngineState engineStateCached;

    public void Awake()
    {
        if (DestroyChildrenOnAwake)
        {
            DestroyChildren();
        }
    }

    public void OnModelChange()
    {
        this.SetEngineState(this.engineStateCached);
        this.SetThrusterEffect(this.thrusterInfoCached.NormalizedDirection, this.thrusterInfoCached.TimeEnd);
    }

    public void SetEngineState(ShipEngine.EngineState engineState)
    {
        // The state is cached before the lookup, so a state set while no Gearbox exists is applied
        // by a later OnModelChange.
        this.engineStateCached = engineState;

        Gearbox gearbox = this.GetComponentInChildren<Gearbox>();
        if (gearbox == null)
        {
            Debug.LogError("SetEngineState(): gearbox null. Caching engine state. (" + this.gameObject.name + ")");
            return;
        }

        gearbox.SetEngineState(engineState);
    }

    public void SetThrusterEffect(Vector3 normalizedDir, float timeEnd)
    {
        this.thrusterInfoCached.NormalizedDirection = normalizedDir;
        this.thrusterInfoCached.TimeEnd = timeEnd;
        // A request whose end time has passed only updates the cache. Because TimeEnd starts at
        // -1, an OnModelChange before any firing does nothing here.
        if (Time.realtimeSinceStartup > timeEnd)
        {
            return;
        }

        Thrusters thrusters = this.GetComponentInChildren<Thrusters>();
        if (null != thrusters)
        {
            // Fires only for the remaining time. A 3 s burst ordered at 100 s ends at 103, so a
            // model change at 101.5 refires it for 1.5 s.
            float dur = timeEnd - Time.realtimeSinceStartup;
            thrusters.FireThrustersManually(normalizedDir, dur);
        }
    }

    private void DestroyChildren()
    {
        List<GameObject> removeList = new List<GameObject>();
        foreach (Transform trans in this.transform)
        {
            removeList.Add(trans.gameObject);
        }

        if (0 != removeList.Count)
        {
            Debug.LogWarning("Destroying all children of " + this.transform.name);
            // Destroy takes effect at the end of the frame, so the children are still present for
            // the rest of this frame.
            removeList.ForEach(child => Destroy(child));
        }
    }

    private class ThrusterInfo
    {
        public Vector3 NormalizedDirection;
        public float TimeEnd = -1;
    }
}
