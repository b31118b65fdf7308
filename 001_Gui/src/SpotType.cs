// The kind of a point on a ship model, named after the model's locator prefix (lower-cased in
// ObjectPoints).
public enum SpotType
{
    Weapon,
    Sticker,
    Mining,
    Door,
}
