/*
 * Customization window for the local player's active ship, with decal and paint tabs. Showing it
 * sets up a 3D preview and records the ship, its faction and its first paint slot. Update then
 * runs in phases: first it loads the prefab once the ship card is ready, then, once stickers and
 * the model exist, it fills the list, wires the Done button and applies the current sticker.
 * Selecting a list row only changes the preview and the pending choice. Done binds the sticker,
 * swaps the paint between the slot and the locker, renames the ship and closes.
 */
using Gui;
using UnityEngine;

public class ShipCustomizationWindow : GuiPanel
{
    public delegate void dHandlerClose();

    /// <summary>
    /// Called from Close after the window has hidden itself and released the preview.
    /// </summary>
    public dHandlerClose HandlerClose = null;

    private readonly GuiPanel panel = new GuiPanel();
    private readonly GuiPanelVerticalScroll scroll = new GuiPanelVerticalScroll();
    private readonly GuiLabel labelLoading = new GuiLabel("%$bgo.etc.ship_shop_loading%", Options.FontBGM_BT, 20);

    /// <summary>
    /// The sticker choice waiting to be committed. It is replaced by the ship's first existing
    /// binding when the ship already has stickers.
    /// </summary>
    private StickerBinding stickerBinding = new StickerBinding();
    private StickerManager stickerManager;
    private Faction faction = Faction.Colonial;

    /// <summary>
    /// First slot of paint type on the active ship. It is found when the window is shown and may
    /// hold no system.
    /// </summary>
    private ShipSlot paintSlot;
    /// <summary>
    /// The paint chosen in the list. It starts as the installed paint, so Done changes nothing
    /// unless another paint is picked.
    /// </summary>
    private ShipSystem selectedPaint;

    private readonly Gui.AvatarScreen.GuiNameBox namePanel;

    private HangarShip theShip = null;
    /// <summary>
    /// Set once the prefab load has started. Both the list and the ready phase wait for it.
    /// </summary>
    private bool isShipLoading = false;
    /// <summary>
    /// Set when the Done handler and sticker spots are built, so that work runs once per showing.
    /// </summary>
    private bool ready = false;

    private RenderModelToImage ShipView;

    /// <summary>
    /// True only when all four rotation buttons exist in the loaded layout.
    /// </summary>
    private bool haveButtons = false;
    private Rect ImgRect;
    private GuiButton resetShipRotation;

    private GuiTabsSimple customizationTab;
    private CustomizationPart customizationPart;

    public ShipCustomizationWindow()
    {
        // The window starts hidden; setting IsRendered to true later builds the preview.
        enabled = false;
        IsRendered = false;
        Gui.Loaders.Load(panel, "GUI/ShipCustomization/layout");
        panel.IsRendered = false;
        Size = panel.Size;
        AddChild(panel);

        panel.AddChild(labelLoading, Align.MiddleCenter, Vector2.right * 200f);

        scroll.Position = new Vector2(3, 3);
        scroll.Size = new Vector2(388f, 440f);
        scroll.IsRendered = false;
        scroll.RenderScrollLines = false;
        AddChild(scroll);

        panel.Find<GuiButton>("close").Pressed = Close;

        var btnCancel = panel.Find<GuiButton>("btnCancel");
        resetShipRotation = new GuiButton("<>");
        resetShipRotation.Font = Options.FontBGM_BT;
        resetShipRotation.FontSize = 16;
        resetShipRotation.SizeY += 10f;
        // The button gets 10 units taller and is made square, then placed to the right of Cancel
        // and above it by its own height plus 25.
        resetShipRotation.SizeX = resetShipRotation.SizeY;
        resetShipRotation.PositionX = btnCancel.PositionX + btnCancel.SizeX + resetShipRotation.SizeX;
        resetShipRotation.PositionY = btnCancel.PositionY - resetShipRotation.SizeY - 25f;
        resetShipRotation.NormalTexture = ResourceLoader.Load<Texture2D>("GUI/ShipCustomization/camerareset");
        resetShipRotation.PressedTexture = ResourceLoader.Load<Texture2D>("GUI/ShipCustomization/camerareset_click");
        resetShipRotation.OverTexture = ResourceLoader.Load<Texture2D>("GUI/ShipCustomization/camerareset_over");
        resetShipRotation.Text = string.Empty;
        // Puts the preview camera back to its starting view when a view exists.
        resetShipRotation.Pressed = delegate { if (ShipView != null) ShipView.RestoreView(); };
        AddChild(resetShipRotation);
        panel.Find<GuiImage>("sticker").IsRendered = false;

        panel.Find<GuiButton>("btnCancel").Pressed = () => { Close(); };
        panel.Find<GuiImage>("imgShip").IsRendered = false;

        panel.Find<GuiImage>("sticker").IsRendered = false;

        namePanel = new AvatarScreen.GuiNameBox(new Vector2(180f, 30f));
        namePanel.Position = panel.Find<GuiImage>("name_panel").Position;
        namePanel.PositionX += 5f;
        namePanel.PositionY += 5f;
        // Ship names typed here are capped at 21 characters.
        namePanel.textBox.MaxSize = 21;
        panel.AddChild(namePanel);

        customizationTab = new GuiTabsSimple();
        // Each tab sets the mode and then rebuilds the list. UpdateScroll does nothing until the
        // ship is loading, so early tab changes are harmless.
        customizationTab.AddTab("%$bgo.ShipCustomization.layout.decals_tab_label%", () => { customizationPart = CustomizationPart.Decal; UpdateScroll(); });
        customizationTab.AddTab("%$bgo.ShipCustomization.layout.paints_tab_label%", () => { customizationPart = CustomizationPart.ShipPaint; UpdateScroll(); });
        customizationTab.SelectIndex(0);
        // The tabs sit 100 in from the left and 10 below the layout panel.
        AddChild(customizationTab, new Vector2(100f, panel.SizeY + 10));
        MouseTransparent = true;
        RecalculateAbsCoords();
    }

