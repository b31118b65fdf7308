/// <summary>
/// Names three kinds of target: space object, space position, flagship.
/// </summary>
public enum TargetType
{
    SpaceObject,
    SpacePosition,
    Flagship
}
