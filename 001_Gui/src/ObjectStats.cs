using System.Collections.Generic;

// Stat values keyed by ObjectStat, as a card or the server sends them; a stat that was not sent
// reads as 0.
public class ObjectStats : IProtocolRead
{
    private readonly Dictionary<ObjectStat, float> values = new Dictionary<ObjectStat, float>();
    private readonly List<ObjectStat> propList = new List<ObjectStat>();

    public bool Available
    {
        get { return propList.Count > 0; }
    }

    // The stats that have a value, in the order they arrived.
    public List<ObjectStat> PropList
    {
        get { return propList; }
    }

    public float Accuracy { get { return GetObfuscatedFloat(ObjectStat.Accuracy); } }
    public float DamageLow { get { return GetObfuscatedFloat(ObjectStat.DamageLow); } }
    public float DamageHigh { get { return GetObfuscatedFloat(ObjectStat.DamageHigh); } }
    public float Cooldown { get { return GetObfuscatedFloat(ObjectStat.Cooldown); } }
    public float Angle { get { return GetObfuscatedFloat(ObjectStat.Angle); } }
    public float MinRange { get { return GetObfuscatedFloat(ObjectStat.MinRange); } }
    public float MaxRange { get { return GetObfuscatedFloat(ObjectStat.MaxRange); } }
    public float OptimalRange { get { return GetObfuscatedFloat(ObjectStat.OptimalRange); } }
    public float PowerPointCost { get { return GetObfuscatedFloat(ObjectStat.PowerPointCost); } }
    public float FlareRange { get { return GetObfuscatedFloat(ObjectStat.FlareRange); } }
    public float FTLRange { get { return GetObfuscatedFloat(ObjectStat.FtlRange); } }
    public float FTLCost { get { return GetObfuscatedFloat(ObjectStat.FtlCost); } }
    public float DetectionInnerRadius { get { return GetObfuscatedFloat(ObjectStat.DetectionInnerRadius); } }
    public float DetectionOuterRadius { get { return GetObfuscatedFloat(ObjectStat.DetectionOuterRadius); } }
    public float DetectionVisualRadius { get { return GetObfuscatedFloat(ObjectStat.DetectionVisualRadius); } }

    // The mean damage of one shot per second of cooldown; 0 without a cooldown.
    public float DPS
    {
        get { return Cooldown > 0f ? (DamageLow + DamageHigh) / 2f / Cooldown : 0f; }
    }

    public float GetObfuscatedFloat(ObjectStat stat)
    {
        float value;
        return values.TryGetValue(stat, out value) ? value : 0f;
    }

    public void SetObfuscatedFloat(ObjectStat stat, float value)
    {
        if (!values.ContainsKey(stat))
        {
            propList.Add(stat);
        }
        values[stat] = value;
    }

    // Each stat with its localized name, for the tooltips.
    public List<Tuple<string, float>> ToPrintableList()
    {
        var list = new List<Tuple<string, float>>();
        foreach (ObjectStat stat in propList)
        {
            string name = Gui.BsgoLocalization.Get("%$bgo.statsdescription." + SystemsStatsGenerator.GetLocalizationTag(stat) + ".name%");
            list.Add(Tuple.New(name, values[stat]));
        }
        return list;
    }

    // A length, then per stat its id (ushort) and value (float).
    public virtual void Read(BgoProtocolReader r)
    {
        int count = r.ReadLength();
        for (int i = 0; i < count; i++)
        {
            ObjectStat stat = (ObjectStat)r.ReadUInt16();
            SetObfuscatedFloat(stat, r.ReadSingle());
        }
    }
}