    private void Close()
    {
        // The preview is deleted first, so setting IsRendered to false below finds nothing more to
        // release.
        if (ShipView != null)
        {
            ShipView.Delete();
            ShipView = null;
        }
        panel.IsRendered = false;
        scroll.IsRendered = false;
        IsRendered = false;
        // List rows are removed so the next showing builds them from the current hold and locker.
        scroll.EmptyChildren();

        if (HandlerClose != null)
            HandlerClose();
    }

    public override bool IsBigWindow
    {
        get { return true; }
    }

    public override void OnShow()
    {
        base.OnShow();
        FeedbackProtocol.GetProtocol().ReportUiElementShown(FeedbackProtocol.UiElementId.ShipCustomizationWindow);
    }

    public override void OnHide()
    {
        base.OnHide();
        FeedbackProtocol.GetProtocol().ReportUiElementHidden(FeedbackProtocol.UiElementId.ShipCustomizationWindow);
    }

    public override bool ScrollDown(float2 position)
    {
        if (ShipView.RestoreTimer > 0)
            return false;

        if (ShipView != null)
            if (ImgRect.Contains(new Vector2(position.x, position.y)))
                ShipView.ZoomModel(0.2f);
        return base.ScrollDown(position);
    }

    public override bool ScrollUp(float2 position)
    {
        if (ShipView.RestoreTimer > 0)
            return false;

        if (ShipView != null)
            if (ImgRect.Contains(new Vector2(position.x, position.y)))
                ShipView.ZoomModel(-0.2f);
        return base.ScrollUp(position);
    }

    public override bool MouseMove(float2 position, float2 previousPosition)
    {
        ShipView.RotateModelByMouse(position, previousPosition, 0.3f, true);
        return base.MouseMove(position, previousPosition);
    }

    public override bool OnKeyDown(UnityEngine.KeyCode keyboardKey, Action action)
    {
        base.OnKeyDown(keyboardKey, action);
        // Key events are reported as handled only while the window is visible.
        return IsRendered;
    }

    public override bool OnKeyUp(UnityEngine.KeyCode keyboardKey, Action action)
    {
        base.OnKeyUp(keyboardKey, action);
        return IsRendered;
    }

    public override void Draw()
    {
        base.Draw();
        if (ShipView == null) return;
        if (ShipView.camera != null)
        {
            // OnGUI runs several events per frame; the camera renders only on Repaint to draw the
            // model once.
            if (Event.current.type == EventType.Repaint)
            {
                ShipView.camera.Render();
            }

            // Controls whose name contains "btn" are drawn again after the model render, so they
            // are painted after the image.
            for (int i = 0; i < panel.Children.Count; i++)
            {
                if (panel.Children[i].Name.Contains("btn"))
                    panel.Children[i].Draw();
            }
        }
    }

