/// <summary>
/// Keeps the avatar's current properties and applies them once their assets are loaded.
/// AddProperties gives each property a type from the race's item and material lists, replaces
/// same-named entries in `used` and passes every used property to the avatar. It then queues one
/// AvatarLoadProperty per new property in `load`, starting asset requests for materials and
/// textures. Use must be called again until IsReady is true; it then applies the queue to the
/// avatar's transform and empties it. Deactivate and ActiveAll switch object properties off and
/// back on through the same queue, with `deactive` recording the names that are off.
/// </summary>
public class AvatarPropertyManager {

    private Avatar avatar;

	/// <summary>
	/// Pending loads; Use clears them only after every entry reports loaded.
	/// </summary>
	private System.Collections.Generic.List<AvatarLoadProperty> load = new System.Collections.Generic.List<AvatarLoadProperty>();
	/// <summary>
	/// Only Replace adds to this list, so each property name appears here at most once.
	/// </summary>
	private System.Collections.Generic.List<AvatarTypingProperty> used = new System.Collections.Generic.List<AvatarTypingProperty>();

    /// <summary>
    /// Names of object properties switched off by Deactivate; ActiveAll empties it.
    /// </summary>
    private System.Collections.Generic.List<string> deactive = new System.Collections.Generic.List<string>();

	/// <summary>
    /// Создает новый экземпляр менеджера свойства аватара.
    /// </summary>
	public AvatarPropertyManager(Avatar avatar){
        this.avatar = avatar;
	}

