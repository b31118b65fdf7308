/*
 * The constructor sizes the background for the maximum ability count, and Draw and OnMouseDown
 * both place icon i through the same IconRect, so what is drawn and what is clicked line up. Icons
 * come from the shared atlas cache, looked up by each ability card's atlas path and frame.
 */
using UnityEngine;

/// <summary>
/// The bar at the bottom of the space screen: the active ship's non-weapon abilities side by side,
/// each started by a click. The small paperdoll sits on top of it.
/// </summary>
public class GUIAbilityToolbar : GUIPanel
{
    private const float ICON_WIDTH = 40f;
    private const float ICON_HEIGHT = 35f;

    public readonly GUIImageNew background;
    private readonly AtlasCache atlasCache;

    public GUIAbilityToolbar(AtlasCache atlasCache) : base(null)
    {
        this.atlasCache = atlasCache;
        background = new GUIImageNew(ResourceLoader.Load<Texture2D>("GUI/AbilityToolbar/background"), root);
        // This leaves 5 px of padding on each side: if the maximum were 4, the bar would be 40 * 4
        // + 10 = 170 wide and 45 high.
        background.Size = new float2(ICON_WIDTH * HangarShip.MAX_ABILITY_COUNT + 10f, ICON_HEIGHT + 10f);
        root.Width = background.Width;
        root.Height = background.Height;
        AddPanel(background);
        Position = new float2(Screen.width / 2f, Screen.height - Height / 2f);
        IsRendered = true;
    }

    private Rect IconRect(int index)
    {
        Rect bar = SmartRect.AbsRect;
        return new Rect(bar.x + 5f + index * ICON_WIDTH, bar.y + 5f, ICON_WIDTH, ICON_HEIGHT);
    }

    public override void Draw()
    {
        base.Draw();
        // Graphics.DrawTexture belongs only in the repaint pass of OnGUI, so layout and input
        // events draw nothing.
        if (Game.Me.ActiveShip == null || Event.current.type != EventType.Repaint)
        {
            return;
        }
        var abilities = Game.Me.ActiveShip.AbilityToolbar;
        for (int i = 0; i < abilities.Count; i++)
        {
            AtlasEntry entry = atlasCache.GetCachedEntryBy(abilities[i].guiCard.GUIAtlasTexturePath, abilities[i].guiCard.FrameIndex);
            Graphics.DrawTexture(IconRect(i), entry.Texture, entry.FrameRect, 0, 0, 0, 0);
        }
    }

    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        if (mouseKey == KeyCode.Mouse0 && Game.Me.ActiveShip != null)
        {
            var abilities = Game.Me.ActiveShip.AbilityToolbar;
            for (int i = 0; i < abilities.Count; i++)
            {
                // The first icon under the cursor starts its ability and consumes the click; a
                // miss falls through to the base panel.
                if (IconRect(i).Contains(mousePosition.ToV2()))
                {
                    abilities[i].Touch();
                    return true;
                }
            }
        }
        return base.OnMouseDown(mousePosition, mouseKey);
    }
}
