/*
 * Builds the holder object at construction, marked with an EditorRootScript pointing back to this
 * instance, so the editor can find the planet from the scene object; PostInit must run only after
 * loading, since the name and model both depend on prefabName.
 */
using Json;
using UnityEngine;

// A planet placed in the sector editor. The JSON loader fills the holder's transform and the prefab
// name; PostInit then puts the planet model into the holder.
[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
[JsonClassDescAttribute("gameObject/transform/position", JsonName = "position")]
[JsonClassDescAttribute("gameObject/transform/rotation", JsonName = "rotation")]
[JsonClassDescAttribute("gameObject/transform/localScale", JsonName = "scale")]
public class PlanetReal
{
    public GameObject gameObject;

    [JsonFieldAttribute(JsonName = "prefabName")]
    public string prefabName = string.Empty;

    public PlanetReal()
    {
        gameObject = new GameObject("PlanetReal");
        EditorRootScript editorItemScript = gameObject.AddComponent<EditorRootScript>();
        editorItemScript.EditorObject = this;
    }

    public void PostInit()
    {
        gameObject.name = "PlanetReal-" + prefabName;
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        // A missing prefab is only logged, leaving a named but empty holder.
        if (prefab == null)
        {
            Debug.LogError("Planet prefab " + prefabName + " was not found");
            return;
        }
        GameObject model = (GameObject)Object.Instantiate(prefab);
        // Zeroing the local transform makes the model take exactly the position, rotation and
        // scale loaded into the holder.
        model.transform.parent = gameObject.transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;
    }
}
