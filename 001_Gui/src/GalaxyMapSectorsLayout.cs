/*
 * PeriodicUpdate calls TryLayout again and again until Info exists, so the map is laid out only
 * once. TryLayout creates a GalaxyMapSector for each server sector that has a star in the map card
 * and places it at the star's position. It grows Size to cover all of them, adds the info panel,
 * and selects the sector the player is in now.
 */
using System.Collections.Generic;
using Gui;
using UnityEngine;

// The sectors of the galaxy map at their stars' places, and the info panel of the selected one.
// It is laid out once both the galaxy map card and the server's sector list are there.
public class GalaxyMapSectorsLayout : GuiPanel
{
    private readonly List<GalaxyMapSector> sectors = new List<GalaxyMapSector>();

    public GalaxyMapInfoPanel Info { get; private set; }
    public GalaxyMapSector SelectedGalaxyMapSector { get; private set; }
    public GalaxyMapSector MyGalaxyMapSector { get; private set; }

    public override void PeriodicUpdate()
    {
        base.PeriodicUpdate();
        if (Info == null)
        {
            TryLayout();
        }
    }

    private void TryLayout()
    {
        if (!StaticCards.GalaxyMap.IsLoaded)
        {
            return;
        }
        Vector2 extent = Vector2.zero;
        foreach (SectorDesc desc in Game.Galaxy.GetStars())
        {
            if (!StaticCards.GalaxyMap.Stars.ContainsKey(desc.Id))
            {
                // Sectors that have no star in the map card are left off the map.
                continue;
            }
            Vector2 position = StaticCards.GalaxyMap.Stars[desc.Id].Position;
            GalaxyMapSector sector = null;
            // sector is declared before it is assigned, so the lambda captures the variable and
            // sees the finished object when the button is pressed.
            sector = new GalaxyMapSector(desc, position, () => SelectSector(sector));
            sectors.Add(sector);
            AddChild(sector, position);
            // extent ends as the farthest bottom-right corner: a star at (300, 200) with a 90x20
            // button needs at least 390x220.
            extent = Vector2.Max(extent, position + sector.Size);
        }
        if (sectors.Count == 0)
        {
            // Info stays null here, so the next PeriodicUpdate tries the layout again.
            return;
        }
        Size = extent;
        Info = new GalaxyMapInfoPanel();
        AddChild(Info, false);

        SpaceLevel spaceLevel = SpaceLevel.GetLevel();
        RoomLevel roomLevel = RoomLevel.GetLevel();
        // Falls back to uint.MaxValue when the player is in neither a space level nor a room
        // level.
        uint mySectorId = spaceLevel != null ? spaceLevel.ServerID : roomLevel != null ? roomLevel.ServerId : uint.MaxValue;
        MyGalaxyMapSector = FindSector(mySectorId);
        SelectSector(MyGalaxyMapSector);
    }

    public GalaxyMapSector FindSector(uint sectorId)
    {
        return sectors.Find(sector => sector.Desc.Id == sectorId);
    }

    // Null clears the selection and hides the info panel.
    public void SelectSector(GalaxyMapSector sector)
    {
        SelectedGalaxyMapSector = sector;
        if (Info == null)
        {
            return;
        }
        if (sector == null || MyGalaxyMapSector == null)
        {
            Info.IsRendered = false;
            return;
        }
        Info.SetInfo(sector, MyGalaxyMapSector);
        // Places the info panel just to the right of the selected sector's button, at the same
        // vertical position.
        Info.Position = sector.Position + new Vector2(sector.SizeX, 0);
        Info.IsRendered = true;
    }
}
