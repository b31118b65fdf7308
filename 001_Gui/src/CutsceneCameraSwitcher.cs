/*
 * Finds every CutsceneCamera below this object whose CameraId equals the given id and activates
 * its Camera, in the editor level, in the current SpaceLevel, or in both when both apply.
 */
using System.Linq;
using UnityEngine;

public class CutsceneCameraSwitcher : MonoBehaviour
{
    public void SwitchToCamera(string cameraId)
    {
        var cameras = GetComponentsInChildren<CutsceneCamera>();
        var camerasToSwitchTo = cameras.Where(cutsceneCamera => cutsceneCamera.CameraId == cameraId);
        foreach (var camera in camerasToSwitchTo)
        {
            if (SectorEditorHelper.IsEditorLevel())
            {
                EditorLevel.SwitchCameraTo(camera.Camera);
            }
            if (SpaceLevel.GetLevel() != null)
            {
                SpaceLevel.GetLevel().cameraSwitcher.SetActiveCamera(camera.Camera, true);
            }
        }
    }
}
