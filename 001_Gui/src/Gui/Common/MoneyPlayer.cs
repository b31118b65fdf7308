/*
 * Shows the player's currency amounts as a horizontal row of icon-and-number pairs. A constructor
 * builds the layout once, either cubits alone or all five resources, with fixed spacers between
 * them. PeriodicUpdate first fills icons and tooltips from catalogue cards and retries on later
 * calls until every card has loaded. After that, each call copies the current amounts from the
 * player's hold into the labels. SetDifferentValuesCubits lets a caller show another cubits
 * figure.
 */
namespace Gui.Common
{
    public class MoneyPlayer : QueueHorizontal
    {
        /// <summary>
        /// Set only once all five cards have loaded; until then every PeriodicUpdate call repeats
        /// the card setup.
        /// </summary>
        private bool imagesLoaded;
        private GuiImage imageCubits = new GuiImage();
        private GuiLabel cubits = new GuiLabel();

        private GuiImage imageThylium = new GuiImage();
        private GuiLabel tylium = new GuiLabel();

        private GuiImage imageTitanium = new GuiImage();
        private GuiLabel titanium = new GuiLabel();

        private GuiImage imageWater = new GuiImage();
        private GuiLabel water = new GuiLabel();

        private GuiImage imageTokens = new GuiImage();
        private GuiLabel tokens = new GuiLabel();

        /// <summary>
        /// Lays out only the cubits icon and label, with 5 units between them and a 10-unit gap
        /// after.
        /// </summary>
        public MoneyPlayer(bool showOnlyCubits)
        {
            this.ContainerAutoSize = true;

            AddChild(imageCubits, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(5));
            AddChild(cubits, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(10)); 
        }

        /// <summary>
        /// Lays out tokens, cubits, tylium, water and titanium in that order: each icon, 5 units of
        /// space, then its label, with a 10-unit gap between pairs and none after the last.
        /// </summary>
        public MoneyPlayer()
        {
            this.ContainerAutoSize = true;

            AddChild(imageTokens, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(5));
            AddChild(tokens, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(10));

            AddChild(imageCubits, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(5));
            AddChild(cubits, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(10));
            AddChild(imageThylium, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(5));
            AddChild(tylium, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(10));
            AddChild(imageWater, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(5));
            AddChild(water, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(10));
            AddChild(imageTitanium, Gui.Align.MiddleLeft);
            AddChild(new GuiSpaceX(5));
            AddChild(titanium, Gui.Align.MiddleLeft);
        }

        public override void PeriodicUpdate()
        {
            // Cards are fetched in order and the method returns at the first one not yet loaded,
            // so on that call no label text is set and base.PeriodicUpdate is skipped; earlier
            // cards are fetched and applied again next time.
            if (imagesLoaded == false)
            {
                GUICard cardTokens = Game.Catalogue.FetchCard(130920111, CardView.GUI) as GUICard;
                if (cardTokens.IsLoaded == false)
                {
                    return;
                }

                imageTokens.TexturePath = cardTokens.GUIIcon;
                imageTokens.SetTooltip(cardTokens.Description);
                tokens.SetTooltip(cardTokens.Description);

                GUICard cardCubits = Game.Catalogue.FetchCard(264733124u, CardView.GUI) as GUICard;
                if (cardCubits.IsLoaded == false)
                {
                    return;
                }
                imageCubits.TexturePath = cardCubits.GUIIcon;
                imageCubits.SetTooltip(cardCubits.Description);
                cubits.SetTooltip(cardCubits.Description);

                GUICard cardThylium = Game.Catalogue.FetchCard(215278030u, CardView.GUI) as GUICard;
                if (cardThylium.IsLoaded == false)
                {
                    return;
                }
                imageThylium.TexturePath = cardThylium.GUIIcon;
                imageThylium.SetTooltip(cardThylium.Description);
                tylium.SetTooltip(cardThylium.Description);

                GUICard cardTitanium = Game.Catalogue.FetchCard(207047790u, CardView.GUI) as GUICard;
                if (cardTitanium.IsLoaded == false)
                {
                    return;
                }
                imageTitanium.TexturePath = cardTitanium.GUIIcon;
                imageTitanium.SetTooltip(cardTitanium.Description);
                titanium.SetTooltip(cardTitanium.Description);

                GUICard cardWater = Game.Catalogue.FetchCard(130762195u, CardView.GUI) as GUICard;
                if (cardWater.IsLoaded == false)
                {
                    return;
                }
                imageWater.TexturePath = cardWater.GUIIcon;
                imageWater.SetTooltip(cardWater.Description);
                water.SetTooltip(cardWater.Description);

                imagesLoaded = true;
            }

            // Runs on every call after setup so the labels follow the hold; in the cubits-only
            // layout the other labels are still written but are not in the row.
            Hold hold = Game.Me.Hold;
            tokens.Text = hold.Token.ToString();
            cubits.Text = hold.Cubits.ToString();
            tylium.Text = hold.Tylium.ToString();
            titanium.Text = hold.Titanium.ToString();
            water.Text = hold.Water.ToString();

            base.PeriodicUpdate();
        }

        /// <summary>
        /// Once setup is done, the next PeriodicUpdate overwrites this text from the hold; with no
        /// argument it shows 0.
        /// </summary>
        public void SetDifferentValuesCubits(uint cubitsValue = 0)
        {
            this.cubits.Text = "" + cubitsValue;
        }
    }
}
