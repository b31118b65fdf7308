// Flags: a player can carry several indicators at once (Player.AddTournamentIndicator).
[System.Flags]
public enum TournamentIndicator
{
    NONE = 0,
    TopFive = 1 << 0,
    KillingSpree = 1 << 1,
}
