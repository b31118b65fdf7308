using UnityEngine;

namespace Gui.CharacterStatus.InflightShop
{
    /// <summary>
    /// One entry of the hold (or the locker) as the in-flight windows list it: the item at a
    /// position of the list, with buttons to use an augment and to scrap (sell) the item.
    /// </summary>
    public class SlotHold : GuiPanel
    {
        private readonly int index;
        private readonly GuiAtlasImage image = new GuiAtlasImage();
        private readonly GuiLabel nameLabel = new GuiLabel(Options.FontBGM_BT, 14);
        private readonly GuiLabel countLabel = new GuiLabel(Options.FontBGM_BT, 12);
        protected readonly GuiButton augmentButton;
        protected readonly GuiButton recycleButton;

        public SlotHold(int index)
        {
            this.index = index;
            Size = new Vector2(300f, 80f);
            AddChild(image, Align.UpLeft, new Vector2(5f, 5f));
            nameLabel.WordWrap = true;
            nameLabel.SizeX = 160f;
            AddChild(nameLabel, Align.UpLeft, new Vector2(55f, 5f));
            AddChild(countLabel, Align.UpLeft, new Vector2(55f, 45f));

            augmentButton = new GuiButton("%$bgo.inflight_shop.use_augment%");
            augmentButton.Pressed = delegate
            {
                ItemCountable augment = Slot as ItemCountable;
                if (augment != null)
                {
                    augment.Use();
                }
            };
            AddChild(augmentButton, Align.UpRight, new Vector2(-5f, 5f));

            recycleButton = new GuiButton("%$bgo.inflight_shop.recycle%");
            recycleButton.Pressed = delegate
            {
                ShipItem item = Slot;
                if (item != null && item.ShopItemCard.CanBeSold && Shop.Local != null)
                {
                    item.MoveTo(Shop.Local);
                }
            };
            augmentButton.Size = recycleButton.Size;
            AddChild(recycleButton, Align.UpRight, new Vector2(-5f, 28f));
        }

        // The list this entry shows a position of; the hold unless set (the repair window's locker).
        public ItemList Items;

        // The item at this entry's position of its list, or null past its end.
        public ShipItem Slot
        {
            get
            {
                ItemList items = Items ?? Game.Me.Hold;
                return index < items.Count ? items[index] : null;
            }
        }

        public override void PeriodicUpdate()
        {
            base.PeriodicUpdate();
            ShipItem item = Slot;
            bool loaded = item != null && item.IsLoaded;
            image.IsRendered = loaded;
            nameLabel.IsRendered = loaded;
            image.GuiCard = loaded ? item.ItemGUICard : null;
            nameLabel.Text = loaded ? item.ItemGUICard.Name : string.Empty;
            ItemCountable countable = item as ItemCountable;
            countLabel.Text = loaded && countable != null ? countable.Count.ToString() : string.Empty;
            augmentButton.IsRendered = loaded && countable != null && countable.Card.IsAugment;
            recycleButton.IsRendered = loaded && item.ShopItemCard.CanBeSold;
        }

        // Scrolling moves the entry under a still mouse, so the buttons drop their hover state.
        public virtual void OnScroll()
        {
            float2 pos = MouseSetup.MousePositionGui;
            augmentButton.MouseLeave(pos, pos);
            recycleButton.MouseLeave(pos, pos);
        }
    }
}
