using UnityEngine;

// One sector of the galaxy map as the server describes it (UniverseProtocol's star list), with
// both factions' values; the MyFaction... members pick the player's side.
public class SectorDesc : IProtocolRead
{
    private float colonialOutpostDelta;
    private float cylonOutpostDelta;
    private float colonialPointsTime;
    private float cylonPointsTime;
    private int colonialOutpostPoints;
    private int cylonOutpostPoints;

    public SectorDesc()
    {
        FilteredJumpTargetTransponders = new JumpTargetTransponderDesc[0];
    }

    public SectorDesc(uint id) : this()
    {
        Id = id;
    }

    public uint Id { get; private set; }
    public string Name { get; private set; }
    public int ColonialThreatLevel { get; private set; }
    public int CylonThreatLevel { get; private set; }
    public bool ColonialIsJumpBeacon { get; private set; }
    public bool CylonIsJumpBeacon { get; private set; }
    public bool CanOutpost { get; private set; }
    // In Time.time; the outpost cannot be built up again before then.
    public float OutpostBlockedEndtime { get; private set; }
    // Null when the sector has no caps.
    public SectorCaps SectorCaps { get; private set; }
    // The transponders the server lets this player jump to.
    public JumpTargetTransponderDesc[] FilteredJumpTargetTransponders { get; private set; }

    public int ColonialOutpostPoints
    {
        set
        {
            colonialOutpostPoints = value;
            colonialPointsTime = Time.time;
        }
    }

    public int CylonOutpostPoints
    {
        set
        {
            cylonOutpostPoints = value;
            cylonPointsTime = Time.time;
        }
    }

    public bool IsOutpostBlocked
    {
        get { return OutpostBlockedEndtime > Time.time; }
    }

    private bool IsMyFactionColonial
    {
        get { return Game.Me.Faction == Faction.Colonial; }
    }

    public int MyFactionThreatLevel
    {
        get { return IsMyFactionColonial ? ColonialThreatLevel : CylonThreatLevel; }
    }

    // The points last sent, carried on by their change per second since then.
    public float MyFactionOutpostPoints
    {
        get
        {
            return IsMyFactionColonial
                ? colonialOutpostPoints + colonialOutpostDelta * (Time.time - colonialPointsTime)
                : cylonOutpostPoints + cylonOutpostDelta * (Time.time - cylonPointsTime);
        }
    }

    public void SetColonialDelta(float delta)
    {
        colonialOutpostDelta = delta;
    }

    public void SetCylonDelta(float delta)
    {
        cylonOutpostDelta = delta;
    }

    public void Read(BgoProtocolReader r)
    {
        Id = r.ReadUInt32();
        Name = r.ReadString();
        ColonialThreatLevel = r.ReadInt32();
        CylonThreatLevel = r.ReadInt32();
        ColonialOutpostPoints = r.ReadInt32();
        CylonOutpostPoints = r.ReadInt32();
        CanOutpost = r.ReadBoolean();
        OutpostBlockedEndtime = Time.time + r.ReadSingle();
        ColonialIsJumpBeacon = r.ReadBoolean();
        CylonIsJumpBeacon = r.ReadBoolean();
        SectorCaps = r.ReadBoolean() ? r.ReadDesc<SectorCaps>() : null;
        FilteredJumpTargetTransponders = r.ReadDescArray<JumpTargetTransponderDesc>();
    }
}
