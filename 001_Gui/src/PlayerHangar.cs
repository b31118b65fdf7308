/*
 * Client copy of the ships the player owns, keyed by server id, plus a reference to the active
 * one. SelectShip, AddShip and UpgradeShip only send protocol requests; the server's answers
 * arrive through _AddShip, _RemoveShip and _SetActiveShip, which change the local state.
 */
using System.Collections.Generic;

public class PlayerHangar {
	private readonly Dictionary<ushort, HangarShip> ships = new Dictionary<ushort, HangarShip>();
	private HangarShip activeShip;
	
	public Gui.AnonymousDelegate OnActiveShipChanged;
	
	public HangarShip this[ushort id] {
		get {
			HangarShip ship = null;
			ships.TryGetValue(id, out ship);
			return ship;
		}
	}
	
	public IEnumerable<HangarShip> Ships {
		get {
			return ships.Values;
		}
	}
	
	public HangarShip ActiveShip {
		get {
			return activeShip;
		}
	}

	public int ShipCount {
		get {
			return ships.Values.Count;
		}
	}

	public int UpgradeShipCount {
		get {
			int count = 0;
			foreach (KeyValuePair<ushort, HangarShip> ship in ships) {
				if (ship.Value.IsUpgraded) {
					count++;
				}
			}
			return count;
		}
	}
	
	public void SelectShip(HangarShip ship) {
		PlayerProtocol.GetProtocol().SelectShip(ship.ServerID);
	}

	public void AddShip(uint GUID) {
		PlayerProtocol.GetProtocol().AddShip(GUID);
	}

	public void UpgradeShip(HangarShip ship) {
		PlayerProtocol.GetProtocol().UpgradeShip(ship.ServerID);
	}

	public void Clear() {
		ships.Clear();
		activeShip = null;
	}
	
	public void _SetActiveShip(ushort activeShipID) {
		// The ship must already have been added, or the dictionary indexer throws. The callback is
		// hooked only if a listener is set now, and runs once the ship is loaded.
		activeShip = ships[activeShipID];
		if (OnActiveShipChanged != null) {
			activeShip.IsLoaded.AddHandler(() => {
				OnActiveShipChanged();
			});
		}
	}

	public void _AddShip(HangarShip newShip) {
		// When the active ship's entry is replaced by a new object, activeShip follows it so it
		// never points at the old object.
		if (activeShip != null && activeShip.ServerID == newShip.ServerID) {
			activeShip = newShip;
		}
		ships[newShip.ServerID] = newShip;
	}

	public void _RemoveShip(ushort shipID) {
		ships.Remove(shipID);
	}
}
