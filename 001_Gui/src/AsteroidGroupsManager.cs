using System.Collections.Generic;

// Sorts the asteroids of the current sector into groups as the sector map asks for them: an asteroid
// joins the first group whose centre is within GroupRadius, or starts a new one.
public class AsteroidGroupsManager
{
    public const float GroupRadius = 2000f;

    private static AsteroidGroupsManager instance;

    private readonly SpaceLevel level;
    private readonly List<AsteroidGroup> groups = new List<AsteroidGroup>();

    private AsteroidGroupsManager(SpaceLevel level)
    {
        this.level = level;
    }

    // A new sector gets new groups.
    public static AsteroidGroupsManager Instance
    {
        get
        {
            if (instance == null || instance.level != SpaceLevel.GetLevel())
            {
                instance = new AsteroidGroupsManager(SpaceLevel.GetLevel());
            }
            return instance;
        }
    }

    public AsteroidGroup FindAsteroidGroup(Asteroid asteroid)
    {
        foreach (AsteroidGroup group in groups)
        {
            if (group.Contains(asteroid))
            {
                return group;
            }
        }

        foreach (AsteroidGroup group in groups)
        {
            if ((group.Position - asteroid.Position).sqrMagnitude < GroupRadius * GroupRadius)
            {
                group.Add(asteroid);
                return group;
            }
        }

        AsteroidGroup newGroup = level.GetSpacePositionRegistry().CreateSpacePosition<AsteroidGroup>();
        newGroup.Add(asteroid);
        groups.Add(newGroup);
        return newGroup;
    }
}
