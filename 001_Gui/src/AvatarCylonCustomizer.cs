using System.Collections.Generic;
using UnityEngine;

// The colour and material variant chosen for each part of the cylon being created. A style is an
// item with one of its material variants, so stepping past the last variant moves to the next
// item. The choices are applied to the renderers of the cylon model in the scene.
public static class AvatarCylonCustomizer
{
    private const int MaterialsPerItem = 2;
    private const string MaterialFolder = "Avatars/cylon_";

    private static readonly Color[] colors =
    {
        Color.white,
        new Color(0.55f, 0.55f, 0.6f),
        new Color(0.75f, 0.2f, 0.2f),
        new Color(0.85f, 0.7f, 0.3f),
        new Color(0.2f, 0.2f, 0.25f),
    };

    private static readonly Dictionary<string, int> materialIndex = new Dictionary<string, int>();
    private static readonly Dictionary<string, int> colorIndex = new Dictionary<string, int>();
    private static List<Renderer> renderers;

    // Steps the part's material variant; true when it wrapped, i.e. the item has to change too.
    public static bool NextItemMaterial(string part, bool next)
    {
        int index = Get(materialIndex, part) + (next ? 1 : -1);
        bool wrapped = index < 0 || index >= MaterialsPerItem;
        materialIndex[part] = (index + MaterialsPerItem) % MaterialsPerItem;
        return wrapped;
    }

    public static void NextItemColor(string part, bool next)
    {
        colorIndex[part] = (Get(colorIndex, part) + (next ? 1 : -1) + colors.Length) % colors.Length;
    }

    // The visible parts changed, so the renderers are looked up again.
    public static void UpdateItemsVersion()
    {
        renderers = null;
    }

    public static void UpdateMaterials()
    {
        if (renderers == null)
        {
            renderers = new List<Renderer>();
            foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>())
            {
                if (renderer.enabled && renderer.transform.root.name.StartsWith("cylon"))
                {
                    renderers.Add(renderer);
                }
            }
        }
        foreach (string part in AvatarInfo.GetItemsOfRace("cylon"))
        {
            Material variant = Resources.Load(MaterialFolder + part + "_" + Get(materialIndex, part)) as Material;
            foreach (Renderer renderer in renderers)
            {
                if (!renderer.name.Contains(part))
                {
                    continue;
                }
                if (variant != null)
                {
                    renderer.material = variant;
                }
                renderer.material.color = colors[Get(colorIndex, part)];
            }
        }
    }

    private static int Get(Dictionary<string, int> indices, string part)
    {
        int index;
        return indices.TryGetValue(part, out index) ? index : 0;
    }
}
