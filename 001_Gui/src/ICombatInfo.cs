/// <summary>
/// Receives AbstractCombatInfo objects, one per OnCombatInfo call.
/// </summary>
public interface ICombatInfo
{
    void OnCombatInfo(AbstractCombatInfo combatInfo);
}
