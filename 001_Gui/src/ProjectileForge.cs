using System.Collections.Generic;
using UnityEngine;

// Clears the shots of the space battle, e.g. when a cutscene takes over the view.
public static class ProjectileForge
{
    public static void StopAllImpacts()
    {
        if (FXManager.Instance == null)
        {
            return;
        }
        List<EffectState> impacts;
        if (FXManager.Instance.CategorizedEffects.TryGetValue(EffectCategory.BulletExplosion, out impacts))
        {
            foreach (EffectState impact in impacts)
            {
                impact.Terminate();
            }
        }
    }

    public static void StopAllProjectileForgeScripts()
    {
        foreach (BulletScript bullet in Object.FindObjectsOfType<BulletScript>())
        {
            Object.Destroy(bullet.gameObject);
        }
    }
}
