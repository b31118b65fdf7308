using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// One cutscene, played by the CutsceneManager from a component on its object: loads the cutscene
// scene, plays its root animation and ends when the animation's last event aborts it
// (CutsceneEvents.AbortCurrentCutscene) or the player skips. Ending removes the scene, hands the
// view back to the game camera and calls the finish functions.
public abstract class CutsceneSequenceBase : MonoBehaviour
{
    private const float ABORT_DELAY = 1f;

    private readonly List<CutsceneManager.OnFinishCutsceneDelegate> finishFunctions = new List<CutsceneManager.OnFinishCutsceneDelegate>();
    private CutsceneSetup cutsceneSetup;
    private bool finished;

    protected abstract string SceneName { get; }

    // The clip of the root animation to play; null plays its default clip.
    protected virtual string SequenceName
    {
        get { return null; }
    }

    // Whether the player's own ship takes part, placed at the scene's player ship locator.
    protected virtual bool UsesPlayerShip
    {
        get { return true; }
    }

    protected virtual CutsceneSkipMode SkipMode
    {
        get { return CutsceneSkipMode.ShowMenu; }
    }

    public void AddOnFinishFunction(CutsceneManager.OnFinishCutsceneDelegate function)
    {
        finishFunctions.Add(function);
    }

    public void Setup(CutscenePlayRequestData playRequestData)
    {
        if (playRequestData.OnFinishDelegate != null)
        {
            AddOnFinishFunction(playRequestData.OnFinishDelegate);
        }
        FacadeFactory.GetInstance().SendMessage(Message.CutsceneMuteGameMusic, true);
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        CutsceneLoadingScreen loadingScreen = gameObject.AddComponent<CutsceneLoadingScreen>();
        Application.LoadLevelAdditive(SceneName);
        while ((cutsceneSetup = FindObjectOfType<CutsceneSetup>()) == null)
        {
            yield return null;
        }
        Destroy(loadingScreen);

        SpaceLevel level = SpaceLevel.GetLevel();
        if (UsesPlayerShip && level != null && level.PlayerActualShip != null)
        {
            CutsceneAssetSpawnerRemote.SpawnAssetAtLocator(level.PlayerActualShip.PrefabName, cutsceneSetup.PlayerShipLocator);
        }
        if (cutsceneSetup.AnimationChild != null && SequenceName != null)
        {
            cutsceneSetup.AnimationChild.Play(SequenceName);
        }
        else if (cutsceneSetup.AnimationChild != null)
        {
            cutsceneSetup.AnimationChild.Play();
        }
    }

    private void Update()
    {
        if (!finished && SkipMode == CutsceneSkipMode.ShowMenu && Input.GetKeyDown(KeyCode.Escape))
        {
            CutsceneManager.Instance.ToggleSkipMenu();
        }
    }

    // Leaves the last frames (a fade) time to play out.
    public void AbortDelayed()
    {
        if (!finished)
        {
            Invoke("Finish", ABORT_DELAY);
        }
    }

    public void AbortImmediately()
    {
        Finish();
    }

    private void Finish()
    {
        if (finished)
        {
            return;
        }
        finished = true;
        StopAllCoroutines();
        CutsceneLoadingScreen loadingScreen = GetComponent<CutsceneLoadingScreen>();
        if (loadingScreen != null)
        {
            Destroy(loadingScreen);
        }
        if (cutsceneSetup != null)
        {
            Destroy(cutsceneSetup.gameObject);
        }
        SpaceLevel level = SpaceLevel.GetLevel();
        if (level != null && level.cameraSwitcher != null)
        {
            level.cameraSwitcher.SetActiveCamera(level.cameraSwitcher.GetMainCamera, true);
        }
        foreach (CutsceneManager.OnFinishCutsceneDelegate function in finishFunctions.ToArray())
        {
            function();
        }
    }
}
