using UnityEngine;

// Shows a volume's extent in the sector editor as a sphere; the editor toggles all of them at
// once.
public class SphereGizmos : MonoBehaviour
{
    public static bool ENABLED = true;

    public float Radius;

    public Color SphereColor = Color.red;

    private void OnDrawGizmos()
    {
        if (!ENABLED)
        {
            return;
        }
        Gizmos.color = SphereColor;
        Gizmos.DrawSphere(transform.position, Radius);
    }
}
