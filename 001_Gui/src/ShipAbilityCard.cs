using System;
using System.Collections.Generic;

/// <summary>
/// What an ability does: its action, how it is started, the consumable it loads and the stats it
/// adds to its target or its own ship.
/// </summary>
public class ShipAbilityCard : Card
{
    public GUICard GUICard;
    public byte Level;
    public AbilityActionType ActionType;
    // The action a buff shows as, e.g. in the buff notification.
    public AbilityActionType BuffActionType;
    public ShipAbilityLaunch Launch;
    public ShipAbilityAffect Affect;
    public bool Auto;
    public bool OnByDefault;
    public bool Countable;
    public ShipConsumableOption ConsumableOption;
    public ShopItemType ConsumableType;
    public byte ConsumableTier;
    public List<byte> effectTypeBlacklist = new List<byte>();
    public ObjectStats ItemBuffAdd;
    public ObjectStats RemoteBuffAdd;
    public ObjectStats RemoteBuffMultiply;
    public ObjectStats ToggleSystemAdd;
    public ObjectStats ToggleSystemMultiply;

    public ShipAbilityCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public bool IsMultiTarget
    {
        get { return Affect == ShipAbilityAffect.MultiWeaponTarget; }
    }

    // Wire order: Level, ActionType, BuffActionType, Launch, Affect, Auto, OnByDefault, Countable,
    // ConsumableOption, ConsumableType, ConsumableTier, effectTypeBlacklist (length + bytes),
    // ItemBuffAdd, RemoteBuffAdd, RemoteBuffMultiply, ToggleSystemAdd, ToggleSystemMultiply. The GUI
    // card shares the ability's GUID.
    public override void Read(BgoProtocolReader r)
    {
        Level = r.ReadByte();
        ActionType = (AbilityActionType)r.ReadByte();
        BuffActionType = (AbilityActionType)r.ReadByte();
        Launch = (ShipAbilityLaunch)r.ReadByte();
        Affect = (ShipAbilityAffect)r.ReadByte();
        Auto = r.ReadBoolean();
        OnByDefault = r.ReadBoolean();
        Countable = r.ReadBoolean();
        ConsumableOption = (ShipConsumableOption)r.ReadByte();
        ConsumableType = (ShopItemType)r.ReadByte();
        ConsumableTier = r.ReadByte();
        effectTypeBlacklist = new List<byte>(r.ReadBytes(r.ReadLength()));
        ItemBuffAdd = r.ReadDesc<ObjectStats>();
        RemoteBuffAdd = r.ReadDesc<ObjectStats>();
        RemoteBuffMultiply = r.ReadDesc<ObjectStats>();
        ToggleSystemAdd = r.ReadDesc<ObjectStats>();
        ToggleSystemMultiply = r.ReadDesc<ObjectStats>();
        GUICard = (GUICard)Game.Catalogue.FetchCard(CardGUID, CardView.GUI);
        IsLoaded.Depend(GUICard);
    }
}
