/*
 * Holds a sector's slot limits per ship card, per faction and in total, filled through
 * AddShipSectorCap and SetFactionSlots. GetFreeSlotsForMyFaction and GetFreeSlotsForShip report
 * how many slots the local player's faction or a given ship card still has. Missing entries count
 * as unlimited (int.MaxValue), and MaxTotalSlots starts at uint.MaxValue, so the overall cap only
 * takes effect once it is set.
 */
using System.Collections.Generic;

public class SectorSlotData
{
	public SectorSlotData()
	{
		CurrentSlotsForShip = new Dictionary<GUICard, uint>();
		MaxSlotsForShip = new Dictionary<GUICard, uint>();
		CurrentSlotsForFaction = new Dictionary<Faction, uint>();
		MaxSlotsForFaction = new Dictionary<Faction, uint>();
		MaxTotalSlots = uint.MaxValue;
	}

	public Dictionary<GUICard, uint> CurrentSlotsForShip { get; private set; }
	public Dictionary<GUICard, uint> MaxSlotsForShip { get; private set; }
	public Dictionary<Faction, uint> CurrentSlotsForFaction { get; private set; }
	public Dictionary<Faction, uint> MaxSlotsForFaction { get; private set; }
	public uint CurrentUsedSlots { get; set; }
	public uint MaxTotalSlots { get; set; }

	public void AddShipSectorCap(uint shipGuid, uint current, uint max)
	{
		var guiCard = Game.Catalogue.FetchCard(shipGuid, CardView.GUI) as GUICard;
		// Dictionary.Add throws if the same card is added twice; SetFactionSlots behaves the same
		// way for a repeated faction.
		CurrentSlotsForShip.Add(guiCard, current);
		MaxSlotsForShip.Add(guiCard, max);
	}

	public void SetFactionSlots(Faction faction, uint current, uint max)
	{
		CurrentSlotsForFaction.Add(faction, current);
		MaxSlotsForFaction.Add(faction, max);
	}

	public int GetMaxSlotsForMyFaction()
	{
		var myFaction = Game.Me.Faction;
		var maxSlots = MaxSlotsForFaction.ContainsKey(myFaction) ? MaxSlotsForFaction[myFaction] : (uint)int.MaxValue;
		return (int) maxSlots;
	}

	public int GetFreeSlotsForMyFaction()
	{
		var myFaction = Game.Me.Faction;
		var maxSlots = MaxSlotsForFaction.ContainsKey(myFaction) ? MaxSlotsForFaction[myFaction] : (uint)int.MaxValue;
		// A faction maximum of 0, or a sector whose used slots reach the total, gives 0 at once.
		if (maxSlots == 0 || CurrentUsedSlots >= MaxTotalSlots)
			return 0;

		var currentSlots = CurrentSlotsForFaction.ContainsKey(myFaction) ? CurrentSlotsForFaction[myFaction] : 0;
		// Faction headroom and overall headroom are each floored at 0 and the smaller wins; for
		// example, max 10, current 7 and a total of 50 with 48 used give min(3, 2) = 2.
		var remainingSlotsForFaction = UnityEngine.Mathf.Clamp((int)maxSlots - (int)currentSlots, 0, int.MaxValue);
		// Because CurrentUsedSlots is below MaxTotalSlots here, the uint subtraction cannot wrap,
		// and Math.Min caps it to int range before the cast.
		var remainSlotsOverall = UnityEngine.Mathf.Clamp((int)System.Math.Min(MaxTotalSlots - CurrentUsedSlots, (uint)int.MaxValue), 0, int.MaxValue);
		return UnityEngine.Mathf.Min(remainingSlotsForFaction, remainSlotsOverall);
	}

	public int GetFreeSlotsForShip(GUICard guiCard)
	{
		var maxSlots = MaxSlotsForShip.ContainsKey(guiCard) ? MaxSlotsForShip[guiCard] : (uint)int.MaxValue;
		if (maxSlots == 0)
			return 0;

		var currentSlots = CurrentSlotsForShip.ContainsKey(guiCard) ? CurrentSlotsForShip[guiCard] : 0;
		return UnityEngine.Mathf.Clamp((int)maxSlots - (int)currentSlots, 0, int.MaxValue);
	}
}
