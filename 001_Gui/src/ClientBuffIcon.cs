/// <summary>
/// Base for client-side buff icons: it supplies a buff and says whether that buff applies to a
/// given space object.
/// </summary>
public abstract class ClientBuffIcon
{
	public abstract ShipBuff ClientBuff { get; }

	public abstract bool Applies(SpaceObject spaceObject);
}
