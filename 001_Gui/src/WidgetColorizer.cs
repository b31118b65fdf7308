using System;
using UnityEngine;

/// <summary>
///   <para>Colorizes the UIWidget on this game object with the current color scheme's color for the chosen type when it starts.</para>
/// </summary>
class WidgetColorizer : MonoBehaviour
{
    [SerializeField]
    public WidgetColorType colorType;

    public void Start()
    {
        // DEFAULT means no type was chosen, so the widget keeps its own colour. Colouring runs
        // only once here, and ColorManager's theme switch does not reach this component.
        if (this.colorType != WidgetColorType.DEFAULT)
        {
            this.ColorizeSprite();
        }
    }


    public void ColorizeSprite()
    {
        UIWidget uiWidget = this.gameObject.GetComponent<UIWidget>();
        if (uiWidget != null)
        {
            // Failures are logged, not rethrown, so Start still completes.
            try
            {
                uiWidget.color = ColorManager.currentColorScheme.Get(colorType);
            }

            catch (Exception e)
            {
                Debug.LogError("EXCEPTION == " + e);
            }
        }
    }
}
