/*
 * Holds the camera, locators and animation of a cutscene scene. Awake caches the first
 * CutsceneEvents among its children and destroys every CoolCamera component below it. OnEnable
 * plays AnimationChild when PlayOnEnable is set.
 */
using UnityEngine;

public class CutsceneSetup : MonoBehaviour
{
    public Camera CutsceneCamera;
    public GameObject PlayerShipLocator;
    public GameObject[] OtherShipLocators;
    public Animation AnimationChild;

    public bool PlayOnEnable = false;

    private CutsceneEvents cutsceneEvents;

    public CutsceneEvents CutsceneEvents
    {
        get { return cutsceneEvents; }
    }

    private void Awake()
    {
        cutsceneEvents = transform.GetComponentInChildren<CutsceneEvents>();

        var coolCameras = GetComponentsInChildren<CoolCamera>();
        foreach (var cc in coolCameras)
        {
            Destroy(cc);
        }
    }

    private void OnEnable()
    {
        if (PlayOnEnable)
        {
            AnimationChild.Play();
        }
    }
}
