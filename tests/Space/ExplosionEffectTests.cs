/*
 * Checks how FXManager takes missile explosions: an effect put in waits as New until a frame runs,
 * then becomes Active and is filed under its category, and switching that category off terminates
 * the running effect and keeps later ones out of the effects list.
 */
using UnityEngine;
using Xunit;

public class ExplosionEffectTests
{
    private static ExplosionEffectState MissileExplosion()
    {
        // Standard view at tier 1 gives an explosion state with the MissileExplosion category.
        MissileExplosionArgs args = new MissileExplosionArgs();
        args.ExplosionView = MissileExplosionArgs.MissileExplosionView.Standard;
        args.ExplosionTier = 1;
        return new ExplosionEffectState(Vector3.zero, Quaternion.identity, args);
    }

    [Fact]
    public void QueuedExplosionIsLaunchedOnTheNextFrame()
    {
        FXManager fx = new GameObject("fx").AddComponent<FXManager>();
        ExplosionEffectState explosion = MissileExplosion();

        fx.PutEffect(explosion);
        // PutEffect only queues the state, so it is still New before any frame has run.
        Assert.True(explosion.New);
        EngineHost.RunFrame();

        Assert.True(explosion.Active);
        Assert.Contains(explosion, fx.CategorizedEffects[EffectCategory.MissileExplosion]);
        Object.Destroy(fx.gameObject);
    }

    [Fact]
    public void SwitchingACategoryOffEndsItsExplosionsAndRefusesNewOnes()
    {
        FXManager fx = new GameObject("fx").AddComponent<FXManager>();
        ExplosionEffectState running = MissileExplosion();
        fx.PutEffect(running);
        EngineHost.RunFrame();

        fx.RemoveCategory(EffectCategory.MissileExplosion);
        ExplosionEffectState late = MissileExplosion();
        fx.PutEffect(late);
        // This frame handles both the terminated running effect and the late one; neither is left
        // in effects.
        EngineHost.RunFrame();

        Assert.True(running.Terminated);
        Assert.DoesNotContain(running, fx.effects);
        Assert.DoesNotContain(late, fx.effects);
        Object.Destroy(fx.gameObject);
    }
}
