using System.Collections;
using UnityEngine;

// The sector's loading screen: runs the level's preload coroutine and covers the screen with its
// prompt and progress until it is done. It counts as loaded from then on, for as long as it
// lives with the level.
public class SpaceLevelPreloaderScript : MonoBehaviour, ILoadable
{
    private readonly Flag isLoaded = new Flag();
    private readonly PreloaderState state = new PreloaderState();

    public TransSceneType TransSceneType { get; set; }

    public Flag IsLoaded
    {
        get { return isLoaded; }
    }

    public static SpaceLevelPreloaderScript Run(PreloadCoroutine preload)
    {
        SpaceLevelPreloaderScript script = Game.InstantiateScript<SpaceLevelPreloaderScript>();
        script.StartCoroutine(script.Preload(preload));
        return script;
    }

    private IEnumerator Preload(PreloadCoroutine preload)
    {
        IEnumerator steps = preload(state);
        while (steps.MoveNext())
        {
            yield return null;
        }
        isLoaded.Set();
        // The screen is taken down, the component stays: the level's start depends on its lifetime.
        enabled = false;
        FacadeFactory.GetInstance().SendMessage(Message.LoadingScreenDestroyed);
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(20f, Screen.height - 40f, Screen.width - 40f, 20f), state.Prompt);
    }
}
