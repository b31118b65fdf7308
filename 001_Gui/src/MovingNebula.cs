/*
 * Shifts a background nebula away from the player's horizontal position, easing towards a limit as
 * the player moves out. Start records the starting position and a scale-derived radius, and it
 * turns the component off when no SpaceLevel exists. Update does nothing on editor levels.
 */
using UnityEngine;

/// <summary>
/// Nebula background, which is not static. When ship moves, nebula moves too with small acceleration.
/// </summary>
public class MovingNebula : MonoBehaviour
{
    private const float expRange = 5;
    private float maxDistanceShipCanFly;
    private bool editorLevelLoaded = false;

    private float magicNumber = 0.2f;
    private float nebulaSphereRadius = 2.3f;

    private Vector3 initialPosition = Vector3.zero;

     void Start()
    {
        initialPosition = transform.position;
        editorLevelLoaded = SectorEditorHelper.IsEditorLevel();

        if (SpaceLevel.GetLevel() == null)
        {
            this.enabled = false;
            return;
        }

        Vector2 sectorSize;
        SpaceLevel.GetLevel().GetSectorSize(out sectorSize.x, out sectorSize.y);
        sectorSize.x *= 4.0f / 3.0f;
        sectorSize.y *= 4.0f / 3.0f;
        maxDistanceShipCanFly = sectorSize.magnitude;
        // The farthest offset is half the x scale minus the near clip plane and 0.2; for example,
        // scale 10 and near plane 0.3 give 4.5.
        nebulaSphereRadius = transform.localScale.x / 2 - Camera.main.nearClipPlane - magicNumber;
    }

    void Update()
    {
        if (editorLevelLoaded)
        {
            return;
        }

        Vector3 playerPos = SpaceLevel.GetLevel().GetPlayerPosition();
        playerPos.y = 0f;
        playerPos.x /= maxDistanceShipCanFly;
        playerPos.z /= maxDistanceShipCanFly;

        float distanceFromStartToShip = playerPos.magnitude;
        // Distance is a fraction of maxDistanceShipCanFly. At 0.2 the offset is (1 - e^-1) × 4.5 ≈
        // 2.8, and it never reaches the full radius.
        float expMove = 1.0f - Mathf.Clamp01(Mathf.Exp(-distanceFromStartToShip * expRange));
        expMove *= nebulaSphereRadius;

        playerPos.Normalize();

        Vector3 movedPosition = transform.position;
        movedPosition = initialPosition - playerPos * expMove;

        transform.position = movedPosition;
    }
}
