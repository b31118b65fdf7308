using System.Collections.Generic;
using UnityEngine;

// An object the sector editor places for a sector event: the events that activate it and the box
// it spawns in.
public class EventObject : SpaceObject
{
    public List<string> EventActivation;

    public Vector3 SpawnBox = Vector3.one;

    public EventObject(uint objectID) : base(objectID)
    {
        Root.gameObject.AddComponent<EventObjectRenderer>().eventObject = this;
    }
}
