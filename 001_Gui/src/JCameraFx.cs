using UnityEngine;

// The sector's camera effect settings as the sector file keeps them.
public class JCameraFx
{
    [Json.JsonField(JsonName = "forceDisableBloom")]
    public bool ForceDisableBloom = false;

    // Switches the main camera's bloom off where the sector forbids it.
    public void Apply()
    {
        Camera camera = Camera.main;
        if (camera == null || !ForceDisableBloom)
        {
            return;
        }
        foreach (BloomAndFlares bloom in camera.GetComponentsInChildren<BloomAndFlares>(true))
        {
            bloom.enabled = false;
        }
    }
}
