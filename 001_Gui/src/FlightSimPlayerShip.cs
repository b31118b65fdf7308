/*
 * A player ship whose movement controller is a player maneuver controller set at construction;
 * callers attach a model under Root and feed it each frame's movement update interval.
 */
using UnityEngine;

public class FlightSimPlayerShip : PlayerShip
{

    public FlightSimPlayerShip(uint objectID) : base(objectID)
    {
        PlayerManeuverController maneuverController = new PlayerManeuverController(null, null);
        InjectManeuverController(maneuverController);
    }

    public void InjectModel(GameObject model)
    {
        this.model = model;
        model.transform.parent = Root;
    }

    public void InjectMovementUpdateDeltaTime(float deltaTime)
    {
        (movementController as IPlayerMovementController).MovementUpdateDeltaTime = deltaTime;
    }

    private void InjectManeuverController(ManeuverController maneuverController)
    {
        movementController = maneuverController;
    }
}
