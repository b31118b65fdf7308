using UnityEngine;

// Turns the level's background camera ("BgCamera", the far sky) with the camera the player looks
// through, so the sky stays behind whatever camera is active.
public class BackgroundCameraManager : MonoBehaviour
{
    private static BackgroundCameraManager instance;

    private Camera activeCam;
    private Camera backgroundCam;

    public static BackgroundCameraManager Instance()
    {
        if (instance == null)
        {
            instance = new GameObject("BackgroundCameraManager").AddComponent<BackgroundCameraManager>();
        }
        return instance;
    }

    public void SetActiveCam(Camera camera)
    {
        activeCam = camera;
    }

    private void LateUpdate()
    {
        if (backgroundCam == null)
        {
            GameObject cameraObject = GameObject.Find("BgCamera");
            backgroundCam = cameraObject == null ? null : cameraObject.GetComponent<Camera>();
        }
        if (activeCam == null || backgroundCam == null)
        {
            return;
        }
        backgroundCam.transform.rotation = activeCam.transform.rotation;
        backgroundCam.fieldOfView = activeCam.fieldOfView;
    }
}
