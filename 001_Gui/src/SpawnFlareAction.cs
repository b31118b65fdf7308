/*
 * Message action that places a tier-specific flare prefab at the back of the ship given in the
 * message data, facing away from the ship. The data is cast straight to SpaceObject; non-ships and
 * ships without a model are logged and skipped.
 */
using UnityEngine;
using Bigpoint.Core.Mvc.Controller;

/// <summary>
/// Spawns a decoy flare behind the player's ship.
/// </summary>
public class SpawnFlareAction : Action<Message>
{
	/// <summary>
	/// Checks if space object is ship - if ship, start flare effect.
	/// </summary>
	public override void Execute(Bigpoint.Core.Mvc.Messaging.IMessage<Message> message)
    {
		SpaceObject spaceObject = (SpaceObject)message.Data;
        SpawnFlareAtBackOf(spaceObject);
    }
    
	/// <summary>
	/// Spawns the flare.
	/// </summary>
    void SpawnFlareAtBackOf(SpaceObject shooter)
    {
        if (!(shooter is Ship))
        {
            Debug.LogError("FlareReleased by Non-Ship. Error.");
            return;
        }

        var ship = (Ship) shooter;

        var modelObj = shooter.Model;

        if (modelObj == null)
        {
            Debug.LogError("SpawnFlareAction(): Spawning SpaceObject's Model is null");
            return;
        }

        var modelPos = modelObj.transform.position;
        var modelRot = modelObj.transform.rotation;

		// Takes the raw mesh bounds centre and moves it by the z half-extent toward local back,
		// both rotated into world space; e.g. centre (0,0,1) with z extent 5 puts the flare at
		// local (0,0,-4).
		var spawnPosition = modelPos + (modelRot * shooter.MeshBoundsRaw.center) + (modelRot * (shooter.MeshBoundsRaw.extents.z * Vector3.back));

        GameObject flarePrefab;
        var shipTier = ship.ShipCardLight.Tier;
        // Tier 2 has its own flare; every other tier falls back to the tier 1 prefab.
        switch (shipTier)
        {
            case 2:
                flarePrefab = Resources.Load("Fx/flareT2") as GameObject;
                break;
            default:
                flarePrefab = Resources.Load("Fx/flareT1") as GameObject;
                break;
        }

        var flareObject = (GameObject) GameObject.Instantiate(flarePrefab);
        flareObject.transform.position = spawnPosition;
        // Turned 180 degrees about local up so the flare faces backward.
        flareObject.transform.rotation = modelObj.transform.rotation * Quaternion.Euler(0, 180, 0);
    }  
}
