// The session's tournament state (Game.Tournament); the leader travels in Game.TournamentLeader.
public class SectorTournament
{
}
