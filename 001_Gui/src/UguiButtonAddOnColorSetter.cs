/*
 * Colors a button's Text, TextMeshProUGUI and Image together from a hex string, and defers the
 * change while the button is not interactable. SetTextColor applies the color at once when the
 * button is interactable and otherwise stores it in colorCached. Update applies the stored color
 * once the button becomes interactable again; while the button stays non-interactable, it paints
 * the default color a single time, tracked by wasInteractable. On disable, the default color is
 * requested through SetTextColor, so that request is deferred the same way.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class UguiButtonAddOnColorSetter : MonoBehaviour {
    [SerializeField]
    UnityEngine.UI.Text textComponent;
    [SerializeField]
    TextMeshProUGUI textComponentTMP;
    [SerializeField]
    Image imageComponent;
    [SerializeField]
    Button button;
    /// <summary>
    /// Pending hex color; null means nothing is waiting and Update returns early.
    /// </summary>
    string colorCached = null;

    [SerializeField]
    Color defaultColor = new Color(255, 255, 255);
    [SerializeField]
    bool defaultColorOnDisable = true;
    bool wasInteractable = true;

    public void SetTextColor(string hexColor)
    {
        if (!button.interactable)
        {
            colorCached = hexColor;
        }
        else
        {
            DoSetTextColor(hexColor);
        }
    }

    void DoSetTextColor(string hexColor)
    {
        if (textComponent != null)
        {
            textComponent.color = ImageUtils.HexStringToColor(hexColor);
        }
        if (textComponentTMP != null)
        {
            textComponentTMP.color = ImageUtils.HexStringToColor(hexColor);
        }

        if (imageComponent != null)
        {
            imageComponent.color = ImageUtils.HexStringToColor(hexColor);
        }
    }

    void OnDisable()
    {
        if (defaultColorOnDisable)
        {
            SetTextColor(Gui.Tools.ColorToHexRGB(defaultColor));
        }
    }

    void Update()
    {
        if (colorCached == null)
        {
            return;
        }

        if (!button.interactable)
        {
            if (wasInteractable)
            {
                DoSetTextColor(Gui.Tools.ColorToHexRGB(defaultColor));
                wasInteractable = false;
            }
            return;
        }

        wasInteractable = true;
        SetTextColor(colorCached);
        colorCached = null;
    }
}
