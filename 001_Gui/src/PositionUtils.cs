/*
 * Helpers that attach a GameObject under a parent with an identity local transform and the
 * parent's layer. A further helper moves a window's local X to zero and keeps its Y and Z.
 */
using UnityEngine;

public static class PositionUtils
{
    // Puts the child under the parent at the parent's origin, unscaled, on the parent's layer.
    public static void CorrectTransform(GameObject parent, GameObject child)
    {
        Transform transform = child.transform;
        // The parent is set before the local values are reset, so the zero position, identity
        // rotation and unit scale are relative to the new parent.
        transform.parent = parent.transform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        // Only the child's own layer changes; its descendants keep theirs.
        child.layer = parent.layer;
    }

    public static GameObject CreateCorrectedGameObject(GameObject parent, string name)
    {
        GameObject gameObject = new GameObject(name);
        CorrectTransform(parent, gameObject);
        return gameObject;
    }

    public static void CenterWindowHorizontally(Component window)
    {
        Vector3 position = window.transform.localPosition;
        window.transform.localPosition = new Vector3(0f, position.y, position.z);
    }
}
