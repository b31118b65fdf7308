/*
 * Both buttons share one OnChanged callback that forwards to Handler. Because GUIChatCheckBox
 * toggles before calling its handler, Local, Global and Both already hold the new state when
 * Handler runs.
 */
using System.Collections.Generic;

// Chooses which open/fleet/system lines the chat shows: those of the sector (local), those of the
// player's language (global), or both. The global button shows the language's flag.
public class GUIChatCulturePanel : GUIPanel
{
    /// <summary>
    /// Button textures are this prefix plus "local" or the culture code, with "_selected" appended
    /// for the pressed look.
    /// </summary>
    private const string TexturePath = "GUI/Chat/Culture/button_";

    // The culture button of each chat language.
    public static readonly Dictionary<string, string> extend = new Dictionary<string, string>
    {
        { "en", "en" }, { "us", "en" }, { "de", "de" }, { "ru", "ru" }, { "fr", "fr" }, { "it", "it" },
        { "es", "es" }, { "pl", "pl" }, { "tr", "tr" }, { "nl", "nl" }, { "hu", "hu" }, { "cs", "cs" },
        { "da", "da" }, { "sv", "sv" }, { "fi", "fi" }, { "sk", "sk" }, { "ro", "ro" }, { "bg", "bg" },
        { "el", "el" }, { "pt", "pt" }, { "br", "pt" },
    };

    private readonly GUIChatCheckBox local;
    private readonly GUIChatCheckBox global;

    public GUIChatCulturePanel(string language, bool viewLocal, bool viewGlobal)
    {
        string culture;
        // The lookup is exact and case-sensitive, and any language missing from extend falls back
        // to English. For example, "br" maps to "pt" and gives the textures
        // GUI/Chat/Culture/button_pt and button_pt_selected, while "xx" gives button_en.
        if (!extend.TryGetValue(language, out culture))
        {
            culture = "en";
        }
        local = new GUIChatCheckBox(TexturePath + "local", TexturePath + "local_selected");
        global = new GUIChatCheckBox(TexturePath + culture, TexturePath + culture + "_selected");
        local.SetTooltip("%$bgo.chat.tooltip_local_channel%");
        global.SetTooltip("%$bgo.chat.tooltip_global_channel%");
        local.IsPressed = viewLocal;
        global.IsPressed = viewGlobal;
        local.Handler = OnChanged;
        global.Handler = OnChanged;
        AddPanel(local);
        AddPanel(global, global.RightOf(local));
        Size = new float2(local.Width + global.Width, local.Height);
    }

    public Gui.AnonymousDelegate Handler { get; set; }

    public bool Local
    {
        get { return local.IsPressed; }
        set { local.IsPressed = value; }
    }

    public bool Global
    {
        get { return global.IsPressed; }
        set { global.IsPressed = value; }
    }

    public bool Both
    {
        // True only when both the local and the global buttons are pressed; either one alone gives
        // false.
        get { return Local && Global; }
    }

    private void OnChanged()
    {
        // Handler may be unset, in which case a click only flips the button.
        if (Handler != null)
        {
            Handler();
        }
    }
}
