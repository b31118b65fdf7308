// How the player's ship is flown: Cams for dogfight ships, Bams for all others.
public enum FlightMode
{
    Bams,
    Cams
}
