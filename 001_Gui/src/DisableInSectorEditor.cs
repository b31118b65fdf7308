using UnityEngine;

public class DisableInSectorEditor : MonoBehaviour
{
    /// <summary>
    /// Runs in Awake, so the object is inactive before its first frame in the sector editor.
    /// </summary>
    void Awake()
    {
        //only disable it in the sector editor mode, so it is still visible in
        //other debug situations.
        if (SectorEditorHelper.IsEditorLevel())
            gameObject.SetActive(false);
    }
}
