/*
 * Forwards cutscene events to the FtlTrapBehaviour on the actor whose id is "ftl_trap", matched
 * case-insensitively. Each public method looks the actor up again on every call, so the trap may
 * be spawned or replaced between events. If the lookup fails, the method returns without acting.
 * Each lookup scans every active CutsceneActor in the scene.
 */
using UnityEngine;

public class CutsceneFtlTrapEvents : MonoBehaviour {

    public void FtlTrapOpen() {
        FtlTrapBehaviour ftlTrapBehaviour = GetFtlTrapBehaviour();
        if (ftlTrapBehaviour == null) {
            return;
        }

        ftlTrapBehaviour.PlayOpenAnim();
    }

    public void FtlTrapCloseSlowly() {
        FtlTrapBehaviour ftlTrapBehaviour = GetFtlTrapBehaviour();
        if (ftlTrapBehaviour == null) {
            return;
        }

        ftlTrapBehaviour.PlayCloseAnimSlowly();
    }


    public void FtlTrapStartPulse() {
        FtlTrapBehaviour ftlTrapBehaviour = GetFtlTrapBehaviour();
        if (ftlTrapBehaviour == null) {
            return;
        }

        ftlTrapBehaviour.StartPulseEffect();
    }

    public void FtlTrapEnablePulsingLoadingLight() {
        FtlTrapBehaviour ftlTrapBehaviour = GetFtlTrapBehaviour();
        if (ftlTrapBehaviour == null) {
            return;
        }

        ftlTrapBehaviour.EnablePulsingLoadingLight();
    }

    public void FtlTrapEnableFullLoadingLight() {
        FtlTrapBehaviour ftlTrapBehaviour = GetFtlTrapBehaviour();
        if (ftlTrapBehaviour == null) {
            return;
        }

        ftlTrapBehaviour.EnableFullLoadingLight();
    }

    public void FtlTrapDisableLoadingLight() {
        FtlTrapBehaviour ftlTrapBehaviour = GetFtlTrapBehaviour();
        if (ftlTrapBehaviour == null) {
            return;
        }

        ftlTrapBehaviour.DisableLoadingLight();
    }


    /// <summary>
    /// A missing actor is logged twice: once by FindActorById and again here. A missing component
    /// is logged only here.
    /// </summary>
    private FtlTrapBehaviour GetFtlTrapBehaviour() {
        GameObject ftlTrap = CutsceneActor.FindActorById("ftl_trap");
        if (ftlTrap == null) {
            Debug.LogError("GetFtlTrapBehaviour(): Didn't find ftl_trap.");
            return null;
        }

        var ftlTrapBehaviour = ftlTrap.GetComponent<FtlTrapBehaviour>();
        if (ftlTrapBehaviour == null) {
            Debug.LogError("GetFtlTrapBehaviour(): ftl_trap didn't have an FtlTrapBehaviour.");
            return null;
        }

        return ftlTrapBehaviour;
    }
}
