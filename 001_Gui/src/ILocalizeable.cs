/// <summary>
/// Rebuilds its texts from the language data when ReloadLanguageData is called.
/// </summary>
public interface ILocalizeable
{
    void ReloadLanguageData();
}
