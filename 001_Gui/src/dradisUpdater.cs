/*
 * Runs dradis bookkeeping from three named timers created on construction. They refresh distance
 * and range flags on every loaded object, compute shared map visibility from party carriers, and
 * periodically send dradis data through the player protocol.
 */
using BsgoEditor;

public class DradisUpdater
{
    private readonly ObjectRegistry registry;

    public DradisUpdater(SpaceLevel spaceLevel)
    {
        registry = spaceLevel.GetObjectRegistry();
        Timer.CreateTimer("CalcDistancesTimer", 1f, 1f, UpdateAllObjectsFlags);
        Timer.CreateTimer("StartSharedDradisVisionTimer", 0.5f, 1f, CalcSharedDradisVision);
        Timer.CreateTimer("SendDradis", 0.5f, 60f, SendDradis);
    }

    private void UpdateAllObjectsFlags()
    {
        var allObjects = registry.GetAllLoaded();

        foreach (var spaceObject in allObjects)
            DradisHelper.UpdateObjectFlags(spaceObject);
    }

    private void CalcSharedDradisVision()
    {
        var allObjects = registry.GetAllLoaded();
        foreach (var spaceObject in allObjects)
        {
            var isInSharedMapRange = false;
            foreach (var ship in Game.Me.Party.Members)
            {
                var outerShip = ship.PlayerShip;
                // A party member contributes only if it is in the same sector and has a loaded
                // carrier ship that is itself in the player's map range.
                if (!ship.IsSameSector
                    || outerShip == null
                    || !outerShip.IsInPlayersMapRange
                    || outerShip.ShipCardLight.ShipRoleDeprecated != ShipRoleDeprecated.Carrier
                    || !ship.IsSameSector)
                {
                    continue;
                }

                // The results are OR-ed, so one qualifying carrier is enough; that member's stats
                // and ship serve as the detector.
                isInSharedMapRange |= DradisHelper.IsInDetectorsMapRange(ship.Stats, outerShip, spaceObject);
            }

            spaceObject.IsInSharedMapRange = isInSharedMapRange;
        }
    }

    private void SendDradis()
    {
        PlayerProtocol.GetProtocol().SendDradisData();
    }
}
