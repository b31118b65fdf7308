// Sent as one byte on the wire; the values match the two top bits of a space object's id (see
// SpaceObject.ExtractFaction).
public enum Faction
{
    Neutral = 0,
    Colonial = 1,
    Cylon = 2,
    Ancient = 3,

    // An item card without a faction is offered to every faction.
    None = Neutral,
    Faction_neutral = Neutral,
}
