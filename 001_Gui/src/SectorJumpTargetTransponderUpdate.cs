/// <summary>
/// Galaxy map update carrying the jump target transponder descriptions of a faction's sector,
/// stored as the given array.
/// </summary>
public class SectorJumpTargetTransponderUpdate : GalaxyMapUpdate
{
    public SectorJumpTargetTransponderUpdate(Faction faction, uint sectorId, JumpTargetTransponderDesc[] descs)
        : base(GalaxyUpdateType.SectorJumpTargetTransponders, faction, (int)sectorId)
    {
        Descs = descs;
    }

    public JumpTargetTransponderDesc[] Descs { get; private set; }
}
