/*
 * Builds the static galaxy-map legend: a faction-specific background, scaled icons for colonial
 * and Cylon outposts and mines, and a sector-event icon, each paired with a black caption.
 * Everything is created once in the constructor, and nothing changes afterwards.
 */
using UnityEngine;
using Gui;

public class GalaxyMapLegend : GuiPanel
{
    /// <summary>
    /// All legend items are placed relative to this offset, so the whole legend sits to the upper
    /// left of the panel origin.
    /// </summary>
    private static Vector2 bgOffset = new Vector2(-132, -13);

    /// <summary>
    /// Public event colours: pure green for neutral events and pure yellow for ancient ones. The
    /// legend tints its glow with the neutral colour.
    /// </summary>
    public static readonly Color SectorEventNeutralColor = new Color(0, 1, 0);
    public static readonly Color SectorEventAncientColor = new Color(1, 1, 0);

    public GalaxyMapLegend()
    {
        string image = "GUI/GalaxyMap/MapPanel";
        // Cylon players get the image from the "_cylon" folder. Everyone else gets the default
        // one.
        if (Game.Me.Faction == Faction.Cylon)
            image = "GUI/GalaxyMap/_cylon/MapPanel";
        GuiImage bg = new GuiImage(image);
        bg.SizeX = 140;
        AddChild(bg, new Vector2(bgOffset.x, bgOffset.y));

        GuiImage outpost = new GuiImage("GUI/GalaxyMap/colonial_outpost");
        // Outpost icons are drawn at 65% size, while mine and event icons use 80%. Captions share
        // x=+50 and the y of their icon's row.
        outpost.Size = outpost.Size * 0.65f;
        AddChild(outpost, new Vector2(bgOffset.x + 16, bgOffset.y + 15));
        AddChild(CreateLabel("%$bgo.galaxy_map.colonial_outpost%"), new Vector2(bgOffset.x + 50, bgOffset.y + 15));

        GuiImage outpost2 = new GuiImage("GUI/GalaxyMap/cylon_outpost");
        outpost2.Size = outpost2.Size * 0.65f;
        AddChild(outpost2, new Vector2(bgOffset.x + 16, bgOffset.y + 58));
        AddChild(CreateLabel("%$bgo.galaxy_map.cylon_outpost%"), new Vector2(bgOffset.x + 50, bgOffset.y + 58));

        GuiImage mine = new GuiImage("GUI/GalaxyMap/colonial_mine");
        mine.Size = mine.Size * 0.8f;
        AddChild(mine, new Vector2(bgOffset.x + 27, bgOffset.y + 100));
        AddChild(CreateLabel("%$bgo.galaxy_map.colonial_mine%"), new Vector2(bgOffset.x+50, bgOffset.y+100));


        GuiImage mine2 = new GuiImage("GUI/GalaxyMap/cylon_mine");
        mine2.Size = mine2.Size * 0.8f;
        AddChild(mine2, new Vector2(bgOffset.x + 27, bgOffset.y + 141));
        AddChild(CreateLabel("%$bgo.galaxy_map.cylon_mine%"), new Vector2(bgOffset.x + 50, bgOffset.y + 141));

        // The event entry stacks a tinted glow and the event icon at the same position. The glow
        // is added first so it draws underneath.
        var sectorEventGlow = new GuiImage("GUI/GalaxyMap/sector_event_bg_glow");
        var sectorEvent = new GuiImage("GUI/GalaxyMap/sector_event");
        sectorEventGlow.Size = sectorEventGlow.Size * 0.8f;
        sectorEventGlow.OverlayColor = SectorEventNeutralColor;
        sectorEvent.Size = sectorEvent.Size * 0.8f;
        AddChild(sectorEventGlow, new Vector2(bgOffset.x + 21, bgOffset.y + 173));
        AddChild(sectorEvent, new Vector2(bgOffset.x + 21, bgOffset.y + 173));
        AddChild(CreateLabel("%$bgo.galaxy_map.sector_event%"), new Vector2(bgOffset.x + 50, bgOffset.y + 173));
    }

    /// <summary>
    /// Creates a caption: black in both normal and hover states, size-10 font, vertically centred
    /// so it lines up with its icon.
    /// </summary>
    private GuiLabel CreateLabel(string text)
    {
        GuiLabel lbl = new GuiLabel(text);
        lbl.NormalColor = lbl.OverColor = Color.black;
        lbl.Font = Options.FontBGM_BT;
        lbl.FontSize = 10;
        lbl.Alignment = TextAnchor.MiddleLeft;
        return lbl;
    }
}
