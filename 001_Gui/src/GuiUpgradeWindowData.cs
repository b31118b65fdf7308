/// <summary>
/// Locates the system for the upgrade window when needed, either by looking up a held system's
/// server id in its container or through a slot id on the active ship.
/// </summary>
public class GuiUpgradeWindowData
{
	private readonly ushort slotId;

	private readonly ShipSystem system;

	public ShipSystem Item
	{
		get
		{
			if (this.system == null)
			{
				return Game.Me.Hangar.ActiveShip.GetSlot(this.slotId).System;
			}
			return this.system.Container.GetByID(this.system.ServerID) as ShipSystem;
		}
	}

	public GuiUpgradeWindowData(ShipSystem system)
	{
		this.system = system;
	}

	public GuiUpgradeWindowData(ushort slotId)
	{
		this.slotId = slotId;
	}
}
