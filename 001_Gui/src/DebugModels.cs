/*
 * Debug window rebuilt on each GUI pass from the current level's object registry; outside a level
 * the scroll view stays empty. Each row gives the object id and prefab, then four timings in
 * seconds to two decimals.
 */
using UnityEngine;

// Lists the space objects of the sector with which model they show and how long loading took.
public class DebugModels : DebugBehaviour<DebugModels>
{
    private Vector2 scroll = new Vector2();

    void Start()
    {
        windowID = DebugConstants.DebugModels;
        SetSize(700, 400);
    }

    protected override void WindowFunc()
    {
        scroll = GUILayout.BeginScrollView(scroll);
        if (SpaceLevel.GetLevel() != null)
        {
            foreach (SpaceObject spaceObject in SpaceLevel.GetLevel().GetObjectRegistry().GetAll())
            {
                // High res wins when both models are loaded, and an object with neither shows "no
                // model".
                string model = spaceObject.IsHighResLoaded ? "high res" : (spaceObject.IsLowResLoaded ? "low res" : "no model");
                GUILayout.Label(spaceObject.ObjectID + " " + spaceObject.PrefabName + ": " + model
                    + string.Format(", located {0:0.00}s, cards {1:0.00}s, built {2:0.00}s, loaded {3:0.00}s",
                        spaceObject.LocatingTime, spaceObject.CardsLoadingTime, spaceObject.ConstructingTime, spaceObject.LoadingTime));
            }
        }
        GUILayout.EndScrollView();
    }
}
