using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

/// <summary>
/// The ability a system in a ship slot gives: cast once (with a cooldown) or switched on and off,
/// paid in power points and, where the card says so, in the consumable loaded into the slot.
/// </summary>
public class ShipAbility : ShipAbstractAbility
{
    public enum CastReply : byte
    {
        Success = 0,
        Failure = 1
    }

    public readonly ShipSlot slot;
    public GUICard guiCard;
    public uint consumableGuid;
    public event Gui.AnonymousDelegate OnTouch;

    public ShipAbility(ShipSlot slot, ShipAbilityCard card) : base(slot.ServerID, card)
    {
        this.slot = slot;
        this.guiCard = card.GUICard;
        validation.CastedTime = float.MinValue;
    }

    public ShipConsumableCard ConsumableCard
    {
        get { return consumableGuid == 0 ? null : (ShipConsumableCard)Game.Catalogue.FetchCard(consumableGuid, CardView.ShipConsumable); }
    }

    public uint ConsumableCount
    {
        get { return consumableGuid == 0 ? 0 : Game.Me.Hold.GetCountByGUID(consumableGuid); }
    }

    // A running ability that changes target tells the HUD, which marks multi-target selections.
    public override SpaceObject Target
    {
        get { return base.Target; }
        set
        {
            SpaceObject old = base.Target;
            base.Target = value;
            if (old != value && card.Auto)
            {
                FacadeFactory.GetInstance().SendMessage(Message.AutoAbilityTargetChanged, new AbilityTargetChangedData(this, old, value));
            }
        }
    }

    // Switching sends the request only for abilities that run until switched off.
    public bool On
    {
        get { return validation.On; }
        set
        {
            if (validation.On == value)
            {
                return;
            }
            validation.On = value;
            if (!card.Auto)
            {
                return;
            }
            if (value)
            {
                GameProtocol.GetProtocol().ToggleAbilityOn(slot.ServerID, TargetIDs());
            }
            else
            {
                GameProtocol.GetProtocol().ToggleAbilityOff(slot.ServerID);
            }
        }
    }

    private float Stat(ObjectStat stat)
    {
        ObjectStats stats = slot.GameStats ?? card.ItemBuffAdd;
        return stats != null ? stats.GetObfuscatedFloat(stat) : 0f;
    }

    public float Angle
    {
        get { return Stat(ObjectStat.Angle); }
    }

    public float GetAbilityCooldown()
    {
        return Stat(ObjectStat.Cooldown);
    }

    public float GetAbilityMinRange()
    {
        return Stat(ObjectStat.MinRange);
    }

    public float GetAbilityMaxRange()
    {
        return Stat(ObjectStat.MaxRange);
    }

    public float GetAbilityPPcost()
    {
        return Stat(ObjectStat.PowerPointCost);
    }

    // A switched ability pays its cost once per cooldown while it runs.
    public float GetPPCostPerSecond()
    {
        float cooldown = GetAbilityCooldown();
        return card.Auto && cooldown > 0f ? GetAbilityPPcost() / cooldown : 0f;
    }

    public float GetCooldown()
    {
        return Mathf.Max(0f, validation.CastedTime + GetAbilityCooldown() - Time.time);
    }

    public bool IsCooling
    {
        get { return GetCooldown() > 0f; }
    }

    // 1 just after a cast, 0 when ready again.
    public float GetCoolingProgress()
    {
        float cooldown = GetAbilityCooldown();
        return cooldown > 0f ? GetCooldown() / cooldown : 0f;
    }

    public bool IsBroken
    {
        get { return slot.System == null || slot.System.IsBroken || slot.Inoperable; }
    }

    public bool IsPowerPointsEnough
    {
        get { return Game.Me.Stats.PowerPoints >= GetAbilityPPcost(); }
    }

    public bool IsValid
    {
        get { return card.ConsumableOption != ShipConsumableOption.Using || ConsumableCount > 0; }
    }

    public bool CanCast
    {
        get { return card.IsLoaded && !IsBroken && !IsCooling && IsPowerPointsEnough && IsValid; }
    }

    public override void Cast()
    {
        GameProtocol.GetProtocol().CastSlotAbility(slot.ServerID, TargetIDs());
    }

    /// <summary>
    /// A click on the ability: switches a switched ability, casts any other one that can be cast.
    /// </summary>
    public void Touch()
    {
        if (OnTouch != null)
        {
            OnTouch();
        }
        if (card.Auto)
        {
            On = !On;
        }
        else if (CanCast)
        {
            Cast();
        }
    }

    public void OnCasted(CastReply reply)
    {
        if (reply == CastReply.Success)
        {
            validation.CastedTime = Time.time;
        }
    }

    public void DrawFiringArc(bool show)
    {
        if (Game.Me.Ship == null)
        {
            return;
        }
        FiringArc arc = Game.Me.Ship.GetModelScript<FiringArc>();
        if (arc != null)
        {
            arc.ChangeFiringArc(show ? this : null);
        }
    }
}
