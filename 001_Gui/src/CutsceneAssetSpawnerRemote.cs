/*
 * Spawns a named prefab as a child of a locator for cutscenes. It creates an empty holder aligned
 * exactly to the locator and attaches a CutsceneRootScript. It then registers a callback for when
 * the model is set and starts construction by prefab name. The callback sets up the jump effect,
 * or removes it when no size is requested.
 */
using UnityEngine;

public static class CutsceneAssetSpawnerRemote {

    public static bool SpawnAssetAtLocator(
        string prefabName,
        GameObject locator,
        bool spawnWithJumpIn = false,
        bool playJumpInSound = false,
        JumpEffectNew.JumpEffectSize jumpEffectSize = JumpEffectNew.JumpEffectSize.None
        )
    {
        // Returns false without creating anything when locator is null. Returning true only means
        // that construction was started.
        if (locator == null)
        {
            Debug.LogError("CutsceneShipSpawner.SpawnShipAtLocator(): given locator is null");
            return false;
        }

        var spawnedAsset = new GameObject("Cutscene_" + prefabName);
        spawnedAsset.transform.parent = locator.transform;
        spawnedAsset.transform.localScale = Vector3.one;
        spawnedAsset.transform.localPosition = Vector3.zero;
        spawnedAsset.transform.localRotation = Quaternion.identity;
            
        var rootScript = spawnedAsset.AddComponent<CutsceneRootScript>();
        // Registered before Construct is called, so it is already attached if the model gets set
        // during that call.
        rootScript.ModelWasSetCallback += () =>
        {
            JumpEffectNew jumpEffectNew = rootScript.Model.GetComponentInChildren<JumpEffectNew>();

            if (jumpEffectSize != JumpEffectNew.JumpEffectSize.None)
            {
                if (jumpEffectNew == null)
                {
                    jumpEffectNew = rootScript.Model.AddComponent<JumpEffectNew>();
                }
                // An existing JumpEffectNew on the model is reused; one is added only when none is
                // found.
                jumpEffectNew.SetupJumpEffect(rootScript, jumpEffectSize, playJumpInSound);
                if (spawnWithJumpIn)
                {
                    jumpEffectNew.JumpIn();
                }
            }
            else
            {
                // With size None, any JumpEffectNew already on the model is destroyed.
                Object.Destroy(jumpEffectNew);
            }
        };
        rootScript.Construct(prefabName);

        return true;
    }
}
