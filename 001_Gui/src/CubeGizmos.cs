/*
 * Draws an editor wire cube of Size at this object's position.
 */
using UnityEngine;

public class CubeGizmos : MonoBehaviour
{
    public Vector3 Size;

    void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, Size);
    }
}
