/// <summary>
/// Avatar property kinds, numbered implicitly 0 to 2 in declaration order.
/// </summary>
public enum AvatarPropertyType
{
    Object = 0,
    Texture,
    Material
}
