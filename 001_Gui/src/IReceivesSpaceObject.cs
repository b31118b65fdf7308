/// <summary>
/// Takes the SpaceObject it works on through OnSpaceObjectInjection.
/// </summary>
public interface IReceivesSpaceObject
{
    void OnSpaceObjectInjection(SpaceObject spaceObject);
}
