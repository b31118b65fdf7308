public enum TargetBracketMode
{
    Default,
    // Everyone but the own ship and its spawns is bracketed as an enemy, even the own faction.
    AllEnemy
}
