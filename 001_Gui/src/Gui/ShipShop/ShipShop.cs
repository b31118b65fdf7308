/*
 * Runs the ship shop dialog, where the player views, buys, upgrades and selects hangar ships.
 * Building the dialog is held back until the shared ship list card loads; then Init swaps layout
 * placeholders for the stats, queue and 3D view widgets and wires up the buttons. Choosing a card
 * in the queue or a variant slot sets selectedCard and calls UpdateShipList, the central refresh.
 * It redraws the model, titles, stats, cost panel and buttons, and then the three variant images.
 * selectedShip is the hangar ship for selectedCard, or null when that ship is not owned, and most
 * branches depend on it. Variant textures are loaded once per parent hangar ID and kept in
 * variantImageList.
 */
using System.Collections.Generic;
using System.Linq;
using Gui.Common;
using Gui.GameItem;
using UnityEngine;

namespace Gui.ShipShop
{
    public class ShipShop : GuiDialog
    {
        /// <summary>
        /// Picks which texture suffix LoadVariantTexture tries for a variant slot.
        /// </summary>
        enum ImageType
        {
            FULL,
            EMPTY,
            UNAVAILABLE
        };

        private ShipView shipView = new ShipView();

        private GuiButton reqButton;
        private GuiButton commandButton;
        private GuiButton resetShipRotation;

        private GuiLabel labelError = null;
        private GuiLabel labelTitle = null;
        private GuiLabel labelShipTitle = null;

        private GuiImage[] shipVariants;
        AnonymousDelegate onCloseOuter;

        /// <summary>
        /// Hangar ship of selectedCard; null while the player does not own that ship.
        /// </summary>
        HangarShip selectedShip;
        ShipCard selectedCard = null; //current selected in queue
        ShipCard actualCard = null; //actual card in queue

        ShipListCard shipListCard;
        ShipStats shipStats;

        private MoneyPlayer money = new MoneyPlayer();
        private GetCubits getCubits = new GetCubits();

        /// <summary>
        /// Caches the three kinds of variant texture for one parent hangar ID; each array is
        /// indexed by variant slot.
        /// </summary>
        class VariantImage
        {
            public uint parentHangarID;
            public Texture2D[] emptyImage, unavailableImage, fullImage;
            public VariantImage(uint parentID, uint variantLength)
            {
                parentHangarID = parentID;
                fullImage = new Texture2D[variantLength];
                emptyImage = new Texture2D[variantLength];
                unavailableImage = new Texture2D[variantLength];
            }
        };
        List<VariantImage> variantImageList;
        /// <summary>
        /// Index in variantImageList of the current card's textures; negative when none are found.
        /// </summary>
        int variantListIndex;

        GuiCostPanel costPanel;

        public ShipShop()
            : base("GUI/BuyShip/layout")
        {
            // The dialog starts hidden with no layout wired. Init runs only once the ship list
            // card reports it has loaded.
            enabled = false;

            shipListCard = StaticCards.Instance.ShipListCard;
            shipListCard.IsLoaded.AddHandler(Init);

            // Hides the dialog and clears the ship view before it is first shown.
            ClosePressed();
        }

        public AnonymousDelegate OnCloseOuter
        {
            set { onCloseOuter = value; }
            get { return onCloseOuter; }
        }

