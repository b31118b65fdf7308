using Gui;
using UnityEngine;

// One sector on the galaxy map: a button at its star's place, with the capital ship that is
// there while a capital ship event runs in it.
public class GalaxyMapSector : GuiPanel
{
    private readonly SectorDesc desc;
    private readonly Vector2 mapPosition;
    private GuiImage flagShipImage;

    public GalaxyMapSector(SectorDesc desc, Vector2 mapPosition, AnonymousDelegate selected)
    {
        this.desc = desc;
        this.mapPosition = mapPosition;

        GuiButton button = new GuiButton(desc.Name);
        button.Font = Options.FontBGM_BT;
        button.FontSize = 11;
        button.Size = new Vector2(90, 20);
        button.Pressed = selected;
        Size = button.Size;
        AddChild(button);

        if (Game.Galaxy.pegasusSectorId == desc.Id || Game.Galaxy.basestarSectorId == desc.Id)
        {
            flagShipImage = new GuiImage(Game.Galaxy.pegasusSectorId == desc.Id ? "GUI/GalaxyMap/pegasus" : "GUI/GalaxyMap/basestar");
            AddChild(flagShipImage, Align.UpCenter, new Vector2(0, -flagShipImage.SizeY));
        }
    }

    public SectorDesc Desc
    {
        get { return desc; }
    }

    // In map units, which are also what a jump costs in tylium.
    public float CalculateDistance(GalaxyMapSector other)
    {
        return Vector2.Distance(mapPosition, other.mapPosition);
    }

    public bool CanJump(GalaxyMapSector other)
    {
        return CalculateDistance(other) <= Game.Me.Stats.FTLRange;
    }

    public void RemoveFlagShipImage()
    {
        if (flagShipImage != null)
        {
            RemoveChild(flagShipImage);
            flagShipImage = null;
        }
    }
}
