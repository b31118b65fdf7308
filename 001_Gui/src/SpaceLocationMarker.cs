/// <summary>
/// Marks a location in space that always counts as in map range and reports icon index -1.
/// </summary>
public class SpaceLocationMarker : SpacePosition
{
    public override bool IsInMapRange
    {
        get { return true; }
    }

    protected override sbyte IconIndex {
        get { return -1; }
    }

    public override SpaceEntityType SpaceEntityType {
        get { return global::SpaceEntityType.SpaceLocationMarker; }
    }
}
