// The decoration a cutscene spawns; PrefabNames gives its prefab.
public enum DecorationType
{
    None,
}
