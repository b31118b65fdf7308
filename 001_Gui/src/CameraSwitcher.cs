using System.Collections.Generic;
using UnityEngine;

// Knows the level's cameras: the main camera, the cameras that render with it (found by name, or
// added later, like the system map's) and which one the player currently looks through.
public class CameraSwitcher
{
    private readonly Camera mainCamera;
    private readonly List<Camera> additionalCameras = new List<Camera>();
    private Camera activeCamera;

    public CameraSwitcher(Camera mainCamera) : this(mainCamera, new string[0])
    {
    }

    public CameraSwitcher(Camera mainCamera, string[] additionalCameraNames)
    {
        this.mainCamera = mainCamera;
        activeCamera = mainCamera;
        foreach (string cameraName in additionalCameraNames)
        {
            GameObject cameraObject = GameObject.Find(cameraName);
            Camera camera = cameraObject == null ? null : cameraObject.GetComponent<Camera>();
            if (camera != null)
            {
                AddAdditionalCamera(camera);
            }
        }
    }

    public Camera GetMainCamera
    {
        get { return mainCamera; }
    }

    public IEnumerable<Camera> AllCameras
    {
        get
        {
            List<Camera> all = new List<Camera>();
            if (mainCamera != null)
            {
                all.Add(mainCamera);
            }
            all.AddRange(additionalCameras);
            return all;
        }
    }

    public Camera GetActiveCamera()
    {
        return activeCamera;
    }

    public void AddAdditionalCamera(Camera camera)
    {
        if (!additionalCameras.Contains(camera))
        {
            additionalCameras.Add(camera);
        }
    }

    // The main camera is never switched off: much of the level finds its way through Camera.main.
    public void SetActiveCamera(Camera camera, bool disablePrevious)
    {
        Camera previous = activeCamera;
        activeCamera = camera;
        camera.enabled = true;
        if (disablePrevious && previous != null && previous != camera && previous != mainCamera)
        {
            previous.enabled = false;
        }
        BackgroundCameraManager.Instance().SetActiveCam(camera);
    }
}
