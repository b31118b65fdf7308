/*
 * Each child is active after Awake only if SectorEditorHelper reports an editor level.
 */
using UnityEngine;

public class ShowChildrenOnlyInEditor : MonoBehaviour
{
    void Awake ()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(SectorEditorHelper.IsEditorLevel());
        }
    }
}
