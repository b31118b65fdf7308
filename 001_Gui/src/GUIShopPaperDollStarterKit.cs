/*
 * Two panels that present a starter kit in the shop. GUIShopStarterKitSlot is one row: an icon, a
 * name with a count prefix for countable items, and a level line for ship systems.
 * GUIShopPaperDollStarterKit stacks six rows beside a blueprint image and adds a title, a
 * description, up to two price entries, a requisition button and a scroll box. Its UpdateData
 * fills the rows from the kit's item list, starting at ViewFirst. The scroll handler only changes
 * ViewFirst, so the rows show the new offset on the next UpdateData call.
 */
using UnityEngine;

public class GUIShopStarterKitSlot : GUIPanel
{
    private readonly GUIImageNew itemImage;
    private readonly GUILabelNew itemDescription;
    private readonly GUILabelNew shortDescription;
    private readonly AtlasCache atlasCache;
    private int slotNumber;

    public GUIShopStarterKitSlot(SmartRect parent)
        : base(parent)
    {
        // Each row is 450 by 35. The text sits at x 125 and the icon at x -60.
        IsRendered = true;
        root.Width = 450;
        root.Height = 35;

        itemDescription = new GUILabelNew();
        itemDescription.Width = 300;
        itemDescription.Height = 35;
        itemDescription.PositionX = 125;
        itemDescription.WordWrap = true;
		itemDescription.Alignment = TextAnchor.UpperLeft;
		itemDescription.Font = Gui.Options.FontBGM_BT;
        itemDescription.FontSize = 12;
        AddPanel(itemDescription);

        shortDescription = new GUILabelNew();
        shortDescription.Width = 300;
        shortDescription.Height = 35;
        shortDescription.PositionX = 125;
        // The level line sits 17 below the name, in grey for both the normal and the hover state.
        shortDescription.PositionY = 17;
        shortDescription.Alignment = TextAnchor.MiddleLeft;
		shortDescription.Font = Gui.Options.FontBGM_BT;
        shortDescription.FontSize = 10;
        shortDescription.NormalColor = Color.grey;
        shortDescription.OverColor = Color.grey;
        AddPanel(shortDescription);

        atlasCache = new AtlasCache(new float2(40, 35));

        itemImage = new GUIImageNew((Texture2D)ResourceLoader.Load("GUI/Editor/editor_default_image"), root);
        itemImage.Width = 40;
        itemImage.Height = 35;
        itemImage.PositionX = -60;
        AddPanel(itemImage);
    }

    public void UpdateData(ShipItem item)
    {
        // A null or unloaded item changes nothing except the coordinate recalculation, so the row
        // keeps its earlier contents.
        if (item != null && item.IsLoaded)
        {
            AtlasEntry entry = atlasCache.GetCachedEntryBy(item.ItemGUICard.GUIAtlasTexturePath, item.ItemGUICard.FrameIndex);
            itemImage.Texture = entry.Texture;
            itemImage.InnerRect = entry.FrameRect;
            itemImage.IsRendered = true;

            // A countable item with Count 3 shows as "3X " followed by its name. Any other item
            // shows just the name.
            itemDescription.Text = (item is ItemCountable ? (item as ItemCountable).Count + "X " : string.Empty) + item.ItemGUICard.Name;
            itemDescription.IsRendered = true;

            if (item is ShipSystem)
            {
                shortDescription.Text = "Level: " + item.ItemGUICard.Level;
                shortDescription.IsRendered = true;
            }
            else
            {
                // Items that are not ship systems hide the level line, which could otherwise keep
                // text from an earlier item.
                shortDescription.IsRendered = false;
            }
        }

        RecalculateAbsCoords();
    }
}

public class GUIShopPaperDollStarterKit : GUIPanel
{
    private const int SLOTS_COUNT = 6;
    private const float SLOTS_SPACE = 10;
    private readonly GUIImageNew papperDollImage;
    private readonly GUILabelNew titleLabel;
    private readonly GUILabelNew descLabel;
	private readonly GUILabelNew costLabel;
	private readonly GUIImageNew costImage1;
	private readonly GUILabelNew costLabel1;
	private readonly GUIImageNew costImage2;
	private readonly GUILabelNew costLabel2;
    private readonly GUIButtonNew requisitionButton;
    private readonly GUIScrollBox scrollBox;
    /// <summary>
    /// Holds the name of the blueprint texture now loaded, so the image is only reloaded when the
    /// name changes.
    /// </summary>
    private string oldTexture = string.Empty;
    private readonly GUIShopStarterKitSlot[] slots = new GUIShopStarterKitSlot[SLOTS_COUNT];
    private int viewFirst;

