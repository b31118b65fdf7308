/// <summary>
/// Pairs a property with whether it is an object, material or texture.
/// </summary>
public class AvatarTypingProperty {

    /// <summary>
    /// Тип свойства
    /// </summary>
	public AvatarPropertyType type;

    /// <summary>
    /// Само свойство
    /// </summary>
	public AvatarProperty prop = new AvatarProperty();
}
