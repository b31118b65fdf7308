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

    // A new child sprite of go showing spriteName from the atlas; an empty name keeps the sprite's.
    public static UISprite AddSprite(this GameObject go, UIAtlas atlas, string spriteName, bool makePixelPerfect, string name)
    {
        UISprite sprite = NGUITools.AddChild<UISprite>(go);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.name = string.IsNullOrEmpty(name) ? spriteName : name;
        if (makePixelPerfect)
        {
            sprite.MakePixelPerfect();
        }
        return sprite;
    }
}
