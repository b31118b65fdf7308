/*
 * Keeps a pickup facing the main camera and switches two distance LOD objects by distance to the
 * player ship. Destroy spawns the picked-up prefab at the pickup's pose through the asset
 * catalogue.
 */
using UnityEngine;
using Unity5AssetHandling;

public class PowerUp : MonoBehaviour
{
    public string pickedUpPrefab;
    public GameObject lod2;
    public GameObject lod3;

    void Update()
    {
        if (SpaceLevel.GetLevel() == null)
        {
            return;
        }

        PlayerShip playerShip = SpaceLevel.GetLevel().GetPlayerShip();
        if (playerShip == null || playerShip.Model == null)
        {
            return;
        }

        transform.LookAt(Camera.main.transform);

        float distance = Vector3.Distance(transform.position, playerShip.Position);
        // Dist to player
        if (distance > 3000)
        {
            lod2.SetActive(false);
            lod3.SetActive(true);
        }
        else if (distance > 2000)
        {
            lod2.SetActive(true);
            lod3.SetActive(false);
        }
        else
        {
            lod2.SetActive(false);
            lod3.SetActive(false);
        }
    }

    public void Destroy()
    {
        if (string.IsNullOrEmpty(pickedUpPrefab))
        {
            return;
        }

        // The pose is captured now because the asset may finish loading after this object is gone.
        Vector3 position = transform.position;
        Quaternion rotation = transform.rotation;

        AssetRequest request = AssetCatalogue.Instance.Request(pickedUpPrefab, false);
        request.OnDone(() =>
        {
            GameObject gameObject = Instantiate(request.Asset, position, rotation) as GameObject;
            // The two-argument call resolves to Object.Destroy, not this method, and removes the
            // effect after 5 seconds.
            Destroy(gameObject, 5f);
        });
    }
}
