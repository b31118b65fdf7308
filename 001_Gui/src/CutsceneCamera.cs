/*
 * Labels a Camera with an id that cutscene events look up when switching views. The Camera
 * reference is cached in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CutsceneCamera : MonoBehaviour
{
    public string CameraId;

    private Camera _camera;

    void Awake() {
        _camera = GetComponent<Camera>();
    }

    public Camera Camera
    {
        get { return _camera; }
    }

    public override string ToString() {
        return "CutsceneCamera " + CameraId;
    }
}
