using Gui;
using UnityEngine;

/// <summary>
/// Loads the translations outside a session (the sector editor), one frame after it is created.
/// </summary>
public class LocaLoader : MonoBehaviour
{
    public bool IsLocaLoaded { get; private set; }

    public static LocaLoader CreateAndStartLoading()
    {
        return new GameObject("LocaLoader").AddComponent<LocaLoader>();
    }

    private void Start()
    {
        new BsgoLocalization();
        IsLocaLoaded = true;
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