    public GUIShopPaperDollStarterKit(SmartRect parent)
        : base(parent)
    {

        IsRendered = true;

        Texture2D backgroundTexture = Gui.TextureCache.Get(Color.black);
        papperDollImage = new GUIImageNew(backgroundTexture, root);
        papperDollImage.IsRendered = false;
        AddPanel(papperDollImage);

        // The first row is built on its own so its size can be measured. With 35-high rows the
        // panel becomes 450 wide and (35 + 10) * 6 = 270 tall.
        GUIShopStarterKitSlot tempSlot = new GUIShopStarterKitSlot(root);
        tempSlot.IsRendered = false;
        slots[0] = tempSlot;
        AddPanel(tempSlot);
        float2 size = new float2(tempSlot.Rect.width, tempSlot.Rect.height);
        root.Width = size.x;
        root.Height = (size.y + SLOTS_SPACE) * SLOTS_COUNT;
        // With 35-high rows, the start is -(40 * 6) / 2 + 17.5 + 10 = -92.5. The loop below then
        // steps each row by 40, which puts row 5 at 107.5.
        float beginingY = -((size.y + 5) * SLOTS_COUNT) / 2 + size.y / 2 + SLOTS_SPACE;
        tempSlot.Position = new float2(0, beginingY);
        for (int i = 1; i < slots.Length; i++)
        {
            if (i == 5)
            {
                tempSlot = new GUIShopStarterKitSlot(root);
            }
            else
            {
                tempSlot = new GUIShopStarterKitSlot(root);
            }

            tempSlot.IsRendered = false;
            slots[i] = tempSlot;
            AddPanel(tempSlot);
            tempSlot.Position = new float2(0, beginingY + (size.y + 5) * i);
        }

		costLabel = new GUILabelNew("%$bgo.EquipBuyPanel.gui_slot_layout.cost_label%");
		// The price row sits at y 155. UpdateData later chains these labels and icons from left to
		// right with PlaceRightOf.
		costLabel.Position = new float2(-(34f),155f);
		costLabel.Font = Gui.Options.FontBGM_BT;
		costLabel.FontSize = 14;
		AddPanel(costLabel);

		costImage1 = new GUIImageNew((Texture2D)ResourceLoader.Load("GUI/Common/cubits"),root);
		costImage1.Position = new float2(-4f,155f);
 		costImage1.Size = new float2(8f,12f);
		AddPanel(costImage1);

		costLabel1 = new GUILabelNew("%$bgo.EquipBuyPanel.gui_slot_layout.cubits_label%");
		costLabel1.Position = new float2(34f,155f);
		costLabel1.AutoSize = true;
		costLabel1.Font = Gui.Options.FontBGM_BT;
		costLabel1.FontSize = 14;
		AddPanel(costLabel1);

		costImage2 = new GUIImageNew((Texture2D)ResourceLoader.Load("GUI/Common/cubits"),root);
		costImage2.Position = new float2(96f,155f);
 		costImage2.Size = new float2(8f,12f);
		AddPanel(costImage2);

		costLabel2 = new GUILabelNew("%$bgo.EquipBuyPanel.gui_slot_layout.cubits_label%");
		costLabel2.Position = new float2(134f,155f);
		costLabel2.AutoSize = true;
		costLabel2.Font = Gui.Options.FontBGM_BT;
		costLabel2.FontSize = 14;
		AddPanel(costLabel2);

		requisitionButton = new GUIButtonNew();
		requisitionButton.Position = new float2(0, 185);
		requisitionButton.TextLabel.Text = "%$bgo.shop.requisition_pack%";
		requisitionButton.TextLabel.AutoSize = true;
		requisitionButton.TextLabel.Font = Gui.Options.FontBGM_BT;
        requisitionButton.TextLabel.FontSize = 14;
		// The button is the autosized caption width plus 80. The caption is then stretched to the
		// full button width and centered.
		requisitionButton.Width = requisitionButton.TextLabel.Width + 80;
		requisitionButton.TextLabel.Width = requisitionButton.Width;
		requisitionButton.TextLabel.Alignment = TextAnchor.MiddleCenter;
		requisitionButton.Height = requisitionButton.Height + SLOTS_SPACE;
		AddPanel(requisitionButton);

        titleLabel = new GUILabelNew();
        titleLabel.Position = new float2(0, -200);
		titleLabel.Font = Gui.Options.FontBGM_BT;
        titleLabel.FontSize = 17;
        titleLabel.Width = 500;
        titleLabel.Height = 35;
        titleLabel.Alignment = TextAnchor.MiddleCenter;
        AddPanel(titleLabel);

        descLabel = new GUILabelNew();
        descLabel.Position = new float2(0, -161);
        descLabel.Font = Gui.Options.FontBGM_BT;
        descLabel.FontSize = 14;
        descLabel.Width = 500;
        descLabel.Height = 60;
        descLabel.WordWrap = true;
        AddPanel(descLabel);

        // The scroll box is the panel height minus 10. It shows six rows at a time, and its range
        // stays 0 until UpdateData sets it from the item count.
        scrollBox = new GUIScrollBox(root.Rect.height - SLOTS_SPACE, root);
        scrollBox.Position = new float2(261f, SLOTS_SPACE);
        scrollBox.MaxRange = 0;
        scrollBox.ViewRange = slots.Length;
        scrollBox.Handler = OnUpdateScroll;
        AddPanel(scrollBox);

        var seperateLine = new GUIImageNew((Texture2D)ResourceLoader.Load("GUI/EquipBuyPanel/StarterPack/SeperatorLine"), root);
        // One separator sits at the top edge of the scroll box. The second is copied from it and
        // moved down by the full scroll box height.
        seperateLine.Position = new float2(0, -scrollBox.Height / 2 + SLOTS_SPACE);
        AddPanel(seperateLine);

        var secondSeperateLine = new GUIImageNew((Texture2D)ResourceLoader.Load("GUI/EquipBuyPanel/StarterPack/SeperatorLine"), root);
        secondSeperateLine.Position = seperateLine.Position;
        secondSeperateLine.PositionY += scrollBox.Height;
        AddPanel(secondSeperateLine);
    }

