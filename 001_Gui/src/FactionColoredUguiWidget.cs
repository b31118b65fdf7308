/*
 * Tints a uGUI component with colors from the current color scheme when the object wakes up.
 * Colorize looks for a Button first, then an Image, then a TextMeshProUGUI, and colors only the
 * first one found; a Button gets a full ColorBlock, while an Image or text gets the single
 * FACTION_COLOR entry. Colors are read from ColorManager.currentColorScheme at call time, so
 * calling Colorize again picks up a changed scheme.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FactionColoredUguiWidget : FactionColoredWidget
{
    /// <summary>
    /// When set, hover and pressed colors are the normal color scaled by 1.5 and 2, not the
    /// scheme's hover and click entries.
    /// </summary>
    public bool useAlternateHoverColor = false;

    void Awake()
    {
        Colorize();
    }

    public override void Colorize()
    {
        var button = GetComponent<Button>();
        Component component = button;
        // A Button takes precedence, so an Image or text on the same object is left untouched.
        if (button != null)
        {
            ColorizeButton(component as Button);
            return;
        }
        var image = GetComponent<Image>();
        component = image;
        if (image != null)
        {
            ColorizeImage(component as Image);
        } else
        {
            var textMesh = GetComponent<TextMeshProUGUI>();
            component = textMesh;
            if (textMesh != null)
            {
                ColorizeText(component as TextMeshProUGUI);
            }
        }
	}

    void ColorizeButton(Button button)
    {
        Color normal = ColorManager.currentColorScheme.Get(WidgetColorType.UGUI_FACTION_COLOR_NORMAL);
        Color hover = useAlternateHoverColor ?
                        ColorManager.currentColorScheme.Get(WidgetColorType.UGUI_FACTION_COLOR_NORMAL) * 1.5f :
                        ColorManager.currentColorScheme.Get(WidgetColorType.UGUI_FACTION_COLOR_HOVER);
        Color pressed = useAlternateHoverColor ?
                        ColorManager.currentColorScheme.Get(WidgetColorType.UGUI_FACTION_COLOR_NORMAL) * 2 :
                        ColorManager.currentColorScheme.Get(WidgetColorType.UGUI_FACTION_COLOR_CLICK);
		Color disabled = ColorManager.currentColorScheme.Get(WidgetColorType.UGUI_FACTION_COLOR_DISABLED);

        // colorMultiplier 2 doubles every state tint when the button renders, and the 0.05 second
        // fade makes state changes near instant.
        button.colors = new ColorBlock
        {
            colorMultiplier = 2,
            fadeDuration = 0.05f,
            disabledColor = disabled,
            highlightedColor = hover,
            normalColor = normal,
            pressedColor = pressed 
        };
    }
    
    void ColorizeImage(Image sprite)
    {
        sprite.color = ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);
    }

    void ColorizeText(TextMeshProUGUI textMesh)
    {
        textMesh.color = ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);
    }
}
