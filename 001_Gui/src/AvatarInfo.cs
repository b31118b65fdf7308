/// <summary>
/// Static lookup of races, their sexes, worn parts, and which property names are materials or
/// textures; filled lazily on the first public call.
/// </summary>
public static class AvatarInfo {
    
    private static readonly System.Collections.Generic.List<string> races = new System.Collections.Generic.List<string>();
    private static readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> sexesOfRaces = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
    private static readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> itemsOfRaces = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
    private static readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> texturesOfRaces = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
    private static readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> materialsOfRaces = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
    
    /// <summary>
    /// Guards Init so the lists are filled once; every lookup checks it first.
    /// </summary>
    private static bool init = false;
    
	/// <summary>
    /// Инициализация
    /// </summary>
    private static void Init() {
        
        races.Add("human");
        races.Add("cylon");

        sexesOfRaces["human"] = new System.Collections.Generic.List<string>(){ "female", "male" };
 	    sexesOfRaces["cylon"] = new System.Collections.Generic.List<string>(){ "centurion" };
 
	    itemsOfRaces["human"] = new System.Collections.Generic.List<string>(){ "hair", "head", "suit", "beard", "glasses", "helmet" };
 	    itemsOfRaces["cylon"] = new System.Collections.Generic.List<string>(){ "head", "arms", "body", "legs" };
 
 	    // Texture names carry the "_tex" suffix, e.g. "faces" becomes "faces_tex"; cylons have
 	    // none, so IsTexture is always false for them.
 	    texturesOfRaces["human"] = new System.Collections.Generic.List<string>(){ GetTextureFromItem("faces"), GetTextureFromItem("hands") };
 	    texturesOfRaces["cylon"] = new System.Collections.Generic.List<string>(){  };
 
	    // Material names carry a trailing "_", e.g. "hair" becomes "hair_", which keeps them apart
	    // from the item names in itemsOfRaces.
	    materialsOfRaces["human"] = new System.Collections.Generic.List<string>(){ GetMaterialFromItem("hair"), GetMaterialFromItem("beard") };
	    materialsOfRaces["cylon"] = new System.Collections.Generic.List<string>(){ GetMaterialFromItem("head"), GetMaterialFromItem("arms"), GetMaterialFromItem("body"), GetMaterialFromItem("legs") };

        // Set only after every table is filled; a second Init would add the races twice.
        init = true;
	}
    /// <summary>
    /// Функция выдает список рас
    /// </summary>
	public static System.Collections.Generic.List<string> GetRaces(){
		if(! init) Init();

		// The live list is returned, so a caller's changes alter the shared table.
		return races;
	}
    /// <summary>
    /// Функция выдает список полов для расы
    /// </summary>
	public static System.Collections.Generic.List<string> GetSexesOfRace(string race){
		if(! init) Init();

		// Throws KeyNotFoundException for a race other than "human" or "cylon"; the same holds for
		// the other per-race getters.
		return sexesOfRaces[race];
	}
    /// <summary>
    ///  Функция выдает список предметов для расы
    /// </summary>
	public static System.Collections.Generic.List<string> GetItemsOfRace(string race){
		if(! init) Init();

		return itemsOfRaces[race];
	}
    /// <summary>
    /// Функция выдает список текстур для расы
    /// (например, текстура лица);
    /// </summary>
	public static System.Collections.Generic.List<string> GetTexturesOfRace(string race){
		if(! init) Init();

		return texturesOfRaces[race];
	}
    /// <summary>
    /// Функция выдает список материалов для расы
    /// </summary>
	public static System.Collections.Generic.List<string> GetMaterialsOfRace(string race){
		if(! init) Init();

		return materialsOfRaces[race];
	}
    /// <summary>
    /// Является ли название предмету для расы
    /// </summary>
    public static bool IsItem(string race, string item){
		if(! init) Init();

		return GetItemsOfRace(race).Contains(item);
	}
    /// <summary>
    /// Является ли название текстуре для расы
    /// </summary>
	public static bool IsTexture(string race, string texture){
		if(! init) Init();
		
		return GetTexturesOfRace(race).Contains(texture);
	}
    /// <summary>
    /// Является ли название материалу для расы
    /// </summary>
	public static bool IsMaterial(string race, string material){
		if(! init) Init();
		
		return GetMaterialsOfRace(race).Contains(material);
	}
    /// <summary>
    /// Получить предмет из материала
    /// Например: face_ -> face
    /// </summary>
	public static string GetItemFromMaterial(string material){
		// Drops exactly one last character, e.g. "hair_" gives "hair"; an empty string throws
		// ArgumentOutOfRangeException.
		return material.Remove(material.Length - 1, 1);
	}
    /// <summary>
    /// Получить материал из предмета
    /// </summary>
	public static string GetMaterialFromItem(string item){
		return item + "_";
	}
    /// <summary>
    /// Получить предмет по текстуре
    /// </summary>
	public static string GetItemFromTexture(string tex){
		// Drops the last four characters, e.g. "faces_tex" gives "faces"; a name shorter than four
		// characters throws.
		return tex.Remove(tex.Length - 4, 4);
	}
    /// <summary>
    /// Получить текстуру из предмета
    /// </summary>
	public static string GetTextureFromItem(string item){
		return item + "_tex";
	}
}