    public int ViewFirst
    {
        get
        {
            return viewFirst;
        }
        set
        {
            viewFirst = value;
        }
    }

    public Gui.AnonymousDelegate HandlerButton
    {
        set
        {
            requisitionButton.Handler = value;
        }
    }

    protected void OnUpdateScroll()
    {
        ViewFirst = scrollBox.Value;
    }

    /// <summary>
    /// Returns the index of the first rendered row that contains the point, or -1 if none does.
    /// This is a row index, so the item index is that value plus ViewFirst.
    /// </summary>
    public int GetSlotId(float2 fromPos)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].IsRendered && slots[i].Contains(fromPos))
            {
                return i;
            }
        }

        return -1;
    }

    public void UpdateData(Paperdolls.PaperdollLayoutBig.PaperdollLayoutBig papperDoll, StarterKit starterKit)
    {
        if (papperDoll != null)
        {
            // The blueprint reloads when the image is still hidden or when the layout names a
            // different texture.
            if (!papperDollImage.IsRendered || oldTexture != papperDoll.BlueprintTexture)
            {
                oldTexture = papperDoll.BlueprintTexture;
                papperDollImage.IsRendered = true;
                papperDollImage.Texture = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/" + papperDoll.BlueprintTexture);
                // Only the left half of the texture is drawn. For example, a 1024 by 512 texture
                // gives a ratio of 2, and with a 260-high scroll box the image is 240 tall and 2 *
                // 220 / 2 = 220 wide.
                float ratiof = (float)papperDollImage.Texture.width / (float)papperDollImage.Texture.height;
                papperDollImage.Height = scrollBox.Height - SLOTS_SPACE * 2;
                papperDollImage.Width = ratiof * (papperDollImage.Height - SLOTS_SPACE * 2) / 2;
                papperDollImage.InnerRect = new Rect(0, 0, 0.5f, 1);
                papperDollImage.PositionX = -170f;
                RecalculateAbsCoords();
            }
        }

        scrollBox.MaxRange = starterKit.Card.Items.Count;
        for (int i = 0; i < slots.Length; i++)
        {
            // Rows past the end of the item list are hidden.
            int j = i + viewFirst;
            // With 8 items and viewFirst 4, rows 0 to 3 show items 4 to 7 and rows 4 and 5 are
            // hidden.
            if (j < starterKit.Card.Items.Count)
            {
                slots[i].Show();
                slots[i].UpdateData(starterKit.Card.Items[j]);
            }
            else
            {
                slots[i].IsRendered = false;
            }
        }

		// Every price entry is hidden first, so a price with fewer entries leaves no stale icon or
		// amount from an earlier kit.
		costLabel1.IsRendered = false;
		costImage1.IsRendered = false;
		costLabel2.IsRendered = false;
		costImage2.IsRendered = false;

		Price price = starterKit.ShopItemCard.BuyPrice;
		int iter = 0;
		foreach(var i in price.items) {
			// The first price entry fills slot 1 and every later entry writes slot 2. With more
			// than two entries, the last one is what stays shown.
			if(iter == 0) {
				costImage1.Texture = ResourceLoader.Load<Texture2D>(i.Key.GUICard.GUIIcon);
				costImage1.Size = new float2(costImage1.Texture.width, costImage1.Texture.height);
				// The amount is shown with one decimal, so 5 becomes "5.0" and 0.5 becomes "0.5".
				costLabel1.Text = i.Value.ToString("#0.0");
				costLabel1.IsRendered = true;
				costImage1.IsRendered = true;
			} else {
				costImage2.Texture = ResourceLoader.Load<Texture2D>(i.Key.GUICard.GUIIcon);
				costImage2.Size = new float2(costImage2.Texture.width, costImage2.Texture.height);
				costLabel2.Text = i.Value.ToString("#0.0");
				costLabel2.IsRendered = true;
				costImage2.IsRendered = true;
			}
			iter ++;
		}

		//Title
        titleLabel.Text = starterKit.ItemGUICard.Name;
        descLabel.Text = starterKit.ItemGUICard.Description;

		// The chain runs cost label, image 1, amount 1, image 2, amount 2, with 3-pixel gaps. It
		// runs even for entries that are hidden.
		costLabel1.MakeCenteredRect();
		costLabel2.MakeCenteredRect();

		costImage1.PlaceRightOf(costLabel,3f);
		costLabel1.PlaceRightOf(costImage1,3f);
		costImage2.PlaceRightOf(costLabel1,3f);
		costLabel2.PlaceRightOf(costImage2,3f);
    }
}