        void Init()
        {
            Align = Align.MiddleCenter;
            GuiImage statsRect = Find<GuiImage>("statsRect");
            labelShipTitle = new GuiLabel(Options.FontBGM_BT, 14);
            labelShipTitle.Size = new Vector2(150, 30);
            AddChild(labelShipTitle, statsRect.Position + new Vector2(0, 4));
            // The stats panel takes the placeholder's size with 25 px taken off the height for the
            // title label. The x term is negative, so the width grows by 3 px.
            shipStats = new ShipStats(statsRect.Size - new Vector2(-3, 25));
            shipStats.Position = statsRect.Position + new Vector2(0, 25);
            RemoveChild(statsRect);
            AddChild(shipStats);

            GuiImage queueRect = Find<GuiImage>("queueRect");
            ShipQueue shipQueue = new ShipQueue(queueRect.Position, queueRect.Size, OnQueueSelect);
            // Starts out on the player's active ship.
            selectedCard = Game.Me.Hangar.ActiveShip.Card;
            RemoveChild(queueRect);
            AddChild(shipQueue);

            GuiImage viewRect = Find<GuiImage>("shipViewRect");
            shipView.Size = viewRect.Size;
            shipView.Position = viewRect.Position;
            RemoveChild(viewRect);
            AddChild(shipView);


            reqButton = Find<GuiButton>("reqButton");
            reqButton.Pressed = delegate { RequisitionPressed(); };
            commandButton = Find<GuiButton>("commandButton");
            commandButton.Pressed = delegate { ShipQuickSelectFromShipShop(); };
            commandButton.IsRendered = false;
            Find<GuiButton>("doneButton").Pressed = delegate { ClosePressed(); };

            resetShipRotation = Find<GuiButton>("resetCamButton");
            resetShipRotation.SetTooltip("%$bgo.etc.ship_shop_standart_view%");
            resetShipRotation.Pressed = delegate { shipView.RestoreView(); };
            BringToFront(resetShipRotation);

            costPanel = Find<GuiCostPanel>("costPanel");

            labelError = Find<GuiLabel>("informLabel");
            labelError.IsRendered = false;
            labelError.AllColor = Options.NegativeColor;
            labelTitle = Find<GuiLabel>("title");
            OnClose = ClosePressed;

            // These two widgets are placed with negative offsets from the upper right corner.
            // Contains also checks them, so clicks on them count as hitting the dialog.
            AddChild(getCubits, Align.UpRight, new Vector2(-40, -82));
            AddChild(money, Align.UpRight, new Vector2(-160, -19));

            //shipvariants init also inits ShipConfigurations
            shipVariants = new GuiImage[3];
            shipVariants[0] = InitShipConfigurations(1);
            shipVariants[1] = InitShipConfigurations(2);
            shipVariants[2] = InitShipConfigurations(3);
            UpdateShipList();
        }

        /// <summary>
        /// Wires layout button "shipConfigButton1".."3" as the variant slot index-1. For example,
        /// index 2 maps to variant 1. Returns null and only logs when the button is missing.
        /// </summary>
        GuiImage InitShipConfigurations(int index)
        {
            GuiImage shipConfigImage = Find<GuiImage>("shipConfigButton" + index);
            if (shipConfigImage == null)
            {
                Log.Add("shipConfigButton"+index+" not found");
                return null;
            }
            shipConfigImage.OnClick = delegate
            {
                // When a ship is owned, the variant is taken relative to selectedCard. Otherwise
                // it uses the actual queue card.
                selectedCard = shipListCard.GetVariantShipCard(selectedShip != null ? selectedCard : actualCard, (uint)index - 1);
                UpdateShipList();
            };

            // The tooltip is attached only after the variant card loads. It uses the variant of
            // the card selected at Init time.
            ShipCard variantShipCard = shipListCard.GetVariantShipCard(selectedCard, (uint)index - 1);
            if (variantShipCard != null)
                variantShipCard.IsLoaded.AddHandler(() => 
                    { shipConfigImage.SetShipToolTip(variantShipCard, ShopInventoryContainer.Store); });
            
            AddChild(shipConfigImage);
            return shipConfigImage;
        }

        /// <summary>
        /// Blocks buying a ship that has a parent unless the player owns that parent and has
        /// upgraded it. Then asks for confirmation, requisition or upgrade depending on ownership.
        /// </summary>
        void RequisitionPressed()
        {
            if (selectedShip == null && selectedCard.HasParent)
            {
                HangarShip parent = Game.Me.Hangar[(ushort)selectedCard.ParentHangarID];
                if (parent == null || !parent.Card.HaveShip || !parent.Card.IsUpgraded)
                {
                    new InfoBox("%$bgo.etc.ship_shop_need_upgraded_ship%").Show(this);
                    return;
                }
            }

            string text = selectedShip == null ? "%$bgo.etc.ship_shop_requisition_confirmation%" : "%$bgo.etc.ship_shop_upgrage_confirmation%";

            new AskBox(text, delegate
                {
                    // The confirmation callback runs later, so the selection is checked again at
                    // that point.
                    if (selectedCard == null)
                        return;
                    // The ship is not owned yet, so it is bought. A second prompt offers to make
                    // it the active ship once its hangar ship exists.
                    if (!selectedCard.HaveShip)
                    {
                        Game.Me.Hangar.AddShip(selectedCard.CardGUID);
                        new AskBox("%$bgo.etc.ship_shop_info8%",
                                   delegate
                                       {
                                           HangarShip ship = selectedCard.GetHangarShip;
                                           if (ship != null)
                                               Game.Me.Hangar.SelectShip(ship);
                                       }).Show(this);
                        reqButton.IsRendered = false;
                    }
                    else if (selectedCard.HaveShip && !selectedShip.IsUpgraded)
                    {
                        Game.Me.Hangar.UpgradeShip(selectedShip);
                        reqButton.IsRendered = false;
                        // Refreshes the list once the upgraded card has loaded again.
                        selectedCard.IsLoaded.AddHandler(UpdateShipList);
                    }
                    else if (!selectedCard.HaveShip && selectedShip.IsVariant)
                    {
                        Game.Me.Hangar.AddShip(selectedCard.CardGUID);
                        reqButton.IsRendered = false;
                    }
                }).Show(this);
        }

