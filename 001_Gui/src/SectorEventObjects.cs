/*
 * Init copies a JSectorEvents entry's fields one by one into these public fields, then moves the
 * GameObject to the entry's position if it has one.
 */
using System.Collections.Generic;
using UnityEngine;

// A sector event placed in the sector editor; its settings go to and come from Loaders.JSectorEvents.
public class SectorEventObjects : MonoBehaviour
{
    public string eventId;
    public int level;
    public string faction;
    public int interval;
    public int variance;
    public float chance;
    public List<string> eventActivation = new List<string>();

    public void Init(Loaders.JSectorEvents sectorEvent)
    {
        eventId = sectorEvent.eventId;
        level = sectorEvent.level;
        faction = sectorEvent.faction;
        interval = sectorEvent.interval;
        variance = sectorEvent.variance;
        chance = sectorEvent.chance;
        // The list is assigned, not copied, so this object and the entry share it.
        eventActivation = sectorEvent.eventActivation;
        // With no pos, the object stays where it already is.
        if (sectorEvent.pos != null)
        {
            transform.position = sectorEvent.pos.position;
        }
    }
}
