using UnityEngine;

// A model part that changes with the model's detail level. Level 0 is the closest view; the level
// rises by one for each limit the camera distance reaches. The LODScript of the model pushes the distance.
public class LODListener : ModelScript
{
    protected float[] levelLimits = new float[0];

    private int level = -1;

    public int Level
    {
        get { return level < 0 ? 0 : level; }
    }

    public void SetDistance(float distance)
    {
        int newLevel = 0;
        if (LODScript.LodSystemEnabled && levelLimits != null)
        {
            while (newLevel < levelLimits.Length && distance >= levelLimits[newLevel])
            {
                newLevel++;
            }
        }

        if (newLevel != level)
        {
            level = newLevel;
            OnLevelChanged();
        }
    }

    protected virtual void OnLevelChanged()
    {
    }
}
