using System.Collections.Generic;
using UnityEngine;

// What the server tells about a space object the client has subscribed to: its stats (kept by
// ObjectStats), current hull and power, its target and the buffs shown on it. An Info reply
// brings the changes only.
public class SpaceSubscribeInfo : ObjectStats
{
    private readonly uint objectID;
    private readonly List<ShipBuff> displayedShipBuffs = new List<ShipBuff>();

    public SpaceSubscribeInfo(uint objectID)
    {
        this.objectID = objectID;
    }

    public float HullPoints { get; private set; }
    public float PowerPoints { get; private set; }
    // The object id of the target; 0 for none.
    private uint targetID;
    public bool FirstStatUpdateReceived { get; private set; }

    public float MaxHullPoints
    {
        get { return GetObfuscatedFloat(ObjectStat.MaxHullPoints); }
    }

    public float MaxPowerPoints
    {
        get { return GetObfuscatedFloat(ObjectStat.MaxPowerPoints); }
    }

    public int MaxCargo
    {
        get { return (int)GetObfuscatedFloat(ObjectStat.CargoHoldVolume); }
    }

    // The targeted object, null for none or one not in this sector.
    public SpaceObject Target
    {
        get { return targetID == 0 || SpaceLevel.GetLevel() == null ? null : SpaceLevel.GetLevel().GetObjectRegistry().Get(targetID); }
    }

    public List<ShipBuff> DisplayedShipBuffs
    {
        get { return displayedShipBuffs; }
    }

    // Stats changed since the last reply (as ObjectStats reads them), hull and power, the target,
    // then every buff shown now.
    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        HullPoints = r.ReadSingle();
        PowerPoints = r.ReadSingle();
        targetID = r.ReadUInt32();

        displayedShipBuffs.Clear();
        int buffs = r.ReadLength();
        for (int i = 0; i < buffs; i++)
        {
            ShipBuff buff = new ShipBuff();
            buff.ServerID = r.ReadUInt32();
            buff.AbilityGuid = r.ReadGUID();
            buff.MaxTime = r.ReadSingle();
            buff.EndTime = Time.time + r.ReadSingle();
            buff.GuiCard = (GUICard)Game.Catalogue.FetchCard(buff.AbilityGuid, CardView.GUI);
            buff.IsLoaded.Depend(buff.GuiCard);
            buff.IsLoaded.Set();
            displayedShipBuffs.Add(buff);
        }
        FirstStatUpdateReceived = true;
    }

    public override string ToString()
    {
        return "Object " + objectID + ": hull " + HullPoints + "/" + MaxHullPoints + ", power " + PowerPoints + "/" + MaxPowerPoints + ", target " + targetID;
    }
}
