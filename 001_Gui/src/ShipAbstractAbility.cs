using System.Collections.Generic;

/// <summary>
/// An ability the player can start on a target. This one sits in an immutable slot of the ship
/// (e.g. follow); ShipAbility is the one a system in a slot gives.
/// </summary>
public class ShipAbstractAbility
{
    public ShipAbilityCard card;
    public AbilityValidation validation = new AbilityValidation();
    protected readonly ushort slotId;

    public ShipAbstractAbility(ushort slotId, ShipAbilityCard card)
    {
        this.slotId = slotId;
        this.card = card;
    }

    public virtual SpaceObject Target
    {
        get { return validation.Target; }
        set { validation.Target = value; }
    }

    public bool IsMultiTargetAbility
    {
        get { return card.IsLoaded && card.IsMultiTarget; }
    }

    public void ClearTarget()
    {
        Target = null;
    }

    /// <summary>
    /// Without a target of its own, the player's current target is used.
    /// </summary>
    protected uint[] TargetIDs()
    {
        SpaceObject target = Target;
        if (target == null && SpaceLevel.GetLevel() != null)
        {
            target = SpaceLevel.GetLevel().GetPlayerTarget();
        }
        return target != null ? new uint[] { target.ObjectID } : new uint[0];
    }

    public virtual void Cast()
    {
        GameProtocol.GetProtocol().CastImmutableSlotAbility(slotId, TargetIDs());
    }
}
