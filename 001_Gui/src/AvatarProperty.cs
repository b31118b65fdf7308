/// <summary>
/// Свойство аватара
/// </summary>
public class AvatarProperty {
	
    /// <summary>
    /// Имя
    /// name в свойствах объекта
    /// </summary>
    public string name;
    /// <summary>
    /// Значение
    /// value в свойства объекта
    /// </summary>
    public string value;

    /// <summary>
    /// Создает свойство объекта
    /// </summary>
    public AvatarProperty(){

    }

    /// <summary>
    /// Создает свойство с заданным именем и значением.
    /// </summary>
    /// <param name="name">Имя свойства</param>
    /// <param name="value">Значение свойства</param>
    public AvatarProperty(string name, string value){
        // name selects the part, e.g. "hair"; value names the chosen model object or asset.
        this.name = name;
        this.value = value;
    }

}
