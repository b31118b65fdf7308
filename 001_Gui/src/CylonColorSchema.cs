// The faction colours in the red tones of the Cylon side; the shared entries come from the base.
public class CylonColorSchema : WidgetColorScheme
{
    public CylonColorSchema()
    {
        Set(WidgetColorType.FACTION_COLOR, ImageUtils.HexStringToColor("b22d2d"));
        Set(WidgetColorType.FACTION_CLICK_COLOR, ImageUtils.HexStringToColor("e04848"));
        Set(WidgetColorType.UGUI_FACTION_COLOR_NORMAL, ImageUtils.HexStringToColor("7a1f1f"));
        Set(WidgetColorType.UGUI_FACTION_COLOR_HOVER, ImageUtils.HexStringToColor("b22d2d"));
        Set(WidgetColorType.UGUI_FACTION_COLOR_CLICK, ImageUtils.HexStringToColor("e04848"));
        Set(WidgetColorType.UGUI_FACTION_COLOR_DISABLED, ImageUtils.HexStringToColor("3b2a2a"));
    }
}