    /// <summary>
    /// Все объекты готовы?
    /// </summary>
    public bool IsReady
    {
        get
        {
            // An empty queue counts as ready.
            foreach (AvatarLoadProperty ext in load)
            {
                if (ext.IsLoaded == false)
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Есть загружаемые свойства?
    /// </summary>
    public bool HaveLoadProperties
    {
        get
        {
            return load.Count > 0;
        }
    }

    /// <summary>
    /// Применить загруженные свойства, когда все готовы
    /// </summary>
	public void Use(){
        // Object-type loads are loaded from construction, but material and texture loads wait for
        // their asset request, so nothing is applied until all of them have arrived.
        if (IsReady == false)
            return;

        foreach (AvatarLoadProperty extProp in load){
			extProp.Use(avatar.obj.transform);
		}
		load.Clear();
	}

    /// <summary>
    /// Снова активировать все деактивированные свойства
    /// </summary>
    public void ActiveAll()
    {
        foreach (string prop in deactive)
        {
            AvatarTypingProperty typing = FindProperty(prop);
            // Rebuilds the load from the stored property; a name that is not in used has nothing
            // to restore and is skipped.
            if (typing == null)
                continue;
            // The load takes the property now stored in `used`, so it restores the latest value
            // rather than the one it had when it was switched off.
            AvatarLoadProperty extProp = new AvatarLoadProperty(avatar, typing);
            load.Add(extProp);
        }
        deactive.Clear();
    }

    /// <summary>
    /// Деактивировать свойство (свойство предмета должно быть пустое)
    /// </summary>
    public void Deactivate(string property)
    {
        // The empty value makes UseItem switch off every renderer whose name contains the property
        // name, except those that avatar.AdditionalObject keeps.
        AvatarProperty prop = new AvatarProperty(property, string.Empty);
        AvatarTypingProperty typing = GetTyping(prop);

        // Only object properties can be switched off; material and texture names return without
        // any change.
        if (typing.type != AvatarPropertyType.Object)
            return;

        AvatarLoadProperty extProp = new AvatarLoadProperty(avatar, typing);

        load.Add(extProp);
        deactive.Add(property);
    }

	/// <summary>
    /// Добавить свойства по именам, режимом замены, если такой же тип только что был
    /// </summary>
    public void AddProperties(System.Collections.Generic.List<AvatarProperty> properties){
        // For example, with race "human", ("hair", v) types as Object, ("hair_", v) as Material,
        // and ("faces_tex", v) or any unknown name as Texture.
        System.Collections.Generic.List<AvatarTypingProperty> typing = GetTypings(properties);
        
        // This must run before ParseProperties, so the avatar receives the new values rather than
        // the old ones.
        ReplaceProperties(typing);

        //вернуть объекты на место
        ParseProperties(avatar, used);

        // Loads are built only for the properties passed in; unchanged entries in `used` are not
        // reloaded.
        System.Collections.Generic.List<AvatarLoadProperty> toLoad = CreateLoads(avatar, typing);
	    load.AddRange(toLoad);
    }
    /// <summary>
    /// Reactivate deactivated properties and pass every property to the avatar
    /// </summary>
	private void ParseProperties(Avatar avatar, System.Collections.Generic.List<AvatarTypingProperty> properties){
		// Deactivated properties go back into the queue before the avatar re-reads its properties.
		ActiveAll();

        //выставляет свойства
        foreach (AvatarTypingProperty prop in properties)
		{
			// Every stored property is passed on, not only the new ones.
			avatar.ParseProperty(prop.prop);
		}
	}

    /// <summary>
    /// Получает свойство по имени
    /// </summary>
    public AvatarProperty GetProperty(string name){
        AvatarTypingProperty typing = FindProperty(name);

        if (typing != null)
            return typing.prop;

        // Returns null when no property with this name has been added.
        return null;
    }

    /// <summary>
    /// Create AvatarLoadProperties for the given properties and start loading materials and textures
    /// </summary>
    private System.Collections.Generic.List<AvatarLoadProperty> CreateLoads(Avatar avatar, System.Collections.Generic.List<AvatarTypingProperty> properties){
        System.Collections.Generic.List<AvatarLoadProperty> foundProps = GetLoadProperties(properties); 

        System.Collections.Generic.List<AvatarLoadProperty> toLoad = new System.Collections.Generic.List<AvatarLoadProperty>();
        foreach(AvatarLoadProperty ext in foundProps){
            if (! deactive.Contains(ext.typing.prop.name))
            {
                toLoad.Add(ext);
            }
        }

        // Only material and texture loads need a target and an asset request; object loads are
        // returned as they are.
        foreach (AvatarLoadProperty ext in toLoad) {
            string propname = ext.typing.prop.name;
            AvatarPropertyType type = ext.typing.type;

            string attachOnItem;

            if(type == AvatarPropertyType.Material){
                attachOnItem = avatar.GetItemNameByMatProp(propname);
            }
            else if (type == AvatarPropertyType.Texture){
                attachOnItem = avatar.GetItemNameByTexProp(propname);
            }
            else{
                continue;
            }

            // If the item is a stored property, its value is searched for, for example "hair_03"
            // for ("hair", "hair_03"); otherwise the item name itself is searched for.
            AvatarTypingProperty item = FindProperty(attachOnItem);
            string itemValue = attachOnItem;
            if (item != null)
            {
                itemValue = item.prop.value;
            }

            // If nothing matches, useOn stays null; Load still runs, and UseMaterial or UseTexture
            // later does nothing.
            ext.useOn = FindObjForMatOrTex(avatar.obj.transform, itemValue, type);
            // An empty value marks the load done at once; otherwise AvatarAssetWaiter calls
            // RequestFulfilled when the asset arrives.
            ext.Load();
        }
        return toLoad;        
    }

    /// <summary>
    /// Find the object the AvatarLoadProperty should be applied to
    /// </summary>
    private UnityEngine.Object FindObjForMatOrTex(UnityEngine.Transform tr, string objValue, AvatarPropertyType type)
    {
        // The search is depth-first with children before their parent, and the first match ends
        // it.
        for (int i = 0; i < tr.transform.childCount; i++)
        {
            UnityEngine.Object obj = FindObjForMatOrTex(tr.transform.GetChild(i), objValue, type);
            if(obj != null){
                return obj;
            }
        }

        if((tr.name.Contains(objValue)) && (tr.GetComponent<UnityEngine.Renderer>() != null)) 
        {
            // A name rejected by CheckBadObjectName makes this node return null, so its parent
            // goes on searching its remaining children and then itself.
            if (avatar.CheckBadObjectName(tr.name)) return null;

            // Material loads replace the Renderer's material; texture loads call SetTexture on
            // Renderer.material, which in Unity is this renderer's own material instance.
            if(type == AvatarPropertyType.Material){
                return tr.GetComponent<UnityEngine.Renderer>();
            }else if (type == AvatarPropertyType.Texture){
                return tr.GetComponent<UnityEngine.Renderer>().material;
            }
        }
        // Object-type properties never get a target here.
        return null;
    }

    /// <summary>
    /// Создать загружаемые свойства
    /// </summary>
    private System.Collections.Generic.List<AvatarLoadProperty> GetLoadProperties(System.Collections.Generic.List<AvatarTypingProperty> typing){
        System.Collections.Generic.List<AvatarLoadProperty> result = new System.Collections.Generic.List<AvatarLoadProperty>();

        foreach (AvatarTypingProperty prop in typing) {
            AvatarLoadProperty loadProp = new AvatarLoadProperty(avatar, prop);
            result.Add(loadProp);
        }
        return result;
    }

    private System.Collections.Generic.List<AvatarTypingProperty> GetTypings(System.Collections.Generic.List<AvatarProperty> properties){
        System.Collections.Generic.List<AvatarTypingProperty> result = new System.Collections.Generic.List<AvatarTypingProperty>();

        foreach (AvatarProperty prop in properties) {
            result.Add(this.GetTyping(prop));
        }
        return result;
    }

    private AvatarTypingProperty GetTyping(AvatarProperty property){
        return new AvatarTypingProperty()
        {
            prop = property,
            type = GetType(property.name)
        };
	}

    /// <summary>
    /// Items are checked before materials, so a name in both lists counts as Object; any name in
    /// neither list counts as Texture.
    /// </summary>
    public AvatarPropertyType GetType(string name){
        if(AvatarInfo.GetItemsOfRace(avatar.Race).Contains(name)){
			return AvatarPropertyType.Object;
		}

		if(AvatarInfo.GetMaterialsOfRace(avatar.Race).Contains(name)){
			return AvatarPropertyType.Material;
		}

		return AvatarPropertyType.Texture;
	}

    private System.Collections.Generic.List<AvatarTypingProperty> GetPropFromType(System.Collections.Generic.List<AvatarTypingProperty> typings, AvatarPropertyType type){
        System.Collections.Generic.List<AvatarTypingProperty> result = new System.Collections.Generic.List<AvatarTypingProperty>();
        foreach (AvatarTypingProperty prop in typings)
            if(prop.type == type){
                AvatarTypingProperty comprop = new AvatarTypingProperty();
                comprop = prop;
                result.Add(comprop);
            }
        return result;
    }

    private System.Collections.Generic.List<AvatarTypingProperty> GetItems(System.Collections.Generic.List<AvatarTypingProperty> typings){
		return GetPropFromType(typings, AvatarPropertyType.Object);
	}

	private System.Collections.Generic.List<AvatarTypingProperty> GetMaterials(System.Collections.Generic.List<AvatarTypingProperty> typings){
		return GetPropFromType(typings, AvatarPropertyType.Material);
	}

	private System.Collections.Generic.List<AvatarTypingProperty> GetTextures(System.Collections.Generic.List<AvatarTypingProperty> typings){
		return GetPropFromType(typings, AvatarPropertyType.Texture);
	}

	private void ReplaceProperties(System.Collections.Generic.List<AvatarTypingProperty> items){
		foreach(AvatarTypingProperty item in items)
            Replace(item); 
	}

    private AvatarTypingProperty FindProperty(string name){
        // A linear search by name; the first match is the only match, because Replace keeps names
        // unique.
        foreach (AvatarTypingProperty prop in used)
        {
            if (name == prop.prop.name)
            {
                return prop;
            }
        }

        return null;
    }

    private void Replace(AvatarTypingProperty typing)
    {
        AvatarTypingProperty prop = FindProperty(typing.prop.name);

        if (prop != null)
        {
            // Replacing in place keeps the property's original position, so ParseProperties goes
            // through properties in the order in which they were first added.
            int index = used.IndexOf(prop);
            used[index] = typing;
        }
        else used.Add(typing);
	}
}
