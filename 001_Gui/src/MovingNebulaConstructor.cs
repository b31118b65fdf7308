using UnityEngine;

// Builds a drifting nebula: a holder named goName (the editor finds nebulas by it) with the cloud
// model as its first child.
public class MovingNebulaConstructor
{
    public static readonly string goName = "MovingNebula";

    private const string ResourceFolder = "Nebula/";

    private readonly MovingNebulaDesc desc;

    public MovingNebulaConstructor(MovingNebulaDesc desc)
    {
        this.desc = desc;
    }

    public GameObject Construct()
    {
        GameObject prefab = Resources.Load(ResourceFolder + desc.modelName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Moving nebula model " + desc.modelName + " was not found");
            return null;
        }

        GameObject holder = new GameObject(goName);
        GameObject cloud = (GameObject)Object.Instantiate(prefab);
        // The editor's save drops the last "_" and what follows, so the name carries the suffix.
        cloud.name = desc.modelName + "_" + desc.matSuffix;
        cloud.transform.parent = holder.transform;
        cloud.transform.position = desc.position;
        cloud.transform.rotation = desc.rotation;
        cloud.transform.localScale = desc.scale;

        Renderer renderer = cloud.GetComponent<Renderer>();
        if (renderer != null)
        {
            if (desc.matSuffix.Length > 0)
            {
                Material material = Resources.Load(ResourceFolder + desc.modelName + "_" + desc.matSuffix) as Material;
                if (material != null)
                {
                    renderer.material = material;
                }
            }
            renderer.material.SetTextureOffset("_MainTex", desc.textureOffset);
            renderer.material.SetTextureScale("_MainTex", desc.textureScale);
            renderer.material.color = desc.color;
        }

        cloud.AddComponent<MovingNebula>();
        return holder;
    }
}
