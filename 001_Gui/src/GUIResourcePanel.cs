/*
 * Shows the player's hold amounts of five resources as one row of icon and label pairs. The
 * constructor builds each icon and label from a loaded layout, fetches the matching GUI card, and
 * attaches tooltips once that card has loaded. UpdateData runs at construction and on every
 * Update. It rewrites the label texts from Game.Me.Hold, reloads the icon textures, resizes the
 * panel with RecalcSize, then places each element to the right of the one before. The order of
 * text, sizing, placement and absolute coordinates matters, because each step reads widths set by
 * the step before it.
 */
using UnityEngine;

    public class GUIResourcePanel : GUIPanel {
        /// <summary>
        /// Gap between each icon, its label and the next icon. RecalcSize and the placement chain
        /// must use the same value, or the row will not match the panel width.
        /// </summary>
        private const float SPACE = 3;

        private GUIImageNew tokenImage;
        private GUIImageNew cubitsImage;
        private GUIImageNew tyliumImage;
        private GUIImageNew waterImage;
        private GUIImageNew titaniumImage;

        private GUILabelNew tokenLabel;
        private GUILabelNew cubitsLabel;
        private GUILabelNew tyliumLabel;
        private GUILabelNew waterLabel;
        private GUILabelNew titaniumLabel;

        public GUIResourcePanel(SmartRect parent) : base(parent) {
            IsRendered = true;
            IsUpdated = true;

            var layout = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/gui_resources_panel_layout");

            // Every resource follows the same pattern. Fetch its GUI card by id, create the icon
            // and label from the layout, and register both as child panels. The tooltips wait for
            // the card's IsLoaded event, because they need the card data.
            var tokenGui = Game.Catalogue.FetchCard(130920111, CardView.GUI) as GUICard;
            tokenImage = (layout["cubits_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
            AddPanel(tokenImage);
            tokenLabel = (layout["cubits_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
            AddPanel(tokenLabel);
            tokenGui.IsLoaded.AddHandler(() => {
                tokenImage.SetTooltip(tokenGui);
                tokenLabel.SetTooltip(tokenGui);
            });

            var cubitGui = Game.Catalogue.FetchCard(264733124, CardView.GUI) as GUICard;
            cubitsImage = (layout["cubits_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
            AddPanel(cubitsImage);
            cubitsLabel = (layout["cubits_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
            AddPanel(cubitsLabel);
            cubitGui.IsLoaded.AddHandler(() => {
                cubitsImage.SetTooltip(cubitGui);
                cubitsLabel.SetTooltip(cubitGui);
            });

            var tyliumGui = Game.Catalogue.FetchCard(215278030, CardView.GUI) as GUICard;
            tyliumImage = (layout["tylium_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
            AddPanel(tyliumImage);
            tyliumLabel = (layout["tylium_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
            AddPanel(tyliumLabel);
            tyliumGui.IsLoaded.AddHandler(() => {
                tyliumImage.SetTooltip(tyliumGui);
                tyliumLabel.SetTooltip(tyliumGui);
            });

            var waterGui = Game.Catalogue.FetchCard(130762195, CardView.GUI) as GUICard;
            waterImage = (layout["water_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
            AddPanel(waterImage);
            waterLabel = (layout["water_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
            AddPanel(waterLabel);
            waterGui.IsLoaded.AddHandler(() => {
                waterImage.SetTooltip(waterGui);
                waterLabel.SetTooltip(waterGui);
            });

            var titaniumGui = Game.Catalogue.FetchCard(207047790, CardView.GUI) as GUICard;
            titaniumImage = (layout["titanium_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
            AddPanel(titaniumImage);
            titaniumLabel = (layout["titanium_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
            AddPanel(titaniumLabel);
            titaniumGui.IsLoaded.AddHandler(() => {
                titaniumImage.SetTooltip(titaniumGui);
                titaniumLabel.SetTooltip(titaniumGui);
            });

            // Filled once here so the labels and layout are already valid before the first Update
            // call.
            UpdateData();
        }

        public override void Update() {
            UpdateData();
            base.Update();
        }

        /// <summary>
        /// Runs every frame through Update, so all five card lookups and texture loads repeat each
        /// frame. Inside a level, ResourceLoader returns them from its cache.
        /// </summary>
        protected void UpdateData() {
            tokenLabel.Text = Game.Me.Hold.Token.ToString();
            cubitsLabel.Text = Game.Me.Hold.Cubits.ToString();
            tyliumLabel.Text = Game.Me.Hold.Tylium.ToString();
            waterLabel.Text = Game.Me.Hold.Water.ToString();
            titaniumLabel.Text = Game.Me.Hold.Titanium.ToString();

            // Labels are resized to their new text before RecalcSize sums their widths. A count
            // going from 99 to 100 widens its label and shifts every pair to its right.
            tokenLabel.MakeCenteredRect();
            cubitsLabel.MakeCenteredRect();
            tyliumLabel.MakeCenteredRect();
            waterLabel.MakeCenteredRect();
            titaniumLabel.MakeCenteredRect();

            // If any lookup or load throws, the remaining textures keep their old values and the
            // exception is swallowed. Sizing and placement below still run with the current sizes.
            try {
                var texture = ResourceLoader.Load<Texture2D>((Game.Catalogue.FetchCard(130920111, CardView.GUI) as GUICard).GUIIcon);
                tokenImage.Texture = texture;
                // Only the token icon takes its size from its texture. The other four keep the
                // size they got from the layout.
                tokenImage.Size = new float2(texture.width, texture.height);

            cubitsImage.Texture = ResourceLoader.Load<Texture2D>((Game.Catalogue.FetchCard(264733124, CardView.GUI) as GUICard).GUIIcon);
            tyliumImage.Texture = ResourceLoader.Load<Texture2D>((Game.Catalogue.FetchCard(215278030, CardView.GUI) as GUICard).GUIIcon);
            waterImage.Texture = ResourceLoader.Load<Texture2D>((Game.Catalogue.FetchCard(130762195, CardView.GUI) as GUICard).GUIIcon);
            titaniumImage.Texture = ResourceLoader.Load<Texture2D>((Game.Catalogue.FetchCard(207047790, CardView.GUI) as GUICard).GUIIcon);
            } catch (System.Exception) {
                // Sigh! Something went wrong with the Resources.Load...
            }
            RecalcSize();
            // Puts the first icon at the panel's left edge: x = -root.Width / 2 plus half an icon
            // width, taken from the cubits icon. With a 280-wide panel and 20-wide icons this
            // gives -140 + 10 = -130.
            tokenImage.Position = new float2(-root.Width / 2 + cubitsImage.SmartRect.Width / 2, 0);
            // Each element is placed after the one before it, so this chain must run in row order.
            tokenLabel.PlaceRightOf(tokenImage, SPACE);
            cubitsImage.PlaceRightOf(tokenLabel, SPACE);
            cubitsLabel.PlaceRightOf(cubitsImage, SPACE);
            tyliumImage.PlaceRightOf(cubitsLabel, SPACE);
            tyliumLabel.PlaceRightOf(tyliumImage, SPACE);
            waterImage.PlaceRightOf(tyliumLabel, SPACE);
            waterLabel.PlaceRightOf(waterImage, SPACE);
            titaniumImage.PlaceRightOf(waterLabel, SPACE);
            titaniumLabel.PlaceRightOf(titaniumImage, SPACE);

            // Needed after moving the children, so their absolute coordinates match the new
            // positions and panel size.
            RecalculateAbsCoords();
        }

        protected void RecalcSize() {
            // Sums every icon and label width plus one SPACE after each, ten gaps in all. With
            // 20-wide icons and 30-wide labels, each pair adds 20 + 3 + 30 + 3 = 56, for a total
            // of 280.
            float width = tokenImage.SmartRect.Width + SPACE + tokenLabel.SmartRect.Width + SPACE;
            width += cubitsImage.SmartRect.Width + SPACE + cubitsLabel.SmartRect.Width + SPACE;
            width += tyliumImage.SmartRect.Width + SPACE + tyliumLabel.SmartRect.Width + SPACE;
            width += waterImage.SmartRect.Width + SPACE + waterLabel.SmartRect.Width + SPACE;
            width += titaniumImage.SmartRect.Width + SPACE + titaniumLabel.SmartRect.Width + SPACE;

            root.Width = width;
            // The height is taken from the token icon alone.
            root.Height = tokenImage.SmartRect.Height;
        }
    }
