using UnityEngine;

// Sits on a model's root and tells the model's LOD listeners how far the active camera is.
public class LODScript : ModelScript
{
    // Off in the sector editor: everything shows at full detail.
    public static bool LodSystemEnabled = true;

    private static Camera activeCamera;

    public static void SetActiveCamera(Camera camera)
    {
        activeCamera = camera;
    }

    private void Update()
    {
        UpdateDistances();
    }

    public void UpdateDistances()
    {
        Camera camera = activeCamera != null ? activeCamera : Camera.main;
        float distance = camera != null ? (camera.transform.position - transform.position).magnitude : 0f;
        foreach (LODListener listener in GetComponentsInChildren<LODListener>())
        {
            listener.SetDistance(distance);
        }
    }
}
