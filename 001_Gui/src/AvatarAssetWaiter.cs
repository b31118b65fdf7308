using UnityEngine;
using Unity5AssetHandling;

// Waits for an avatar asset request on a helper object, hands the asset over and removes itself.
public class AvatarAssetWaiter : MonoBehaviour
{
    private AssetRequest request;
    private System.Action<Object> fulfilled;

    public static AvatarAssetWaiter Create(AssetRequest request, System.Action<Object> fulfilled)
    {
        var waiter = new GameObject("AvatarAssetWaiter " + request.AssetName).AddComponent<AvatarAssetWaiter>();
        waiter.request = request;
        waiter.fulfilled = fulfilled;
        return waiter;
    }

    private void Update()
    {
        if (!request.IsDone)
        {
            return;
        }
        fulfilled(request.Asset);
        Destroy(gameObject);
    }
}
