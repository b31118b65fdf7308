/*
 * Holds the colour scheme that widgets read from, starting with CylonColorSchema.
 * SwitchColorScheme replaces the scheme and then recolours every FactionColoredWidget under the
 * NGUI root and under each canvas.
 */
using UnityEngine;

public class ColorManager
{
    public static WidgetColorScheme currentColorScheme = new CylonColorSchema();

    public static void SwitchColorScheme(WidgetColorScheme schema)
    {
        currentColorScheme = schema;
        FactionColorizeUiElements();
    }

    /// <summary>
    /// Colorize the FactionColoredWidgets in the current scene.
    /// 
    /// This needs to get called in case the player switches the theme.
    /// </summary>
    private static void FactionColorizeUiElements()
    {
        // The call without an argument skips inactive objects, so only active widgets under the
        // NGUI root are recoloured here.
        FactionColoredWidget[] components = NGUIToolsExtension.GetUiRoot.GetComponentsInChildren<FactionColoredWidget>();
        foreach (var component in components)
        {
            component.Colorize();
        }

        var allCanvases = UguiTools.GetAllCanvases();
        
        for (int iCanvas=0; iCanvas < allCanvases.Length; iCanvas++)
        {
            // Passing true also includes inactive objects, so hidden canvas widgets show the new
            // colours when they are shown again.
            FactionColoredWidget[] floatingComponents = allCanvases[iCanvas].transform.GetComponentsInChildren<FactionColoredWidget>(true);
            for (int iComp = 0; iComp < floatingComponents.Length; iComp++)
            {
                floatingComponents[iComp].Colorize();
            }
        }
    }
}
