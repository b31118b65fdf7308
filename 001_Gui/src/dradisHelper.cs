/*
 * Decides whether space objects appear on the player's map and on the dradis. Both detector checks
 * follow the same rule, with different outer radii: inside the visual radius an object is seen,
 * beyond the outer radius it is not, and in between it is seen unless cloaked. UpdateObjectFlags
 * applies these checks for the local player's ship and writes the distance and both range flags
 * onto the object.
 */
using UnityEngine;

public static class DradisHelper
{
    public static bool IsAlwaysInMapRange(ISpaceEntity target)
    {
        // Friendly hubs count as always mapped, except outposts, which fall through to the
        // remaining checks.
        if (target.IsFriendlyHub && target.SpaceEntityType != SpaceEntityType.Outpost)
            return true;
        if (target.TargetType == TargetType.Flagship)
            return true;
        switch (target.SpaceEntityType)
        {
            case SpaceEntityType.Asteroid:
            case SpaceEntityType.AsteroidBot:
            case SpaceEntityType.Planet:
            case SpaceEntityType.Planetoid:
            case SpaceEntityType.SectorEvent:
            case SpaceEntityType.Comet:
                return true;
        }
        return false;
    }
    public static bool IsInDetectorsMapRange(ObjectStats detectorStats, SpaceObject detector, SpaceObject target)
    {
        var out_of_range = detectorStats.DetectionOuterRadius;
        var out_of_range_sqr = out_of_range * out_of_range;
        var visual_range = detectorStats.DetectionVisualRadius;
        var visual_range_sqr = visual_range * visual_range;
        // When the detector is the local player, the target's own GetSqrDistance is used; any
        // other detector computes the squared distance from the two positions.
        var distance_sqr = detector.IsMe
            ? target.GetSqrDistance()
            : (detector.Position - target.Position).sqrMagnitude;

        // Squared values are compared, which avoids square roots. Example with visual radius 10
        // and outer radius 100: at distance 5 (25 < 100) the object is seen even if cloaked; at 50
        // (2500) it is seen only if uncloaked; at 120 (14400 > 10000) it is not seen.
        if (distance_sqr < visual_range_sqr)
            return true;

        if (distance_sqr > out_of_range_sqr)
            return false;

        return !target.IsCloaked;
    }
    public static bool IsInDetectorsDradisRange(ObjectStats detectorStats, SpaceObject detector, SpaceObject target)
    {
        var out_of_range = detectorStats.DetectionInnerRadius;
        var out_of_range_sqr = out_of_range * out_of_range;
        var visual_range = detectorStats.DetectionVisualRadius;
        var visual_range_sqr = visual_range * visual_range;
        var distance_sqr = detector.IsMe
            ? target.GetSqrDistance()
            : (detector.Position - target.Position).sqrMagnitude;

        if (distance_sqr < visual_range_sqr)
            return true;

        if (distance_sqr > out_of_range_sqr)
            return false;

        return !target.IsCloaked;
    }

    public static void UpdateObjectFlags(SpaceObject obj)
    {
        PlayerShip myShip = Game.Me.Ship;
        if (myShip == null)
            return;

        var realDistance = (obj.Position - myShip.Position).magnitude;

        obj.SetDistance(realDistance);
        if (IsAlwaysInMapRange(obj))
            obj.IsInPlayersMapRange = true;
        else
            obj.IsInPlayersMapRange = IsInDetectorsMapRange(Game.Me.Stats, myShip, obj);
        // The dradis flag ignores IsAlwaysInMapRange, so always-mapped objects still have to be
        // inside the inner radius to show on the dradis.
        obj.IsInDradisRange = IsInDetectorsDradisRange(Game.Me.Stats, myShip, obj);
    }
}
