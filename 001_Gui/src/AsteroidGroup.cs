/*
 * Each Add recomputes the group's position as the mean of all its members. It then picks the
 * member nearest that mean as Representative and names the group after it with the member count.
 * The map icon uses the representative's frame.
 */
using System.Collections.Generic;
using UnityEngine;

// Asteroids lying close together, shown on the far sector map as one icon at their centre.
public class AsteroidGroup : SpacePosition
{
    private readonly List<Asteroid> asteroids = new List<Asteroid>();

    public int Count
    {
        get { return asteroids.Count; }
    }

    // The member nearest the centre; selecting the group selects it.
    public Asteroid Representative { get; private set; }

    public override SpaceEntityType SpaceEntityType
    {
        get { return global::SpaceEntityType.AsteroidGroup; }
    }

    protected override sbyte IconIndex
    {
        // The group has no representative, and so -1, until the first Add.
        get { return (sbyte)(Representative != null ? Representative.WorldCard.FrameIndex : -1); }
    }

    public bool Contains(Asteroid asteroid)
    {
        return asteroids.Contains(asteroid);
    }

    public void Add(Asteroid asteroid)
    {
        asteroids.Add(asteroid);

        Vector3 centre = Vector3.zero;
        foreach (Asteroid member in asteroids)
        {
            centre += member.Position;
        }
        // Members at x=0 and x=10 give a centre at x=5. The list holds at least the new member
        // here, so the count is never zero.
        centre /= asteroids.Count;
        Position = centre;

        float nearest = float.MaxValue;
        foreach (Asteroid member in asteroids)
        {
            float sqrDistance = (member.Position - centre).sqrMagnitude;
            // A strict less-than keeps the earliest-added member when two are equally near.
            if (sqrDistance < nearest)
            {
                nearest = sqrDistance;
                Representative = member;
            }
        }
        Name = Representative.Name + " (" + asteroids.Count + ")";
    }
}
