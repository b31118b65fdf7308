// Ordered by rank: a higher value outranks a lower one, and every value above Recruit has a name
// the wing can change.
public enum GuildRole : byte
{
    Recruit = 0,
    Pilot = 1,
    SeniorPilot = 2,
    FlightLeader = 3,
    GroupLeader = 4,
    Leader = 5,
}
