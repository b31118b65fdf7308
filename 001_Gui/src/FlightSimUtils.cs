using Unity5AssetHandling;
using UnityEngine;

public static class FlightSimUtils
{
    // The flight sandbox takes its models from the asset catalogue like the game does.
    public static GameObject FindPrefabByName(string prefabName)
    {
        GameObject prefab = AssetCatalogue.Instance.Request(prefabName.ToLowerInvariant() + ".prefab", false).Asset as GameObject;
        if (prefab == null)
        {
            Debug.LogError("FlightSim: no prefab named " + prefabName);
        }
        return prefab;
    }
}
