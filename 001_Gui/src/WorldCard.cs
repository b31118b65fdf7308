using System;

/// <summary>
/// How an object looks and shows in space: its model, spots, map icon and bracket rules.
/// </summary>
public class WorldCard : Card
{
    public string PrefabName = string.Empty;
    public int LODCount;
    public SpotDesc[] Spots = new SpotDesc[0];
    public float Radius;
    // Frame in the system map atlas; negative for objects without a map icon.
    public sbyte FrameIndex = -1;
    public string SystemMapTexture = string.Empty;
    public bool Targetable;
    public bool ForceShowOnMap;
    public bool ShowBracketWhenInRange;

    public WorldCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: PrefabName, LODCount, Spots, Radius, FrameIndex (an int), SystemMapTexture, Targetable,
    // ForceShowOnMap, ShowBracketWhenInRange.
    public override void Read(BgoProtocolReader r)
    {
        PrefabName = r.ReadString();
        LODCount = r.ReadInt32();
        Spots = r.ReadDescArray<SpotDesc>();
        Radius = r.ReadSingle();
        FrameIndex = (sbyte)r.ReadInt32();
        SystemMapTexture = r.ReadString();
        Targetable = r.ReadBoolean();
        ForceShowOnMap = r.ReadBoolean();
        ShowBracketWhenInRange = r.ReadBoolean();
    }
}
