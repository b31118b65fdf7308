/*
 * Places its object 10 units in front of the active camera, facing the same way. It uses the
 * editor's camera in the Sector Editor and the level's camera switcher otherwise, repeating this
 * in Awake, Update and LateUpdate to follow the camera's moves within the frame.
 */
using UnityEngine;

public class StayInFrontOfActiveCam : MonoBehaviour
{
    private void Awake()
    {
        StayInFront();
    }

    private void Update()
    {
        StayInFront();
    }

    private void LateUpdate()
    {
        StayInFront();
    }

    private void StayInFront()
    {
        Transform transDynamicCam;
        if (SectorEditorHelper.IsEditorLevel())
        {
            transDynamicCam = EditorLevel.GetActiveCamera.transform;
        }
        else
        {
            transDynamicCam = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera().transform;
        }

        transform.rotation = transDynamicCam.rotation;
        transform.position = transDynamicCam.position + transDynamicCam.forward * 10.0f;
    }
}
