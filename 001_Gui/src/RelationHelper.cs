/// <summary>
/// Decides the Relation between an entity and another faction and faction group, testing rules in a
/// fixed order where the first match wins.
/// </summary>
public static class RelationHelper
{
    public static Relation GetRelation(
       ISpaceEntity thisObject,
        Faction otherFaction,
        FactionGroup otherFactionGroup,
        TargetBracketMode targetBracketmode = TargetBracketMode.Default)
    {
        if (thisObject.IsMe)
        {
            return Relation.Self;
        }
        if (thisObject.WasSpawnedByMe)
        {
            return Relation.Friend;
        }
        // The neutral checks come before AllEnemy mode, so neutral entities stay neutral even when
        // every other target is shown as an enemy.
        if (otherFaction == Faction.Faction_neutral)
        {
            return Relation.Neutral;
        }
        if (thisObject.Faction == Faction.Faction_neutral)
        {
            return Relation.Neutral;
        }
        if (targetBracketmode == TargetBracketMode.AllEnemy)
        {
            return Relation.Enemy;
        }
        // Faction and faction group must both match; the same faction with a different group
        // counts as Enemy.
        if (otherFaction == thisObject.Faction && otherFactionGroup == thisObject.FactionGroup)
        {
            return Relation.Friend;
        }
        return Relation.Enemy;
    }
}
