/// <summary>
/// One property waiting to be applied to the avatar model, holding the loaded asset and the object
/// it goes on.
/// </summary>
public class AvatarLoadProperty {

    private Avatar avatar;
    private bool isLoaded;

    public UnityEngine.Object useOn;
    public UnityEngine.Object use;
	public AvatarTypingProperty typing = new AvatarTypingProperty();

	/// <summary>
    /// Создает новый экземпляр свойства объекта
    /// (Что есть что)
    /// </summary>
	public AvatarLoadProperty(Avatar avatar, AvatarTypingProperty typing){
        this.avatar = avatar;
    	this.typing = typing;

        // Objects need no asset: switching renderers uses only names already in the model, so they
        // count as loaded at once.
        if (typing.type == AvatarPropertyType.Object)
            isLoaded = true;
	}

    /// <summary>
    /// Загружен ли объект
    /// </summary>
    public bool IsLoaded
    {
        get
        {
            return isLoaded;
        }
    }

    /// <summary>
    /// Если запрос выполнен, объект существует
    /// </summary>
    public void RequestFulfilled(UnityEngine.Object result){
		// Callback for the asset waiter; the property becomes ready even if the result is null.
		use = result;
        isLoaded = true;
	}

    /// <summary>
    /// Использовать свойство
    /// На объекте npc трансформа заменить на эту
    /// </summary>
    public void Use(UnityEngine.Transform transform){
        // Nothing happens until the asset has arrived; AvatarPropertyManager.Use waits for all of
        // them before calling this.
        if (IsLoaded == false)
            return;

        switch (typing.type) {
            case AvatarPropertyType.Object:
                {
                    UseItem(transform);
                    break;
                }
            case AvatarPropertyType.Material:
                {
                    UseMaterial();
                    break;
                }
            case AvatarPropertyType.Texture:
                {
                    UseTexture();
                    break;
                }
        }
    }

    /// <summary>
    /// Включить выбранный объект в трансформе и выключить остальные объекты этого свойства,
    /// кроме дополнительных объектов аватара
    /// </summary>
    private void UseItem(UnityEngine.Transform tr){
        // Children go first, so the whole subtree is visited before this node is checked.
        for (int i=0; i<tr.transform.childCount; i++)
        {
            UseItem(tr.transform.GetChild(i));
        } 

        // Substring match: "hair" also catches nodes such as "hair_long"; only nodes with a
        // Renderer are toggled.
        if ((tr.name.Contains(typing.prop.name)) && (tr.GetComponent<UnityEngine.Renderer>() != null))
        {
            if (tr.name == typing.prop.value)
                tr.GetComponent<UnityEngine.Renderer>().enabled = true;
            else
            {
                //Это отключать
                tr.GetComponent<UnityEngine.Renderer>().enabled = false;
                // Some other objects of the same property stay visible alongside the chosen one;
                // Avatar decides which.
                if (avatar.AdditionalObject(tr.name, typing.prop))
                {
                    tr.GetComponent<UnityEngine.Renderer>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Использовать материал
    /// материал должен быть определен
    /// также как и объект, на котором он будет использован
    /// </summary>
    private void UseMaterial(){
        if(use == null)
            return; //материала нет, что использовать? 

        if(useOn == null)
            return; //объекта нет, на что использовать?

        (useOn as UnityEngine.Renderer).material = use as UnityEngine.Material;

    }

    /// <summary>
    /// Использовать текстуру
    /// текстура должна быть определена
    /// также как и материал, на котором она будет использована
    /// </summary>
    private void UseTexture(){
        if(use == null)
            return; //текстуры нет

        if(useOn == null)
            return; //материала нет

        (useOn as UnityEngine.Material).SetTexture("_MainTex", use as UnityEngine.Texture2D);
    }

    /// <summary>
    /// Загрузка объекта из лодера
    /// </summary>
    public void Load()
    {
        // An empty value has nothing to load, so it counts as ready at once; Deactivate relies on
        // this.
        if (typing.prop.value == string.Empty)
        {
            isLoaded = true;
            return;
        }
        // Loading is asynchronous; isLoaded turns true only when RequestFulfilled runs.
        Unity5AssetHandling.AssetRequest request = Unity5AssetHandling.AssetCatalogue.Instance.Request(typing.prop.value, false);
        AvatarAssetWaiter.Create(request, new System.Action<UnityEngine.Object>(RequestFulfilled));
    }
}
