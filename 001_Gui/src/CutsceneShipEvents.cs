/*
 * Carries out string-parameter cutscene commands. Actors are found by id through
 * CutsceneActor.FindActorById, and jump effects, thruster bursts and engine states are passed to
 * components in their children. Space objects and the player ship are hidden by model, and each
 * hidden one is recorded in hiddenSpaceObjects so UnhideAllHiddenObjects can restore them. Keys
 * not yet in the level's object registry are retried by coroutines kept in shipHidingCoroutines,
 * which UnhideAllHiddenObjects also stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class CutsceneShipEvents : MonoBehaviour
{
    /// <summary>
    /// ObjectHider components destroyed by UnhideAllHiddenObjects. Destroying one makes it restore
    /// its object's scale.
    /// </summary>
    private List<ObjectHider> objectHiders = new List<ObjectHider>();
    private List<SpaceObject> hiddenSpaceObjects = new List<SpaceObject>();
    private List<Coroutine> shipHidingCoroutines = new List<Coroutine>();

    public void JumpOut(string actorId)
    {
        JumpOutExec(actorId, true);
    }

    public void JumpOutNoSound(string actorId)
    {
        JumpOutExec(actorId, false);
    }

    /// <summary>
    /// An unknown actor id returns silently, while an actor without JumpEffectNew logs an error.
    /// The sound is muted before JumpOut so the effect starts silent.
    /// </summary>
    private void JumpOutExec(string actorId, bool playSound)
    {
        GameObject actorObject = CutsceneActor.FindActorById(actorId);

        if (null == actorObject)
        {
            return;
        }

        JumpEffectNew jumpEffect = actorObject.GetComponentInChildren<JumpEffectNew>();
        if (null == jumpEffect)
        {
            Debug.LogError("CutsceneShipEvents:JumpOut(): No JumpEffectNew found on actor " + actorId + ". Is jump effect size undefined?");
            return;
        }

        if (!playSound)
        {
            jumpEffect.MuteSound();
        }

        jumpEffect.JumpOut();
    }

    /// <summary>
    /// Expects five comma-separated values: id, x, y, z and duration. Spaces and parentheses are
    /// removed first, so "(ship1, 0, 1, 0, 2.5)" gives ship1, 0, 1, 0 and 2.5.
    /// </summary>
    public void FireThrusters(string stringParas)
    {
        string[] stringArr = stringParas.Replace(" ", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
        if (5 != stringArr.Length)
        {
            Debug.LogError("FireThrusters(): Wrong amount of parameters. Passed Parameters: " + stringParas + " Length: " + stringArr.Length);
            return;
        }

        string id = stringArr[0];

        Vector3 direction;
        if (!BgoUtils.Vector3FromString(stringArr[1], stringArr[2], stringArr[3], out direction))
        {
            Debug.LogError("FireThrusters(): Couldn't parse given Vector: " + stringArr[1] + ", " + stringArr[2] + ", " + stringArr[3]);
            return;
        }

        float fireTime;
        // float.TryParse without a culture argument uses the current culture's number format.
        if (!float.TryParse(stringArr[4], out fireTime))
        {
            Debug.LogError("FireThrusters(): Couldn't parse duration parameter: " + stringArr[4]);
            return;
        }

        GameObject actorObject = CutsceneActor.FindActorById(id);
        if (null == actorObject)
        {
            return;
        }

        CutsceneShipRemoteControl remote = actorObject.GetComponentInChildren<CutsceneShipRemoteControl>();
        if (null == remote)
        {
            Debug.Log("SetShipGear(): " + actorObject.name + " has no cutsceneShipRemoteControl!");
            return;
        }

        // The duration becomes an absolute end time on the real-time clock.
        // CutsceneShipRemoteControl caches it so it can refire the remaining time after a model
        // change.
        float timeEnd = Time.realtimeSinceStartup + fireTime;
        remote.SetThrusterEffect(direction.normalized, timeEnd);
    }

    public void SetShipEngineState(string stringParas)
    {
        // Expects "id, gear", where gear is off, weak, normal or boost in any letter case.
        string[] stringArr = stringParas.Replace(" ", string.Empty).Split(',');
        if (2 != stringArr.Length)
        {
            Debug.LogError("SetShipEngineState(): Expecting only two parameters. Given parameter string: " + stringParas);
        }

        GameObject actorObject = CutsceneActor.FindActorById(stringArr[0]);
        if (null == actorObject)
        {
            return;
        }

        ShipEngine.EngineState gear;
        switch (stringArr[1].ToLower())
        {
            case "off":
                gear = ShipEngine.EngineState.Off;
                break;
            case "weak":
                gear = ShipEngine.EngineState.Weak;
                break;
            case "normal":
                gear = ShipEngine.EngineState.Normal;
                break;
            case "boost":
                gear = ShipEngine.EngineState.Boost;
                break;
            default:
                Debug.LogError("Unknown gear parameter provided: " + stringArr[1] + ". All string parameters: " + stringParas);
                return;
        }

        CutsceneShipRemoteControl remote = actorObject.GetComponentInChildren<CutsceneShipRemoteControl>();
        if (null == remote)
        {
            Debug.Log("SetShipGear(): " + actorObject.name + " has no cutsceneShipRemoteControl!");
            return;
        }

        remote.SetEngineState(gear);
    }

    public void HidePlayership()
    {
        if (SectorEditorHelper.IsEditorLevel())
        {
            Debug.LogWarning("HidePlayership() ignored as we're in the Sector Editor.");
            return;
        }

        // Each call adds the ship to hiddenSpaceObjects for UnhideAllHiddenObjects.
        SpaceObject playerShip = SpaceLevel.GetLevel().GetActualPlayerShip();
        playerShip.HideModel();
        hiddenSpaceObjects.Add(playerShip);
    }

    public void UnhidePlayership()
    {
        if (SectorEditorHelper.IsEditorLevel())
        {
            Debug.LogWarning("UnhidePlayership() ignored as we're in the Sector Editor.");
            return;
        }

        SpaceObject playerShip = SpaceLevel.GetLevel().GetActualPlayerShip();
        playerShip.UnhideModel();
        hiddenSpaceObjects.Remove(playerShip);
    }

    /// <summary>
    /// If no registry object matches yet, a coroutine retries at the end of every frame until one
    /// appears. Its handle is kept so UnhideAllHiddenObjects can stop it.
    /// </summary>
    public void HideSpaceObjectByKey(string jsonKey)
    {
        if (!TryHideSpaceObject(jsonKey))
        {
            Debug.LogError("Couldn't find spaceObject: " + jsonKey + ". Adding it to shipHidingCoroutine");
            shipHidingCoroutines.Add(StartCoroutine(this.SpaceObjectHidingCoroutine(jsonKey)));
        }
    }

    public void UnhideSpaceObjectByKey(string jsonKey)
    {
        Debug.LogWarning("Unhide SpaceObject: " + jsonKey);
        System.Collections.IEnumerable spaceObjects = SpaceLevel.GetLevel().GetObjectRegistry().GetAll();
        // Unlike TryHideSpaceObject, which stops at the first match, this unhides every object
        // whose GUICard key matches.
        foreach (SpaceObject so in spaceObjects)
        {
            if (string.Equals(so.GUICard.Key, jsonKey, System.StringComparison.InvariantCultureIgnoreCase))
            {
                so.UnhideModel();
                hiddenSpaceObjects.Remove(so);
            }
        }
    }

    private bool TryHideSpaceObject(string jsonKey)
    {
        // Returns true in the Sector Editor, so HideSpaceObjectByKey starts no retry coroutine
        // there.
        if (SectorEditorHelper.IsEditorLevel())
        {
            Debug.LogWarning("TryHideSpaceObject(" + jsonKey + ") ignored as we're in the Sector Editor.");
            return true;
        }

        System.Collections.IEnumerable spaceObjects = SpaceLevel.GetLevel().GetObjectRegistry().GetAll();
        foreach (SpaceObject so in spaceObjects)
        {
            // Keys are compared ignoring case, using the invariant culture.
            if (string.Equals(so.GUICard.Key, jsonKey, System.StringComparison.InvariantCultureIgnoreCase))
            {
                so.HideModel();
                hiddenSpaceObjects.Add(so);
                return true;
            }
        }

        return false;
    }

    private System.Collections.IEnumerator SpaceObjectHidingCoroutine(string jsonKey)
    {
        while (!TryHideSpaceObject(jsonKey))
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log(jsonKey + " disabled.");

        yield break;
    }

    /// <summary>
    /// Restores in three steps: it destroys ObjectHiders, unhides the tracked space objects, and
    /// stops pending hide retries so none can hide an object after the reset.
    /// </summary>
    public void UnhideAllHiddenObjects()
    {
        for (int i = 0; i < objectHiders.Count; i++)
        {
            Destroy(objectHiders[i]);
        }

        objectHiders.Clear();

        for (int i = 0; i < hiddenSpaceObjects.Count; i++)
        {
            hiddenSpaceObjects[i].UnhideModel();
        }
        hiddenSpaceObjects.Clear();

        foreach (Coroutine c in shipHidingCoroutines)
        {
            StopCoroutine(c);
        }

        shipHidingCoroutines.Clear();
    }
}