    private void UpdateScroll()
    {
        // Same gate as the ready phase in Update: stickers loaded, prefab load started and the
        // model object present.
        if (StaticCards.Instance.Stickers.IsLoaded && isShipLoading && ShipView.obj != null)
        {
            switch (customizationPart)
            {
                case CustomizationPart.Decal:
                    scroll.EmptyChildren();
                    // Each sticker for the faction becomes a row that calls updateSticker when
                    // chosen.
                    foreach (Sticker sticker in StaticCards.Instance.Stickers.GetStickers(faction))
                    {
                        ShipCustomizationSlot slot = new StickerSlot(sticker, updateSticker);
                        slot.PositionX = 0f;
                        scroll.AddChild(slot);
                    }
                    break;
                case CustomizationPart.ShipPaint:
                    GetPlayerOwnedSkin();
                    break;
                default:
                    break;
            }
        }
    }

    private void GetPlayerOwnedSkin()
    {
        scroll.EmptyChildren();

        bool isShipUpgraded = theShip.IsUpgraded;

        // The first row has no paint; choosing it restores the default skin.
        ShipPaintSlot defaultPaintSlot = new ShipPaintSlot(null, updateShipPaint);
        defaultPaintSlot.PositionX = 0f;
        defaultPaintSlot.SetInstallMessage(true);
        scroll.AddChild(defaultPaintSlot);

        foreach (ShipSlot slot in theShip.Slots)
        {
            // Only the first paint slot that holds a system is listed; the selection made since the
            // window opened stays.
            if (slot.Card.SystemType == ShipSlotType.ship_paint && slot.System != null)
            {
                ShipPaintSlot shipPaintSlot = new ShipPaintSlot(slot.System, updateShipPaint);
                shipPaintSlot.PositionX = 0f;
                shipPaintSlot.SetInstallMessage(isShipUpgraded);
                scroll.AddChild(shipPaintSlot);
                break;
            }
        }

        // Hold items, then locker items, are listed only when IsShipPaintForActiveShip accepts
        // them.
        ItemList itemShipPaintHold = Game.Me.Hold.FilterBySlotType(ShipSlotType.ship_paint).Filter(item => IsShipPaintForActiveShip(item as ShipSystem));
        for (int i = 0; i < itemShipPaintHold.Count; i++)
        {
            ShipPaintSlot shipPaintSlot = new ShipPaintSlot(itemShipPaintHold[i] as ShipSystem, updateShipPaint);
            shipPaintSlot.PositionX = 0f;
            shipPaintSlot.SetInstallMessage(isShipUpgraded);
            scroll.AddChild(shipPaintSlot);
        }

        ItemList shipPaintLocker = Game.Me.Locker.FilterBySlotType(ShipSlotType.ship_paint).Filter(item => IsShipPaintForActiveShip(item as ShipSystem));
        for (int i = 0; i < shipPaintLocker.Count; i++)
        {
            ShipPaintSlot shipPaintSlot = new ShipPaintSlot(shipPaintLocker[i] as ShipSystem, updateShipPaint);
            shipPaintSlot.PositionX = 0f;
            shipPaintSlot.SetInstallMessage(isShipUpgraded);
            scroll.AddChild(shipPaintSlot);
        }
    }

