/*
 * Builds a hangar ship with card id 0 and a single slot 0 holding a ship system whose card id is
 * also 0.
 */
using System.Collections.Generic;

public class FlightSimHangarShip : HangarShip
{

    public FlightSimHangarShip()
    {
        slots = new Dictionary<ushort, ShipSlot>();
        Card = new ShipCard(0);
        ShipSlot shipSlot = new ShipSlot(this, 0);
        shipSlot.System = new ShipSystem();
        shipSlot.System.Card = new ShipSystemCard(0);
        slots.Add(0, shipSlot);
    }
}
