// The transfer types the client shares with the server (SectorEventReward, SectorEventTask, ...)
// live in the global namespace here; the namespace is declared for the files that import it.
namespace Server.Shared.Transfer
{
}