        /// <summary>
        /// Hides the dialog, deletes the 3D ship view and then tells the outer listener, if one is
        /// set.
        /// </summary>
        void ClosePressed()
        {
            IsRendered = false;
            shipView.Delete();
            if (onCloseOuter != null)
                onCloseOuter();
        }

        [Gui2Editor]
        public static void ShowShipShop()
        {
            Game.RegisterDialog(new ShipShop { IsRendered = true }, true);
        }

        public override bool IsBigWindow
        {
            get { return true; }
        }

        /// <summary>
        /// Hit testing includes the cubits and money widgets, which sit outside the dialog's own
        /// rectangle.
        /// </summary>
        public override bool Contains(float2 point)
        {
            return base.Contains(point) || this.getCubits.Contains(point) || this.money.Contains(point);
        }

        /// <summary>
        /// Scans the ship's slots for a paint slot whose system carries a paint card. Returns the
        /// first match, or false with paintSystem null.
        /// </summary>
        bool TryGetPaintSystem(HangarShip hangarShip, out ShipSystem paintSystem)
        {
            paintSystem = null;
            foreach (ShipSlot slot in hangarShip.Slots)
            {
                //find skin when exists
                if (slot.Card.SystemType == ShipSlotType.ship_paint)
                    if (slot.System != null && slot.System.PaintCard != null)
                    {
                        paintSystem = slot.System; return true;
                    }
            }
            return false;
        }
        /// <summary>
        /// Rebuilds every part of the dialog from selectedCard. It does nothing when no card is
        /// selected.
        /// </summary>
        public void UpdateShipList()
        {
            base.PeriodicUpdate();
            if (selectedCard == null)
                return;

            // This checks the previously selected ship before selectedShip is reassigned. If its
            // slots are not built yet, the refresh is retried when they are.
            if (selectedShip != null && !selectedShip.SlotsCreated)
            { //if notready rerequest
                selectedShip.SlotsCreated.AddHandler(UpdateShipList);
                return;
            }
            selectedShip = selectedCard.GetHangarShip;

            ShipSystem paintSystem;
            if (selectedShip != null && TryGetPaintSystem(selectedShip, out paintSystem))
            {
                // A painted ship shows the skin's prefab once the paint system loads. Otherwise
                // the world card's prefab name is used in lower case.
                paintSystem.IsLoaded.AddHandler(() => { shipView.SetPrefab(paintSystem.PaintCard.PrefabName); });
            }
            else
                shipView.SetPrefab(selectedCard.WorldCard.PrefabName.ToLower());

            shipView.SetShipBanner(selectedCard.HangarID);

            // An owned ship that can still upgrade compares its current card with the next card,
            // and the title reads "Current > Next". Without a next card, or when not owned, the
            // card is compared with itself.
            if (selectedShip != null)
            {
                if (selectedShip.Card.NextCard != null)
                {
                    shipStats.ShowDifference(selectedShip.Card, selectedShip.Card.NextCard);
                    labelTitle.Text = selectedShip.Card.ItemGUICard.Name + " > " + selectedShip.Card.NextCard.ItemGUICard.Name;
                    if (selectedCard.IsUpgraded) labelShipTitle.Text = selectedShip.Card.NextCard.ItemGUICard.Name;
                    else labelShipTitle.Text = selectedShip.Card.ItemGUICard.Name;
                }
                else
                {
                    shipStats.ShowDifference(selectedShip.Card, selectedShip.Card);
                    labelTitle.Text = selectedShip.Card.ItemGUICard.Name;
                    labelShipTitle.Text = selectedShip.Card.ItemGUICard.Name;
                }
            }
            else
            {
                shipStats.ShowDifference(selectedCard, selectedCard);
                labelTitle.Text = selectedCard.ItemGUICard.Name;
                labelShipTitle.Text = selectedCard.ItemGUICard.Name;
            }

            UpdateRequisitionButtonState();

            // Owned ships that are upgraded or are variants have nothing left to buy, so the cost
            // panel is hidden. Other owned ships show the upgrade price, and unowned ships show
            // the buy price.
            if (selectedCard.HaveShip)
            {
                if (selectedCard.IsUpgraded || selectedShip.IsVariant)
                {
                    costPanel.IsRendered = false;
                }
                else
                {
                    costPanel.CurrentExchange = GuiCostPanel.ExchangeType.UPGRADE;
                    costPanel.SetProperties(selectedCard, false);
                    costPanel.IsRendered = true;
                }

                // Offers "command" only for an owned ship that is not already the active ship.
                commandButton.IsRendered = selectedCard.GetHangarShip != Game.Me.ActiveShip;   
            }
            else
            {
                costPanel.CurrentExchange = GuiCostPanel.ExchangeType.BUY;
                costPanel.SetProperties(selectedCard, false);
                costPanel.IsRendered = true;
                commandButton.IsRendered = false;
            }

            UpdateShipVariantState();
        }

