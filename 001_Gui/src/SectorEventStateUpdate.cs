/*
 * Immutable snapshot of a sector event's state, keyed by event object id, that is applied to the
 * event's tracker: owner faction, state, position and radius. ToString lists every field.
 */
using System;
using UnityEngine;


public class SectorEventStateUpdate
{

    public SectorEventStateUpdate(uint eventObjectId, Faction ownerFaction, SectorEventState state, Vector3 position, float radius)
    {
        EventObjectId = eventObjectId;
        OwnerFaction = ownerFaction;
        State = state;
        Position = position;
        Radius = radius;
    }

    public uint EventObjectId { get; private set; }
    public Faction OwnerFaction { get; private set; }
    public SectorEventState State { get; private set; }
    public Vector3 Position { get; private set; }
    public float Radius { get; private set; }

    public override string ToString()
    {
        return String.Format("EventObjectId: {0}, OwnerFaction: {1}, State: {2}, Position: {3}, Radius: {4}", EventObjectId,
                             OwnerFaction, State, Position, Radius);
    }
}
