using UnityEngine;

// Builds one layer of the sector's sky: a holder named goName (the editor finds the layer by it)
// with the layer's prefab as its first child, tinted with the layer's colour.
public class BackgroundConstructor
{
    private readonly BackgroundDesc desc;
    private readonly string goName;

    public BackgroundConstructor(BackgroundDesc desc, string goName)
    {
        this.desc = desc;
        this.goName = goName;
    }

    public GameObject Construct()
    {
        if (desc == null || string.IsNullOrEmpty(desc.prefabName))
        {
            return null;
        }
        GameObject prefab = Resources.Load(desc.prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Background " + desc.prefabName + " was not found");
            return null;
        }

        GameObject holder = new GameObject(goName);
        holder.transform.position = desc.position;
        holder.transform.rotation = desc.rotation;
        holder.transform.localScale = desc.scale;

        GameObject layer = (GameObject)Object.Instantiate(prefab);
        layer.name = desc.prefabName;
        layer.transform.parent = holder.transform;
        layer.transform.localPosition = Vector3.zero;
        layer.transform.localRotation = Quaternion.identity;
        layer.transform.localScale = Vector3.one;

        // Sky shaders name their tint either "_Color" or "_Tint".
        Renderer renderer = layer.GetComponentInChildren<Renderer>();
        if (renderer != null)
        {
            if (renderer.material.HasProperty("_Color"))
            {
                renderer.material.color = desc.color;
            }
            else if (renderer.material.HasProperty("_Tint"))
            {
                renderer.material.SetColor("_Tint", desc.color);
            }
        }
        return holder;
    }
}