        /// <summary>
        /// Shows either the requisition/upgrade button or an error label, never both. An unowned
        /// ship checks the player level first, then its buy price. An owned ship that is neither
        /// upgraded nor a variant checks the discounted upgrade price. Any other ship shows
        /// neither.
        /// </summary>
        private void UpdateRequisitionButtonState()
        {
            if (selectedShip == null)
            {
                //not bought
                int reqLevel = selectedCard.RequiredPlayerLevel();
                if (Game.Me.Level < reqLevel)
                {
                    reqButton.IsRendered = false;
                    labelError.IsRendered = true;
                    labelError.Text = BsgoLocalization.Get("%$bgo.etc.ship_shop_info1%", reqLevel);
                    return;
                }

                if (selectedCard.ShopItemCard.BuyPrice.IsEnoughInHangar(selectedCard.ShopItemCard))
                {
                    reqButton.Text = "%$bgo.etc.ship_shop_requisition%";
                    reqButton.IsRendered = true;
                    labelError.IsRendered = false;
                }
                else
                {
                    reqButton.IsRendered = false;
                    labelError.IsRendered = true;
                    UpdateErrorText(selectedCard.ShopItemCard.BuyPrice);
                }
            }
            else if (!selectedShip.IsUpgraded && !selectedShip.IsVariant)
            {
                Price price = Shop.GetDiscountedShipUpgradePrice(selectedCard.ShopItemCard.UpgradePrice);
                if (price.IsEnoughInHangar())
                {
                    reqButton.Text = "%$bgo.etc.ship_shop_upgrade%";
                    reqButton.IsRendered = true;
                    labelError.IsRendered = false;
                }
                else
                {
                    reqButton.IsRendered = false;
                    labelError.IsRendered = true;
                    UpdateErrorText(selectedCard.ShopItemCard.UpgradePrice);
                }
            }
            else
            {
                reqButton.IsRendered = false;
                labelError.IsRendered = false;
            }
        }

        /// <summary>
        /// Lists each currency the hangar lacks, joined by the localized "and". For example,
        /// missing cubits and merits gives cubits + and + merits inside the "haven't enough" text.
        /// </summary>
        private void UpdateErrorText(Price price)
        {
            string error = string.Empty;

            if (!price.IsEnoughInHangar(ResourceType.Cubits, selectedCard.ShopItemCard))
            {
                error = BsgoLocalization.Get("%$bgo.etc.ship_shop_cubits%");
            }

            if (!price.IsEnoughInHangar(ResourceType.Tylium, selectedCard.ShopItemCard))
            {
                if (error != string.Empty)
                {
                    error += BsgoLocalization.Get("%$bgo.etc.ship_shop_and%");
                }

                error += BsgoLocalization.Get("%$bgo.etc.ship_shop_tylium%");
            }

            if (!price.IsEnoughInHangar(ResourceType.Token, selectedCard.ShopItemCard))
            {
                if (error != string.Empty)
                {
                    error += BsgoLocalization.Get("%$bgo.etc.ship_shop_and%");
                }

                error += BsgoLocalization.Get("%$bgo.etc.ship_shop_merits%");
            }

            labelError.Text = BsgoLocalization.Get("%$bgo.etc.ship_shop_havent_enough%", error);
        }

