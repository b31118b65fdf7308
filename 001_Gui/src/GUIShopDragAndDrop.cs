using UnityEngine;

/// <summary>
/// Drags items between the shop's panels: a left press asks the window which item lies under the
/// mouse, the release hands the start, the end and the source panel back to the window.
/// </summary>
public class GUIShopDragAndDrop : GUIPanel
{
    public delegate void GetItemHandler(float2 fromPos, out ShipItem item, out GUIPanel fromPanel);

    public delegate void DropItemHandler(float2 fromPos, float2 toPos, GUIPanel fromPanel);

    private readonly GUIImageNew icon;
    private readonly AtlasCache atlasCache = new AtlasCache(new float2(40, 35));
    private float2 fromPos;
    private GUIPanel fromPanel;

    public GUIShopDragAndDrop(SmartRect parent) : base(parent)
    {
        icon = new GUIImageNew(new Texture2D(40, 35), root);
        icon.IsRendered = false;
        AddPanel(icon);
        IsRendered = true;
    }

    public GetItemHandler HandlerGetItem { private get; set; }

    public DropItemHandler HandlerDropItem { private get; set; }

    public ShipItem DraggedItem { get; private set; }

    // The drag never takes the press from the panels below.
    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        if (mouseKey != KeyCode.Mouse0 || HandlerGetItem == null)
        {
            return false;
        }
        ShipItem item;
        HandlerGetItem(mousePosition, out item, out fromPanel);
        DraggedItem = item != null && item.IsLoaded ? item : null;
        fromPos = mousePosition;
        if (DraggedItem != null)
        {
            AtlasEntry entry = atlasCache.GetCachedEntryBy(DraggedItem.ItemGUICard.GUIAtlasTexturePath, DraggedItem.ItemGUICard.FrameIndex);
            icon.Texture = entry.Texture;
            icon.InnerRect = entry.FrameRect;
        }
        return false;
    }

    public override void OnMouseMove(float2 mousePosition)
    {
        // The icon shows only once the mouse has left the press point.
        icon.IsRendered = DraggedItem != null && (mousePosition.ToV2() - fromPos.ToV2()).magnitude > 4f;
        if (icon.IsRendered)
        {
            icon.Position = float2.FromV2(mousePosition.ToV2() - Position.ToV2());
            icon.RecalculateAbsCoords();
        }
    }

    public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        bool dropped = DraggedItem != null && icon.IsRendered;
        icon.IsRendered = false;
        DraggedItem = null;
        if (dropped && HandlerDropItem != null)
        {
            HandlerDropItem(fromPos, mousePosition, fromPanel);
        }
        return dropped;
    }
}
