/*
 * Modal dialog asking to scrap a ship, with four elements stacked top to bottom: a message naming
 * the ship, an empty label, a live tylium count and a scrap button. SPACING works as a running
 * vertical cursor. The dialog's final height is where the cursor ends, and its width is that
 * height plus 60.
 */
namespace Gui.DamageWindow
{
    using Gui;
    using UnityEngine;

    public class ScrapDialog : GuiModalDialog
    {
        private readonly GuiLabel textTyliumTotal;
        protected GuiButton scrapButton;

        public ScrapDialog(HangarShip system)
        {
            float SPACING=20f;
            float HALF_SPACING=10f;
            GuiLabel label1 = new GuiLabel(BsgoLocalization.Get("%$bgo.etc.dw_scrap_info%", new object[] { system.GUICard.Name }), Options.FontBGM_BT, 20);
            this.AddChild(label1);
            label1.Align = Align.UpCenter;
            label1.PositionY = SPACING;
            label1.Alignment = TextAnchor.UpperCenter;
            label1.WordWrap = true;
            label1.Size = new Vector2(280f, 120f);
	        // Each element advances the cursor by its height plus 10; the first label sits at 20
	        // and is 120 tall, so it moves the cursor to 150.
	        SPACING += label1.Size.y + HALF_SPACING;

            GuiLabel label2 = new GuiLabel(Options.FontBGM_BT, 20);
            this.AddChild(label2);
            label2.Align = Align.UpCenter;
            label2.PositionY = SPACING;
	        SPACING += label2.Size.y + HALF_SPACING;

            this.textTyliumTotal = new GuiLabel(Options.FontBGM_BT, 12);
            this.AddChild(this.textTyliumTotal);
            this.textTyliumTotal.Align = Align.UpCenter;
            this.textTyliumTotal.PositionY = SPACING;
        	// A double gap of 20 separates the tylium line from the button.
        	SPACING += textTyliumTotal.Size.y + HALF_SPACING*2;

            this.scrapButton = new GuiButton("%$bgo.etc.scrap_and_replace%");
            this.scrapButton.Font = Options.FontBGM_BT;
            this.scrapButton.FontSize = 16;
		    this.scrapButton.Pressed = new AnonymousDelegate( () => {
                    // Scraps the player's active ship by its ServerID and closes at once, without
                    // waiting for a reply.
                    PlayerProtocol.GetProtocol().ScrapShip(Game.Me.ActiveShip.ServerID);
                    this.Close();
            } );
            this.AddChild(this.scrapButton);
            this.scrapButton.Align = Align.UpCenter;
            this.scrapButton.PositionY = SPACING;
            this.scrapButton.Size = new Vector2(240,40);
        	SPACING += scrapButton.Size.y + HALF_SPACING;

            this.Align = Align.MiddleCenter;
            this.Size = new Vector2(SPACING+60, SPACING);
        }

        public override void Update()
        {
            base.Update();
            // Refreshed on every update so the count follows the hold.
            this.textTyliumTotal.Text = Game.Me.Hold.Tylium.ToString() + " %$bgo.etc.tylium_available%";
        }
    }
}