    public override void Update()
    {
        if (panel.IsUpdated)
            panel.Update();

        if (ShipView == null)
            return;

        // The loading label is visible only while the preview is still loading.
        labelLoading.IsRendered = ShipView.StillLoading;

        if (!ready && StaticCards.Instance.Stickers.IsLoaded && isShipLoading && ShipView.obj != null)
        {
            UpdateScroll();

            panel.Find<GuiButton>("btnDone").Pressed = () =>
            {
                // A nonzero sticker ID is committed to every sticker spot of the ship's world
                // card. The same binding object is reused, with its ObjectPointHash rewritten
                // before each BindSticker call.
                if (stickerBinding.StickerID != 0)
                {
                    foreach (SpotDesc spot in theShip.Card.WorldCard.Spots)
                    {
                        if (spot.Type == SpotType.Sticker)
                        {
                            stickerBinding.ObjectPointHash = spot.ObjectPointServerHash;
                            theShip.BindSticker(stickerBinding);
                        }
                    }
                }

                // Paint moves only if the choice changed. The installed paint goes to the locker
                // first, so the slot is empty before the new paint moves in. Choosing the default
                // row just empties the slot.
                if (paintSlot != null && paintSlot.System != selectedPaint)
                {
                    if (paintSlot.System != null)
                        paintSlot.System.MoveTo(Game.Me.Locker);

                    if (selectedPaint != null)
                        selectedPaint.MoveTo(paintSlot);
                }

                theShip.SetName(namePanel.textBox.Text);
                Close();
            };

            System.Collections.Generic.List<DecalSpot> stickerSpots = new System.Collections.Generic.List<DecalSpot>();
            // Spot positions are found on the loaded model; only sticker spots are kept for the
            // StickerManager.
            Spot[] spots = Spot.FindSpots(theShip.Card.WorldCard.Spots, ShipView.obj);
            for (int i = 0; i < spots.Length; i++)
            {
                if (spots[i].Type == SpotType.Sticker)
                {
                    stickerSpots.Add((DecalSpot)spots[i]);
                }
            }
            stickerManager = new StickerManager(stickerSpots, faction);
            // A ship with no sticker gets the faction's first sticker as a preview. Otherwise the
            // ship's own first binding is edited in place.
            if (theShip.Stickers.Count == 0)
            {
                Sticker newSticker = StaticCards.Instance.Stickers.GetStickers(faction)[0];
                stickerBinding.StickerID = newSticker.ID;
            }
            else
            {
                stickerBinding = theShip.Stickers[0];
            }

            Texture2D stickerTex = StaticCards.Instance.Stickers.GetTexture(stickerBinding.StickerID, faction);
            ApplyIcon(stickerTex);
            stickerManager.ApplyBindingAll(stickerBinding);
            ready = true;
        }

        if (ShipView.obj && haveButtons)
        {
            // Rotation scales with frame time, e.g. at 60 fps 1/60×35 ≈ 0.58 per frame while the
            // left button is held over an arrow.
            float rotationCoeff = Time.deltaTime * 35.0f;
            if (panel.Find<GuiButton>("btnR").IsMouseOver && Input.GetMouseButton(0))
                ShipView.RotateModelInDirection(1f, 0f, rotationCoeff, true);

            if (panel.Find<GuiButton>("btnL").IsMouseOver && Input.GetMouseButton(0))
                ShipView.RotateModelInDirection(-1f, 0f, rotationCoeff, true);

            if (panel.Find<GuiButton>("btnU").IsMouseOver && Input.GetMouseButton(0))
                ShipView.RotateModelInDirection(0f, 1f, rotationCoeff, true);

            if (panel.Find<GuiButton>("btnD").IsMouseOver && Input.GetMouseButton(0))
                ShipView.RotateModelInDirection(0f, -1f, rotationCoeff, true);
        }

        // The first phase waits for the ship card to load and runs once, because it sets
        // isShipLoading.
        if (!isShipLoading && theShip != null && theShip.Card.IsLoaded)
        {
            if (panel.Find<GuiButton>("btnR") != null && panel.Find<GuiButton>("btnL") != null &&
               panel.Find<GuiButton>("btnU") != null && panel.Find<GuiButton>("btnD") != null)
            {
                haveButtons = true;
            }
            ShipView.LayerName = "AvatarInfoWindow";
            ShipView.SetPrefab(GetPrefabName());
            // Rust shows unless the ship is upgraded and its paint slot holds a paint.
            ShipView.ShowRust = (!theShip.IsUpgraded || (paintSlot != null && paintSlot.System == null));

            isShipLoading = true;
            RecalculateAbsCoords();
        }

        ShipView.Update();
    }

    private string GetPrefabName()
    {
        // An installed paint with its own model replaces the ship's prefab. The name is taken from
        // the installed slot, not from selectedPaint.
        if (paintSlot != null && paintSlot.System != null && !paintSlot.System.PaintCard.UsesDefaultModel)
            return paintSlot.System.PaintCard.PrefabName.ToLower();

        return theShip.Card.WorldCard.PrefabName.ToLower();
    }

