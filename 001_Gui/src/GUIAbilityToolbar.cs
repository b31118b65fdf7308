using UnityEngine;

// The bar at the bottom centre of the space HUD. GUISmallPaperdoll, which draws the ability slots,
// is placed on top of it.
public class GUIAbilityToolbar : GUIPanel
{
    // The toolbar holds ten abilities (see ShopWindow's limit).
    private const int SlotCount = 10;

    public readonly GUIImageNew background;

    public GUIAbilityToolbar(AtlasCache atlasCache)
    {
        Name = "GUIAbilityToolbar";
        background = new GUIImageNew(ResourceLoader.Load<Texture2D>("GUI/AbilityToolbar/toolbar_background"), root);
        background.Width = SlotCount * (atlasCache.ElementSize.x + 4f);
        background.Height = atlasCache.ElementSize.y + 10f;
        background.Position = float2.zero;
        AddPanel(background);
        root.Width = background.Width;
        root.Height = background.Height;
        IsRendered = true;
        RecalculateAbsCoords();
    }

    public override void RecalculateAbsCoords()
    {
        Position = new float2(Screen.width / 2f, Screen.height - background.Height / 2f);
        base.RecalculateAbsCoords();
    }
}
