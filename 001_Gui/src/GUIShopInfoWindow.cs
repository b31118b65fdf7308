/*
 * Shows a delayed, detailed tooltip for a ship item, built from a layout resource. TryToShow and
 * Hide work as in the base class: store or clear the item, then start or stop the appear timer.
 * Every Update refills all texts and the icon, or puts placeholders when there is no loaded item.
 * It then redoes the layout, because label heights follow their text. The lower block is built
 * upward from the icon, and the upper block runs downward from the title. Absolute coordinates are
 * recomputed before the base Update runs.
 */
using UnityEngine;
using BsgoEditor.GUIEditor;

public class GUIShopInfoWindow : GUIShopTooltipBox
{
    private GUIImageNew itemImage;
    private GUILabelNew titleLabel;
    private GUILabelNew subTitleLabel;
    private GUILabelNew descLabel;
    private GUILabelNew abilLabel;
    private GUILabelNew statsLabel;
    private GUIImageNew separatorImage;

    private AtlasCache atlasCashe;
    private ShipItem item;

    public GUIShopInfoWindow(SmartRect parent) : base(parent)
    {
        // Stays out of the update loop until Appear switches updating on.
        IsUpdated = false;

        var jroot = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/EquipBuyPanel/gui_info_layout");
        var bgImage = (jroot["background_image"] as JImage).CreateGUIImageNew(root);
        // The panel size follows the background image, so placement and the title offset below
        // work in that frame.
        root.Width = bgImage.SmartRect.Width;
        root.Height = bgImage.SmartRect.Height;
        AddPanel(bgImage);

        titleLabel = (jroot["title_label"] as JLabel).CreateGUILabelNew(root);
        AddPanel(titleLabel);

        subTitleLabel = (jroot["subtitle_label"] as JLabel).CreateGUILabelNew(root);
        AddPanel(subTitleLabel);

        descLabel = (jroot["desc_label"] as JLabel).CreateGUILabelNew(root);
        AddPanel(descLabel);

        separatorImage = (jroot["separator_image"] as JImage).CreateGUIImageNew(root);
        AddPanel(separatorImage);

        itemImage = (jroot["item_image"] as JImage).CreateGUIImageNew(root);
        AddPanel(itemImage);

        abilLabel = (jroot["abil_label"] as JLabel).CreateGUILabelNew(root);
        AddPanel(abilLabel);

        statsLabel = (jroot["stats_label"] as JLabel).CreateGUILabelNew(root);
        AddPanel(statsLabel);

        atlasCashe = new AtlasCache(new float2(40, 35));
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
        if (item != null && item.IsLoaded)
        {
            titleLabel.Text = item.ItemGUICard.Name;
            descLabel.Text = item.ItemGUICard.Description;

            // Ship systems are tested before countable items, so an item that is both shows its
            // level, not its count.
            if (item as ShipSystem != null)
            {
                string text = "%$bgo.inflight_shop.level% ";
                ShipSystem system = item as ShipSystem;
                text += system.Card.Level;
                subTitleLabel.Text = text;
            }
            else if (item is ItemCountable)
            {
                subTitleLabel.Text = "%$bgo.inflight_shop.count%: " + (item as ItemCountable).Count;
            }
            else
            {
                subTitleLabel.Text = "???";
            }            
            
            AtlasEntry entry = atlasCashe.GetCachedEntryBy(item.ItemGUICard.GUIAtlasTexturePath, item.ItemGUICard.FrameIndex);
            itemImage.Texture = entry.Texture;
            itemImage.InnerRect = entry.FrameRect;
            itemImage.IsRendered = true;

            statsLabel.Text = GetTextStats(item);
            abilLabel.Text = GetTextAbilities(item);
        }
        else
        {
            // With no loaded item, every text becomes "???" and the icon is hidden, so nothing
            // from an earlier item stays on screen.
            titleLabel.Text = "???";
            descLabel.Text = "???";
            subTitleLabel.Text = "???";
            statsLabel.Text = "???";
            abilLabel.Text = "???";
            itemImage.IsRendered = false;
        }

        //abilLabel
        abilLabel.SmartRect.Height = TextUtility.CalcTextSize(abilLabel.Text, abilLabel.Font, abilLabel.SmartRect.Width).height;
        // The height is measured from the text wrapped at the label's current width. The label is
        // then placed so that its y plus half its height equals the icon's y plus half the icon's
        // height. Example: icon at y 100 with height 40 and label height 60 gives 100 + 20 - 30 =
        // 90, so both values reach 120.
        abilLabel.Position = new float2(abilLabel.Position.x, (itemImage.Position.y + itemImage.SmartRect.Height / 2) - abilLabel.SmartRect.Height / 2);

        // The separator goes above whichever of the label and the icon is taller, so it clears
        // both.
        if (abilLabel.SmartRect.Height > itemImage.SmartRect.Height)
        {
            separatorImage.PlaceAboveOf(abilLabel, spaceY: 2);
        }
        else
        {
            separatorImage.PlaceAboveOf(itemImage, spaceY: 2);
        }

        // Stats are measured and then stacked above the separator, so a longer stats text grows
        // upward.
        statsLabel.SmartRect.Height = TextUtility.CalcTextSize(statsLabel.Text, statsLabel.Font, statsLabel.SmartRect.Width).height;
        statsLabel.PlaceAboveOf(separatorImage, spaceY: 2);
                
        titleLabel.SmartRect.Height = TextUtility.CalcTextSize(titleLabel.Text, titleLabel.Font, titleLabel.SmartRect.Width).height;
        // The title is pinned 30 units below the panel's top edge. Example: root height 400 and
        // title height 20 give -200 + 30 + 10 = -160.
        titleLabel.Position = new float2(titleLabel.Position.x, ((-root.Height / 2) + 30) + titleLabel.SmartRect.Height / 2);
        
        // Subtitle and description follow the title with 2-unit gaps, so a taller title pushes
        // both lower.
        subTitleLabel.PlaceBelowOf(titleLabel, 2);

        descLabel.SmartRect.Height = TextUtility.CalcTextSize(descLabel.Text, descLabel.Font, descLabel.SmartRect.Width).height;
        descLabel.PlaceBelowOf(subTitleLabel, 2);

        // The children were just moved, so their absolute positions must be refreshed before the
        // base Update uses them.
        RecalculateAbsCoords();
        base.Update();
    }
    protected string GetTextStats(ShipItem item)
    {
        return string.Empty;
    }

    protected string GetTextAbilities(ShipItem item)
    {
        // Only a loaded ship system yields ability text; any other item, or a system still
        // loading, gets an empty string.
        var system = item as ShipSystem;

        if (system != null && item.IsLoaded)
        {
            return SystemsStatsGenerator.GenerateSimpleDescriptions(system);
        }
        else
        {
            return string.Empty;
        } 
    }
}
