/*
 * Cutscene hooks for stopping effects. StopProjectilesAndImpacts halts all impacts and projectile
 * scripts through ProjectileForge. StopAllEmittersOnSpaceObject turns off particle emission on the
 * models of every space object whose card key matches.
 */
using UnityEngine;

public class CutsceneProjectileForgeEvents : MonoBehaviour 
{
    public void StopProjectilesAndImpacts()
    {
        ProjectileForge.StopAllImpacts();
        ProjectileForge.StopAllProjectileForgeScripts();
    }


    /// <summary>
    /// Only warns in the sector editor, because it reads the space level's object registry. Keys
    /// are compared ignoring case under the current culture, and objects without a model are
    /// skipped.
    /// </summary>
    private void StopAllEmittersOnSpaceObject(string jsonKey)
    {
        if (SectorEditorHelper.IsEditorLevel())
        {
            Debug.LogWarning("StopAllEmittersOnSpaceObject(" + jsonKey + ") ignored as we're in the Sector Editor.");
            return;
        }

        var spaceObjectRegistry = SpaceLevel.GetLevel().GetObjectRegistry().GetAll();

        foreach (SpaceObject spaceObject in spaceObjectRegistry)
        {

            if (string.Equals(spaceObject.GUICard.Key, jsonKey, System.StringComparison.CurrentCultureIgnoreCase))
            {

                var gameObject = spaceObject.Model;

                if (gameObject != null)
                {
                    var emitters = gameObject.GetComponentsInChildren<ParticleSystem>();
                    foreach (var emitter in emitters)
                    {
                        // This stops new particles only; particles already emitted live out their
                        // lifetime.
                        emitter.enableEmission = false;
                    }
                }
            }
        }
    }


}
