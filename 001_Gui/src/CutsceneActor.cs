/*
 * Tags a GameObject with an id so cutscene code can find it by name at runtime.
 */
using UnityEngine;

public class CutsceneActor : MonoBehaviour {

    public string ActorId;

    /// <summary>
    /// Scans active CutsceneActor objects and compares ids case-insensitively, so the first match
    /// wins. If none match, it logs an error and returns null.
    /// </summary>
    public static GameObject FindActorById(string actorId) {
        CutsceneActor[] cutsceneActors = FindObjectsOfType<CutsceneActor>();
        for (int i = 0; i < cutsceneActors.Length; i++) {
            if (cutsceneActors[i].ActorId.ToLower() == actorId.ToLower()) {
                return cutsceneActors[i].gameObject;
            }
        }

        Debug.LogError("FindActorById(): actorId " + actorId + " not found.");
        return null;
    }
}
