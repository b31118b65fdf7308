/*
 * On its first enable, spawns the ship prefab named for PrefabToSpawn, using this object as
 * locator, through CutsceneAssetSpawnerRemote, optionally with a jump-in effect and sound; later
 * enables do nothing.
 */
using UnityEngine;

public class CutsceneShipSpawner : MonoBehaviour
{
    public ShipType PrefabToSpawn;
    public JumpEffectNew.JumpEffectSize JumpEffectSize;
    public bool SpawnWithJumpIn = true;
    public bool PlayJumpInSound = true;

    private bool hasSpawned = false;

    public void OnEnable()
    {
        if (!hasSpawned)
        {
            hasSpawned = true;
            var prefabToSpawn = PrefabNames.GetShipPrefabName(PrefabToSpawn);
            CutsceneAssetSpawnerRemote.SpawnAssetAtLocator(prefabToSpawn, gameObject, SpawnWithJumpIn, PlayJumpInSound, JumpEffectSize);
        }
    }
}
