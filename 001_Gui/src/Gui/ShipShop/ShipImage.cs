/*
 * Shows a ship picture in the ship shop with two overlays: a sale banner pinned to the upper right
 * corner and a helmet icon. Both start hidden, and callers switch them on through SetSaleState and
 * IsHelmetRendered.
 */
using Gui.GameItem;
using UnityEngine;

namespace Gui.ShipShop
{
    public class ShipImage : GuiPanel
    {
        private readonly GuiImage saleImage;
        private readonly GuiImage helmet;

        public ShipImage()
        {
            Image = new GuiImageActive();
            AddChild(Image);
            saleImage = new GuiImage("GUI/Common/ShipSaleBanner");
            saleImage.Size = new Vector2(18.56f, 16f);
            AddChild(saleImage, Align.UpRight);
            helmet = new GuiImage("GUI/InfoJournal/helmet");
            // Shrinks the helmet to three quarters of the texture's own size.
            helmet.Size *= 0.75f;
            helmet.Parent = this;
            helmet.IsRendered = false;
            AddChild(helmet);
            SetSaleState(false);
            // The panel is mouse-transparent but still handles mouse input.
            MouseTransparent = true;
            HandleMouseInput = true;
        }

        public GuiImageActive Image { get; private set; }

        public void SetSaleState(bool onSale)
        {
            saleImage.IsRendered = onSale;
        }

        public bool IsHelmetRendered
        {
            get { return helmet.IsRendered; }
            set { helmet.IsRendered = value; }
        }

        public override void ForceReposition()
        {
            base.ForceReposition();
        }
    }
}
