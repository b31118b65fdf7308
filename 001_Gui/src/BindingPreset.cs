/// <summary>
/// Key binding presets; Default, with the value 0, is the only one.
/// </summary>
public enum BindingPreset
{
    Default = 0
}