    public override void RecalculateAbsCoords()
    {
        base.RecalculateAbsCoords();

        // Centres a 900×400 area; e.g. on a 1920×1080 screen the window goes to (510, 340).
        Position = new Vector2(Screen.width / 2 - 450, Screen.height / 2 - 200);
        if (ShipView != null)
        {
            GuiImage imgShip = panel.Find<GuiImage>("imgShip");
            imgShip.ForceReposition();
            // The image rect is shared by the preview and by the scroll-zoom hit test.
            ImgRect = imgShip.Rect;
            ShipView.ImgRect = ImgRect;
            ShipView.UpdateRect();
        }
    }

    public override bool IsRendered
    {
        get { return base.IsRendered; }
        set
        {
            // Setting the same value again returns early, so a second show does not build a second
            // preview.
            if (IsRendered == value)
                return;

            if (value)
            {
                ShipView = new RenderModelToImage();
                ready = false;
                panel.IsRendered = true;
                scroll.IsRendered = true;
                isShipLoading = false;
                theShip = Game.Me.ActiveShip;
                faction = Game.Me.Faction;
                namePanel.textBox.Text = theShip.Name;

                paintSlot = null;
                selectedPaint = null;
                // Only the first paint-type slot is used, whether or not it holds a paint.
                foreach (ShipSlot slot in theShip.Slots)
                {
                    if (slot.Card.SystemType == ShipSlotType.ship_paint)
                    {
                        paintSlot = slot;
                        break;
                    }
                }

                if (paintSlot != null && paintSlot.System != null)
                {
                    selectedPaint = paintSlot.System;
                    // The preview starts with the installed paint's skin when it has a paint card.
                    if (selectedPaint.PaintCard != null)
                        ShipView.SetSkinnedModel(selectedPaint.PaintCard, true);
                }
            }
            else
            {
                if (ShipView != null)
                {
                    ShipView.Delete();
                    ShipView = null;
                }
            }

            base.IsRendered = value;
        }
    }

    private void Delete()
    {
        ShipView.Delete();
    }

    public void ApplyIcon(Texture2D text)
    {
        // Shows the chosen sticker's texture at 64×64 in the layout's sticker image.
        GuiImage icon = panel.Find<GuiImage>("sticker");
        icon.IsRendered = true;
        icon.Texture = text;
        icon.Size = new Vector2(64f, 64f);
    }

    private void updateSticker(Sticker sticker)
    {
        // A null sticker keeps the current ID, but the preview and every spot are still refreshed.
        if (sticker != null && theShip != null)
        {
            stickerBinding.StickerID = sticker.ID;
        }
        Texture2D stickerTex = StaticCards.Instance.Stickers.GetTexture(stickerBinding.StickerID, faction);
        ApplyIcon(stickerTex);
        stickerManager.ApplyBindingAll(stickerBinding);
    }

    private void updateShipPaint(ShipSystem shipPaint)
    {
        if (theShip == null)
            return;

        // The choice is recorded before the checks. A paint that fails the match below changes
        // nothing in the preview.
        selectedPaint = shipPaint;
        if (shipPaint == null)
        {
            ShipView.ShowRust = true;
            //hide the skinned model
            ShipView.ShowDefaultSkin(theShip);
        }
        else if (shipPaint.PaintCard != null && IsShipPaintForActiveShip(shipPaint))
        {
            ShipView.ShowRust = false;
            ShipView.SetSkinnedModel(shipPaint.PaintCard, true);
        }
    }

    private bool IsShipPaintForActiveShip(ShipSystem shipPaint)
    {
        // A paint matches when it is loaded and its ship card, or that card's next card, is the
        // active ship's card; null never matches.
        return (shipPaint != null) && (shipPaint.PaintCard.IsLoaded &&
        (Game.Me.ActiveShip.Card.CardGUID == shipPaint.PaintCard.shipCard.CardGUID ||
         (shipPaint.PaintCard.shipCard.NextCard != null &&
         Game.Me.ActiveShip.Card.CardGUID == shipPaint.PaintCard.shipCard.NextCard.CardGUID)));
    }

    /// <summary>
    /// Which list the scroll shows, set by the two tabs.
    /// </summary>
    private enum CustomizationPart : byte
    {
        Decal,
        ShipPaint,
    }
}
