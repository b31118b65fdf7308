using UnityEngine;

/// <summary>
/// Holds main-camera data so callers can read it without looking up Camera.main again.
/// </summary>
public class CameraHelper
{
    
    /// <summary>
    /// faster position update, after dropping legacy cam position .
    /// </summary>
    private Vector3 cachedMainCameraPosition;
    public Vector3 CachedMainCameraPosition { get { return cachedMainCameraPosition; } }
    
    /// <summary>
    /// faster main camera evaluation , after dropping legacy camera.main alternative
    /// </summary>
    private Camera cachedMainCam;
    public Camera CachedMainCam { get { return cachedMainCam; } }

    
    private Vector3 cachedMainCamForwardVector;
    public Vector3 CachedMainCamForwardVector { get { return cachedMainCamForwardVector; } }

    
    /// <summary>
    /// Call once per frame. While no main camera exists, the previous values remain.
    /// </summary>
    public void Update()
    {        
        //avoid faulty camera evaluation
        if (Camera.main == null) { return; }       
        
        
        //update key camera data
        cachedMainCam = Camera.main;       
        cachedMainCameraPosition = Camera.main.transform.position;        
        cachedMainCamForwardVector = Camera.main.transform.forward;  
        
        
    }
}
