using System;

/// <summary>
/// One level of a skill: what learning it costs and takes, and what it requires. Levels chain
/// through NextCard.
/// </summary>
public class SkillCard : Card
{
    public GUICard GUICard;
    public uint Hash;
    public SkillGroup Group;
    public byte Level;
    public int Cost;
    // Seconds.
    public float TrainingTime;
    public uint RequireSkillHash;
    public byte RequireSkillLevel;
    public SkillCard NextCard;

    public SkillCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: Hash, Group, Level, Cost, TrainingTime, RequireSkillHash, RequireSkillLevel, next
    // level's GUID (0 = none). The GUI card shares the skill's GUID.
    public override void Read(BgoProtocolReader r)
    {
        Hash = r.ReadUInt32();
        Group = (SkillGroup)r.ReadByte();
        Level = r.ReadByte();
        Cost = r.ReadInt32();
        TrainingTime = r.ReadSingle();
        RequireSkillHash = r.ReadUInt32();
        RequireSkillLevel = r.ReadByte();
        uint nextGuid = r.ReadGUID();
        GUICard = (GUICard)Game.Catalogue.FetchCard(CardGUID, CardView.GUI);
        IsLoaded.Depend(GUICard);
        if (nextGuid != 0)
        {
            NextCard = (SkillCard)Game.Catalogue.FetchCard(nextGuid, CardView.Skill);
            IsLoaded.Depend(NextCard);
        }
    }
}
