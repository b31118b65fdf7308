/*
 * Shows the player's owned ships as a grid of tiles, rebuilt in PeriodicUpdate, which the child
 * Timer calls every half second. Clicking a tile runs Select, which marks that tile, drops any
 * variant pick and fills the variant window with buttons for that ship's owned variants. Pressing
 * a variant button stores that variant. The command button then asks the hangar to make the stored
 * variant active or, if there is none, the selected tile's ship.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gui.Hangar
{
    /// <summary>
    /// The station's hangar: the player's ships by tile. A tile is picked, optionally one of its
    /// variants in the variant window, and the command button makes that ship the active one.
    /// </summary>
    public class HangarWindow : GuiPanel
    {
        /// <summary>
        /// Tiles are 120 wide and 100 high, so the ship panel is 4 × 120 = 480 wide and a fifth
        /// ship starts a second row.
        /// </summary>
        private const int Columns = 4;

        public AnonymousDelegate HandlerClose;

        private readonly GuiPanel shipPanel = new GuiPanel();
        private readonly GuiPanel variantWindow = new GuiPanel();
        private readonly List<ShipIcon> icons = new List<ShipIcon>();
        private ShipIcon selected;
        private ShipCard selectedVariant;
        /// <summary>
        /// The owned-ship count the tiles were last built for. -1 matches no count, so the first
        /// update with loaded cards and an active ship builds the tiles.
        /// </summary>
        private int builtForShips = -1;

        public HangarWindow()
        {
            Align = Align.MiddleCenter;
            Size = new Vector2(520f, 420f);
            GuiImage back = new GuiImage(ResourceLoader.Load<Texture2D>("GUI/InfoJournal/friendsbackground"));
            back.NineSliceEdge = new GuiElementPadding(new Rect(5, 5, 5, 5));
            back.Size = Size;
            AddChild(back);

            GuiLabel title = new GuiLabel("%$bgo.hangar.title%", Options.FontBGM_BT, 17);
            AddChild(title, Align.UpCenter, new Vector2(0f, 10f));

            shipPanel.Size = new Vector2(Columns * 120f, 300f);
            AddChild(shipPanel, Align.UpCenter, new Vector2(0f, 40f));

            variantWindow.Size = new Vector2(120f, 40f);
            variantWindow.IsRendered = false;
            AddChild(variantWindow, Align.DownLeft, new Vector2(20f, -20f));

            GuiButton command = new GuiButton("%$bgo.hangar.command%");
            command.Pressed = CommandSelected;
            AddChild(command, Align.DownCenter, new Vector2(0f, -15f));

            GuiButton close = new GuiButton("%$bgo.common.close%");
            close.Pressed = delegate
            {
                if (HandlerClose != null)
                {
                    HandlerClose();
                }
            };
            AddChild(close, Align.DownRight, new Vector2(-15f, -15f));
            // With no handler, the timer calls this panel's PeriodicUpdate every 0.5 seconds,
            // including while the window is hidden.
            AddChild(new Timer(0.5f));
            IsRendered = false;
        }

        // The chosen variant if one is picked, else the chosen tile's ship.
        private void CommandSelected()
        {
            ShipCard card = selectedVariant ?? (selected != null ? selected.Card : null);
            HangarShip ship = card != null ? card.GetHangarShip : null;
            // Nothing is sent when no ship is chosen or when the chosen ship is already the active
            // one.
            if (ship != null && ship != Game.Me.ActiveShip)
            {
                Game.Me.Hangar.SelectShip(ship);
            }
        }

        private void Select(ShipIcon icon)
        {
            selected = icon;
            foreach (ShipIcon other in icons)
            {
                other.IsSelected = other == icon;
            }
            // A variant picked under the previous tile is cleared, so the command falls back to
            // the new tile's ship until one of its variants is pressed.
            DeselectAllShipVariants();
            ShowVariants(icon);
        }

        // Only variants the player owns can be picked.
        private void ShowVariants(ShipIcon icon)
        {
            variantWindow.RemoveAll();
            ShipListCard shipList = StaticCards.Instance.ShipListCard;
            for (int i = 0; i < icon.variantIcons.Length; i++)
            {
                // Variant number i matches entry i of the tile's variantIcons. A missing or
                // unowned variant is skipped but keeps its slot, because buttons sit at x = 10 + i
                // × 30; for example, 10 and 70 when variants 0 and 2 are owned.
                ShipCard variant = shipList.GetVariantShipCard(icon.Card, (uint)i);
                if (variant == null || !variant.HaveShip)
                {
                    continue;
                }
                GuiButton button = icon.variantIcons[i];
                // variant and button are declared inside the loop, so each handler keeps its own
                // pair.
                button.Pressed = delegate
                {
                    DeselectAllShipVariants();
                    selectedVariant = variant;
                    button.IsPressedManual = true;
                };
                variantWindow.AddChild(button, new Vector2(10f + i * 30f, 10f));
            }
            // The window stays hidden when the ship has no owned variants.
            variantWindow.IsRendered = variantWindow.Children.Count > 0;
        }

        public void DeselectAllShipVariants()
        {
            selectedVariant = null;
            foreach (ShipIcon icon in icons)
            {
                foreach (GuiButton button in icon.variantIcons)
                {
                    button.IsPressedManual = false;
                }
            }
        }

        public void CloseVariantWindow()
        {
            variantWindow.IsRendered = false;
        }

        // The tiles are built again whenever the number of owned ships changes.
        public override void PeriodicUpdate()
        {
            base.PeriodicUpdate();
            ShipListCard shipList = StaticCards.Instance.ShipListCard;
            // A rebuild is keyed on the owned-ship count alone, not on which ships are owned.
            if (!shipList.IsLoaded || Game.Me.ActiveShip == null || Game.Me.Hangar.ShipCount == builtForShips)
            {
                return;
            }
            builtForShips = Game.Me.Hangar.ShipCount;
            shipPanel.RemoveAll();
            icons.Clear();
            selected = null;
            CloseVariantWindow();
            foreach (ShipCard card in shipList.ShipCards)
            {
                // Cards that are not owned or that have a parent get no tile; those variants are
                // reached through their parent's tile instead.
                if (!card.HaveShip || card.HasParent)
                {
                    continue;
                }
                ShipIcon icon = new ShipIcon(Game.Me.Faction, card, true, card.GetHangarShip.IsUpgraded, Game.Me.ActiveShip.Card, true);
                icon.OnSelected = Select;
                // icons.Count is the new tile's index before it is added. For example, the sixth
                // tile (index 5) goes to column 1, row 1, at (120, 100).
                icon.Position = new Vector2(icons.Count % Columns * 120f, icons.Count / Columns * 100f);
                icons.Add(icon);
                shipPanel.AddChild(icon);
            }
        }
    }
}
