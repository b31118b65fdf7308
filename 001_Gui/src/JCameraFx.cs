using UnityEngine;

// The sector's camera effect settings, from the sector file or the sector card.
public class JCameraFx : IProtocolRead
{
    [Json.JsonField(JsonName = "forceDisableBloom")]
    public bool ForceDisableBloom = false;

    public void Read(BgoProtocolReader r)
    {
        ForceDisableBloom = r.ReadBoolean();
    }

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
