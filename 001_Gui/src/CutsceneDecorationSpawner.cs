/*
 * Spawns the configured decoration prefab under this object the first time the object is enabled.
 */
using UnityEngine;

public class CutsceneDecorationSpawner : MonoBehaviour {
    
    public DecorationType PrefabToSpawn;
    public JumpEffectNew.JumpEffectSize JumpEffectSize;

    public bool SpawnWithJumpIn;
    public bool PlayJumpSound;

    /// <summary>
    /// Set before spawning, so enabling the object again never creates a second copy.
    /// </summary>
    private bool hasSpawned;

    public void OnEnable() {
        if (!hasSpawned) {
            hasSpawned = true;

            string prefabName = PrefabNames.GetDecorationPrefabName(PrefabToSpawn);
            CutsceneAssetSpawnerRemote.SpawnAssetAtLocator(prefabName, gameObject, SpawnWithJumpIn, PlayJumpSound, JumpEffectSize);
        }
    }
}
