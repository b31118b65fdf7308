/*
 * Two rows, the colonial icon above the cylon icon, each drawn at half its texture size with a
 * points label 5 px to its right. PeriodicUpdate rewrites both labels from Game.Galaxy.
 */
using Gui;
using UnityEngine;

// Both factions' resource control points, as the galaxy map's corner shows them.
public class GalaxyMapRcpProgress : GuiPanel
{
    private readonly GuiLabel colonialPoints = new GuiLabel(string.Empty, Options.FontBGM_BT, 14);
    private readonly GuiLabel cylonPoints = new GuiLabel(string.Empty, Options.FontBGM_BT, 14);

    public GalaxyMapRcpProgress()
    {
        GuiImage colonial = new GuiImage("GUI/GalaxyMap/colonial_outpost");
        colonial.Size = colonial.Size * 0.5f;
        AddChild(colonial, new Vector2(0, 0));
        AddChild(colonialPoints, new Vector2(colonial.SizeX + 5, 5));

        GuiImage cylon = new GuiImage("GUI/GalaxyMap/cylon_outpost");
        cylon.Size = cylon.Size * 0.5f;
        AddChild(cylon, new Vector2(0, colonial.SizeY + 5));
        // The label is set 5 px lower than the icon's top, matching the colonial row's offset.
        AddChild(cylonPoints, new Vector2(cylon.SizeX + 5, colonial.SizeY + 10));
        // The height covers both half-size icons plus the 5 px gap between them; the width is
        // fixed at 120.
        Size = new Vector2(120, colonial.SizeY + cylon.SizeY + 5);
    }

    public override void PeriodicUpdate()
    {
        base.PeriodicUpdate();
        // "F0" rounds to a whole number, so 12.6 shows as 13.
        colonialPoints.Text = Game.Galaxy.ColonialRCPoints.ToString("F0");
        cylonPoints.Text = Game.Galaxy.CylonRCPoints.ToString("F0");
    }
}
