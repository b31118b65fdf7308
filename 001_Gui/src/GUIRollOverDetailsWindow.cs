/*
 * Shows a delayed hover card for a ship item, built from a layout resource with a background,
 * title, short description, subtitle and icon. TryToShow stores the item and starts the base
 * class's appear timer, and Hide clears the item and stops the card. Each Update refills the
 * widgets from the item's GUI card while the item is loaded, then lets the base class decide
 * whether the card is drawn yet.
 */
using UnityEngine;
using BsgoEditor.GUIEditor;

public class GUIRollOverDetailsWindow : GUIShopTooltipBox
{
    private GUIImageNew itemImage;
    private GUILabelNew titleLabel;
    private GUILabelNew shortDescLabel;
    private GUILabelNew subtitleLabel;

    private ShipItem item;
    private AtlasCache atlasCache;

    public GUIRollOverDetailsWindow(SmartRect parent) : base(parent)
    {
        // Starts hidden; the base class turns rendering on only after its appear delay has passed.
        IsRendered = false; 
       
        var jroot = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/EquipBuyPanel/gui_slot_layout");
        var bgImage = new GUIImageNew(ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/StarterPack/Rollrover_Panel"));
        // The panel takes its size from the background texture, and the layout widgets are created
        // inside that frame.
        root.Width = bgImage.Rect.width;
        root.Height = bgImage.Rect.height;
        AddPanel(bgImage);

        titleLabel = (jroot["title_label"] as JLabel).CreateGUILabelNew(root);
        AddPanel(titleLabel);

        shortDescLabel = (jroot["short_desc_label"] as JLabel).CreateGUILabelNew(root);
        AddPanel(shortDescLabel);

        subtitleLabel = (jroot["subtitle_label"] as JLabel).CreateGUILabelNew(root);
        AddPanel(subtitleLabel);

        itemImage = (jroot["item_image"] as JImage).CreateGUIImageNew(root);
        AddPanel(itemImage);

        atlasCache = new AtlasCache(new float2(40, 35));
    }

    public void TryToShow(float2 absPos, ShipItem item)
    {
        this.item = item;

        Appear(absPos);
    }

    public override void Hide()
    {
        this.item = null;
        Disappear();
    }

    public override void Update()
    {
        // While the item is still loading, the widgets keep whatever text and icon they showed
        // last.
        if (item != null && item.IsLoaded)
        {
            titleLabel.Text = item.ItemGUICard.Name;

            if(item is ShipSystem)
            {
                // Only ship systems get a level line, joining the %-delimited tokens as they stand
                // with the card's level and maximum level.
                subtitleLabel.Text = "%$bgo.shop.level%" + (item as ShipSystem).Card.Level + "   %$bgo.shop.max_level%" + (item as ShipSystem).Card.MaxLevel;
            }
            else
            {
                subtitleLabel.Text = string.Empty;
            }            

            // The icon is one frame of an atlas texture, fetched through the cache by path and
            // frame index; InnerRect picks that frame out of the texture.
            AtlasEntry entry = atlasCache.GetCachedEntryBy(item.ItemGUICard.GUIAtlasTexturePath, item.ItemGUICard.FrameIndex);
            itemImage.Texture = entry.Texture;
            itemImage.InnerRect = entry.FrameRect;
            itemImage.IsRendered = true;
            
            titleLabel.Text = item.ItemGUICard.Name;
            shortDescLabel.Text = item.ItemGUICard.ShortDescription;            
        }

        base.Update();
    }
}
