/// <summary>
/// Takes the ISpaceEntity it works on through OnTargetInjection.
/// </summary>
public interface IReceivesTarget
{
    void OnTargetInjection(ISpaceEntity target);
}