        /// <summary>
        /// The first call only creates the empty cache and returns -1. Later calls return the
        /// position of the entry whose parent hangar ID matches, or -1 when there is none.
        /// </summary>
        private int GetVariantIndex(uint hangarID)
        {
            if (variantImageList == null)
            {
                variantImageList = new List<VariantImage>(shipListCard.ShipCards.Length);
                for (int i = 0; i < variantImageList.Count; i++)
                    variantImageList[i] = new VariantImage((uint)int.MaxValue, (uint)shipVariants.Length);
                return -1;
            }

            for (int i = 0; i < variantImageList.Count; i++)
            {
                if (hangarID == variantImageList[i].parentHangarID)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Loads "GUI/InfoJournal/Ships/&lt;name&gt;_full", "_empty" or "_unavailable". If that is
        /// missing, it logs an error and tries a fallback. FULL falls back to the bare name, and
        /// EMPTY and UNAVAILABLE fall back to "_notbought". For example, EMPTY for "Human12" tries
        /// "Human12_empty", then "Human12_notbought". The result may still be null.
        /// </summary>
        Texture2D LoadVariantTexture(string imageName, ImageType imageType)
        {
            Texture2D retValue=null;
            string loadString = "GUI/InfoJournal/Ships/" + imageName;
            string loadStringBackup = loadString;
            switch (imageType)
            {
                case ImageType.FULL:
                    loadString += "_full";
                    loadStringBackup += string.Empty;
                    break;
                case ImageType.EMPTY:
                    loadString += "_empty";
                    loadStringBackup += "_notbought";
                    break;
                case ImageType.UNAVAILABLE:
                    loadString += "_unavailable";
                    loadStringBackup += "_notbought";
                    break;
                default:
                    break;
            }
            retValue = (Texture2D)Resources.Load(loadString);
            if ((UnityEngine.Object)retValue == null)
            {
                UnityEngine.Debug.LogError(loadString + " was not found.");
                retValue = (Texture2D)Resources.Load(loadStringBackup);
            }
            return retValue;
        }

        /// <summary>
        /// Skips cards without variants. Otherwise it loads and caches textures under the card's
        /// hangar ID, but only when GetVariantIndex finds no entry for that ID.
        /// </summary>
        void LoadCurrentShipImages()
        {
            if (selectedCard.VariantHangarIDs.Count == 0)
                return;

            uint hangarID = selectedCard.HangarID;
            variantListIndex = GetVariantIndex(hangarID);

            //didn't load these textures
            if (variantListIndex < 0)
            {
                // Texture names begin with "Human" for the Colonial faction and "Cylon" for any
                // other faction, followed by the variant hangar ID.
                string prefix = "Cylon";
                if (Game.Me.Faction == Faction.Colonial)
                    prefix = "Human";

                VariantImage newVariantImage = new VariantImage(hangarID, (uint)shipVariants.Length);
                for (int i = 0; i < shipVariants.Length; i++)
                {
                    if (i >= selectedCard.VariantHangarIDs.Count)
                        break;
                    Log.Add("Load variant hangar ID " + selectedCard.VariantHangarIDs[i]);
                    string loadString = prefix + selectedCard.VariantHangarIDs[i];
                    newVariantImage.fullImage[i] = LoadVariantTexture(loadString, ImageType.FULL);
                    newVariantImage.emptyImage[i] = LoadVariantTexture(loadString, ImageType.EMPTY);
                    newVariantImage.unavailableImage[i] = LoadVariantTexture(loadString, ImageType.UNAVAILABLE);

                    variantListIndex = variantImageList.Count;
                    variantImageList.Add(newVariantImage);
                }
            }
        }

        /// <summary>
        /// For each of the three slots, the variant texture is chosen by state. Full means the card
        /// is upgraded and the variant is owned. Empty means the card is upgraded but the variant
        /// is not owned. Unavailable means the card is not upgraded. A slot with no variant card is
        /// hidden.
        /// </summary>
        void UpdateShipVariantState()
        {
            LoadCurrentShipImages();

            for (int i = 0; i < shipVariants.Length; i++)
            {
                if (selectedCard.VariantHangarIDs.Count == 0)
                {
                    shipVariants[i].IsRendered = false;
                    continue;
                }

                if (variantImageList[variantListIndex].emptyImage == null)
                    continue;

                // The old center is saved so that resizing to the texture's size keeps the slot
                // centered on the same point.
                Vector2 centerPos = shipVariants[i].PositionCenter;
                ShipCard variantShipToBuy = shipListCard.GetVariantShipCard(selectedCard, (uint)i);
                Vector2 size = Vector2.zero;

                shipVariants[i].IsRendered = true;
                if (variantShipToBuy != null)
                {
                    shipVariants[i].IsRendered = true;
                    //has parent. is upgraded and has this ship
                    if (selectedCard.IsUpgraded && variantShipToBuy.GetHangarShip != null)
                    {
                        shipVariants[i].Texture = variantImageList[variantListIndex].fullImage[i];
                        size.x = variantImageList[variantListIndex].fullImage[i].width;
                        size.y = variantImageList[variantListIndex].fullImage[i].height;
                    }
                    else if (selectedCard.IsUpgraded)//has parent and can be bought
                    {
                        shipVariants[i].Texture = variantImageList[variantListIndex].emptyImage[i];
                        size.x = variantImageList[variantListIndex].emptyImage[i].width;
                        size.y = variantImageList[variantListIndex].emptyImage[i].height;
                    }
                    else//has parent, but is not enough to buy it
                    {
                        shipVariants[i].Texture = variantImageList[variantListIndex].unavailableImage[i];
                        size.x = variantImageList[variantListIndex].unavailableImage[i].width;
                        size.y = variantImageList[variantListIndex].unavailableImage[i].height;
                    }
                }
                else//doesn't have parent
                {
                    shipVariants[i].IsRendered = false;
                }

                if (shipVariants[i].IsRendered)
                    shipVariants[i].Size = size;
                shipVariants[i].PositionCenter = centerPos;
            }
        }

        /// <summary>
        /// Callback from the ship queue. sc becomes the shown card and actual the queue's actual
        /// card.
        /// </summary>
        void OnQueueSelect(ShipCard sc, ShipCard actual)
        {
            selectedCard = sc;
            actualCard = actual;

            UpdateShipList();
        }

        /// <summary>
        /// Each time the dialog opens, it requests current sales, reports that it is shown and
        /// refreshes.
        /// </summary>
        public override void OnShow()
        {
            base.OnShow();

            ShopProtocol.GetProtocol().RequestAllSales();

            FeedbackProtocol.GetProtocol().ReportUiElementShown(FeedbackProtocol.UiElementId.ShipShop);

            UpdateShipList();
        }

        public override void OnHide()
        {
            base.OnHide();
            FeedbackProtocol.GetProtocol().ReportUiElementHidden(FeedbackProtocol.UiElementId.ShipShop);
        }


        /// <summary>
        /// Asks for confirmation on the parent panel, then runs CommandPressed.
        /// </summary>
        void ShipQuickSelectFromShipShop()
        {
               // show dialog
            new AskBox("%$bgo.hangar.ask%", () => { CommandPressed();})
            .Show(Parent as GuiPanel);
        }

        /// <summary>
        /// Makes the selected owned ship active. Carriers are refused unless the current level
        /// passes IsCarrierSpawnLevel.
        /// </summary>
        void CommandPressed()
        {
            if (selectedShip != null && selectedCard != null)
            {
                if (selectedCard.ShipRoleDeprecated == ShipRoleDeprecated.Carrier && !IsCarrierSpawnLevel())
                {
                    new InfoBox("%$bgo.hangar.cannot_undock_carrier_from_outpost%").Show(this);
                    return;
                }

                HangarShip hangarShip = selectedCard.GetHangarShip;
                if (hangarShip != null)
                {
                    Game.Me.Hangar.SelectShip(hangarShip);
                }
            }
        }

        /// <summary>
        /// True only for the four server level IDs listed here.
        /// </summary>
        private bool IsCarrierSpawnLevel()
        {
            const uint memorialOfScarsLevel = 49;
            const uint memorialOfScarsUndercroftLevel = 50;
            const uint spacyPlaySpawnLevel = 0;
            const uint caprica1LevelId = 6;

            uint level = RoomLevel.GetLevel().ServerId;
            return level == spacyPlaySpawnLevel
                    || level == caprica1LevelId
                    || level == memorialOfScarsLevel
                    || level == memorialOfScarsUndercroftLevel;
        }
    }
}
