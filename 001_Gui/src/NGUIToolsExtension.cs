using UnityEngine;

public static class NGUIToolsExtension
{
    // The object of the NGUI root, which holds every NGUI widget of the scene.
    public static GameObject GetUiRoot
    {
        get
        {
            UIRoot root = Object.FindObjectOfType<UIRoot>();
            return root != null ? root.gameObject : null;
        }
    }

    // NGUI version of UguiTools.ApplyHighlightColorTag: the tags become NGUI colour codes.
    public static void ApplyHighlightColorTag(ref string inputString)
    {
        string hexRGB = ColorManager.currentColorScheme.GetHex(WidgetColorType.TEXT_SPECIAL);
        inputString = inputString
            .Replace("<highlight>", "[" + hexRGB + "]")
            .Replace("</highlight>", "[-]");
    }
}
