/*
 * Immutable bundle that describes one cutscene request: which cutscene to play, an optional finish
 * delegate and a target object, which CutsceneManager reads when it builds the sequence.
 */
using UnityEngine;

public class CutscenePlayRequestData
{
    private readonly CutsceneId cutsceneIdToPlay;
    private readonly CutsceneManager.OnFinishCutsceneDelegate onFinishDelegate;
    /// <summary>
    /// Only the docking cutscene reads this, in TryCreateCutscene; a null target there makes the
    /// request fail.
    /// </summary>
    private readonly SpaceObject targetObject;

    public CutscenePlayRequestData(CutsceneId cutsceneId, CutsceneManager.OnFinishCutsceneDelegate onFinishDelegate, SpaceObject targetObject)
    {
        cutsceneIdToPlay = cutsceneId;
        this.onFinishDelegate = onFinishDelegate;
        this.targetObject = targetObject;
    }

    public CutsceneId CutsceneIdToPlay
    {
        get { return cutsceneIdToPlay; }
    }

    public CutsceneManager.OnFinishCutsceneDelegate OnFinishDelegate
    {
        get { return onFinishDelegate; }
    }

    public SpaceObject TargetObject
    {
        get { return targetObject; }
    }

    public override string ToString()
    {
        return string.Format("CutsceneIdToPlay: {0}, OnFinishDelegate: {1}, TargetObject: {2}", cutsceneIdToPlay, OnFinishDelegate, targetObject);
    }
}
