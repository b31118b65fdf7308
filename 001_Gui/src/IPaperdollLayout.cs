/// <summary>
/// Marker interface with no members; types only carry it.
/// </summary>
public interface IPaperdollLayout
{
}
