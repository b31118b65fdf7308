using UnityEngine;

// Draws an editor spawn point as a box of its colour, the size of the object's scale.
public class RespawnPointRenderer : MonoBehaviour
{
    public Color color = Color.white;

    private void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawCube(transform.position, transform.localScale);
    }
}
