/// <summary>
/// The decoration a cutscene spawns; PrefabNames gives its prefab.
/// </summary>
public enum DecorationType
{
    None,
}
