/// <summary>
/// Sent when an ability that runs on its own switches from one target to another.
/// </summary>
public class AbilityTargetChangedData
{
    public AbilityTargetChangedData(ShipAbility ability, ISpaceEntity oldTarget, ISpaceEntity newTarget)
    {
        Ability = ability;
        OldTarget = oldTarget;
        NewTarget = newTarget;
    }

    public ShipAbility Ability { get; private set; }

    public ISpaceEntity OldTarget { get; private set; }

    public ISpaceEntity NewTarget { get; private set; }
}
