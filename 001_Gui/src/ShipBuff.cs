using UnityEngine;

/// <summary>
/// An effect running on a ship, named by the ability that caused it.
/// </summary>
public class ShipBuff : ILoadable, IProtocolRead
{
    public uint ServerID;
    public uint AbilityGuid;
    public ShipAbilityCard Ability;
    public GUICard GuiCard;
    public float MaxTime;
    // In Time.time.
    public float EndTime;
    private readonly Flag isLoaded = new Flag();

    public Flag IsLoaded
    {
        get { return isLoaded; }
    }

    public float TimeLeft
    {
        get { return Mathf.Max(0f, EndTime - Time.time); }
    }

    // Wire order: ServerID, ability GUID, MaxTime, seconds left.
    public void Read(BgoProtocolReader r)
    {
        ServerID = r.ReadUInt32();
        AbilityGuid = r.ReadGUID();
        MaxTime = r.ReadSingle();
        EndTime = Time.time + r.ReadSingle();
        Ability = (ShipAbilityCard)Game.Catalogue.FetchCard(AbilityGuid, CardView.ShipAbility);
        GuiCard = (GUICard)Game.Catalogue.FetchCard(AbilityGuid, CardView.GUI);
        isLoaded.Depend(Ability, GuiCard);
        isLoaded.Set();
    }
}
