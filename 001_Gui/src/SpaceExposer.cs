using UnityEngine;

// Holds the assets a sector needs at run time (firing arcs, sounds, prefabs); the space scene
// carries one with the references set. A scene without it gets an empty one.
public class SpaceExposer : MonoBehaviour
{
    private static SpaceExposer instance;

    public GameObject ColonialFiringArc20;
    public GameObject ColonialFiringArc30;
    public GameObject ColonialFiringArc40;
    public GameObject ColonialFiringArc50;
    public GameObject ColonialFiringArc60;
    public GameObject ColonialFiringArc75;
    public GameObject ColonialFiringArc90;
    public GameObject ColonialFiringArc120;
    public GameObject ColonialFiringArc180;
    public GameObject ColonialFiringArc360;
    public GameObject CylonFiringArc20;
    public GameObject CylonFiringArc30;
    public GameObject CylonFiringArc40;
    public GameObject CylonFiringArc50;
    public GameObject CylonFiringArc60;
    public GameObject CylonFiringArc75;
    public GameObject CylonFiringArc90;
    public GameObject CylonFiringArc120;
    public GameObject CylonFiringArc180;
    public GameObject CylonFiringArc360;
    public AudioClip FortressModeAmbient;
    public AudioClip StealthAmbient;
    public MusicBox MusicBoxPrefab;
    public SectorSFX SectorSFXPrefab;
    public Material scanMaterial;

    public static SpaceExposer GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<SpaceExposer>();
        }
        if (instance == null)
        {
            instance = new GameObject("SpaceExposer").AddComponent<SpaceExposer>();
        }
        return instance;
    }
}
