/// <summary>
/// An immutable payload for MyCargoUpdated, holding a space object id plus current and maximum
/// cargo. The mediator reads only the two counts.
/// </summary>
public struct CargoUpdateData
{
	private readonly uint spaceObjectId;

	private readonly int currentCargo;

	private readonly int maxCargo;

	public uint SpaceObjectId => spaceObjectId;

	public int CurrentCargo => currentCargo;

	public int MaxCargo => maxCargo;

	public CargoUpdateData(uint spaceObjectId, int currentCargo, int maxCargo)
	{
		this.spaceObjectId = spaceObjectId;
		this.currentCargo = currentCargo;
		this.maxCargo = maxCargo;
	}
}
