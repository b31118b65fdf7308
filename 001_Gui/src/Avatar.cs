using System.Collections.Generic;
using UnityEngine;

// A character model of a race and sex dressed by its properties (items, materials, textures).
// Property changes made between Lock and Unlock are applied together; assets they need are
// applied on Update once all of them have arrived.
public class Avatar
{
    private const string ModelFolder = "Avatars/";

    private static readonly Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();

    private readonly AvatarPropertyManager propertyManager;
    private readonly Dictionary<string, string> current = new Dictionary<string, string>();
    private readonly List<AvatarProperty> pending = new List<AvatarProperty>();
    private int lockCount;
    private bool loadedReported;

    public System.Action loadedCallback;

    public Avatar(string race, string sex, Vector3 position, Quaternion rotation)
    {
        Race = race;
        Sex = sex;
        GameObject model = LoadObj(race, sex);
        obj = model != null ? (GameObject)Object.Instantiate(model, position, rotation) : new GameObject(race + "_" + sex);
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        propertyManager = new AvatarPropertyManager(this);
    }

    public string Race { get; private set; }

    public string Sex { get; private set; }

    public GameObject obj { get; private set; }

    public bool IsReady
    {
        get { return obj != null && lockCount == 0 && !propertyManager.HaveLoadProperties; }
    }

    // The model of a race and sex, loaded once and kept (loading it early saves the wait later).
    public static GameObject LoadObj(string race, string sex)
    {
        string name = race + "_" + sex;
        GameObject model;
        if (!models.TryGetValue(name, out model))
        {
            model = Resources.Load(ModelFolder + name) as GameObject;
            if (model == null)
            {
                Debug.LogError("Avatar model " + name + " was not found");
            }
            models[name] = model;
        }
        return model;
    }

    public string GetProperty(string name)
    {
        string value;
        return current.TryGetValue(name, out value) ? value : string.Empty;
    }

    public void SetProperty(string name, string value)
    {
        pending.Add(new AvatarProperty(name, value));
        if (lockCount == 0)
        {
            Apply();
        }
    }

    public void Lock()
    {
        lockCount++;
    }

    public void Unlock()
    {
        if (lockCount > 0 && --lockCount == 0)
        {
            Apply();
        }
    }

    public void Update()
    {
        if (obj == null)
        {
            return;
        }
        propertyManager.Use();
        if (!loadedReported && IsReady)
        {
            loadedReported = true;
            if (loadedCallback != null)
            {
                loadedCallback();
            }
        }
    }

    public void Destroy()
    {
        if (obj != null)
        {
            Object.Destroy(obj);
            obj = null;
        }
    }

    // Called for every property in use each time properties change.
    public void ParseProperty(AvatarProperty property)
    {
        current[property.name] = property.value;
    }

    // Whether a part that is not the chosen one of its property stays visible because another
    // property chose it.
    public bool AdditionalObject(string objectName, AvatarProperty property)
    {
        foreach (KeyValuePair<string, string> chosen in current)
        {
            if (chosen.Key != property.name && chosen.Value == objectName)
            {
                return true;
            }
        }
        return false;
    }

    // Placeholder parts of empty items carry no material or texture.
    public bool CheckBadObjectName(string objectName)
    {
        return objectName.Contains("empty");
    }

    public string GetItemNameByMatProp(string materialProperty)
    {
        return AvatarInfo.GetItemFromMaterial(materialProperty);
    }

    public string GetItemNameByTexProp(string textureProperty)
    {
        return AvatarInfo.GetItemFromTexture(textureProperty);
    }

    public AvatarDescription GetAvatarDescription(Faction faction)
    {
        var description = new AvatarDescription();
        description.SetItem(AvatarItem.Race, Race);
        description.SetItem(AvatarItem.Sex, Sex);
        foreach (KeyValuePair<AvatarItem, string> item in AvatarDescription.PropertiesOf(faction == Faction.Cylon ? "cylon" : "human"))
        {
            description.SetItem(item.Key, GetProperty(item.Value));
        }
        return description;
    }

    private void Apply()
    {
        if (pending.Count == 0)
        {
            return;
        }
        var changes = new List<AvatarProperty>(pending);
        pending.Clear();
        foreach (AvatarProperty change in changes)
        {
            current[change.name] = change.value;
        }
        propertyManager.AddProperties(changes);
    }
}
