/*
 * Draws the editor gizmo icon named Name at this object's world position.
 */
using UnityEngine;


public class GizmoIcon : MonoBehaviour
{
    public string Name;

    private void OnDrawGizmos()
    {
        Gizmos.matrix = Matrix4x4.identity;
        Gizmos.DrawIcon(this.transform.position, this.Name);
    }
}
