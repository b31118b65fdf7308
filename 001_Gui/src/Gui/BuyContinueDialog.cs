/*
 * Shows a modal offer to continue the story for a cubit price, which closes itself through the
 * decline path when its countdown bar runs out. The constructor loads the layout, then builds the
 * countdown, then wires the buttons, and only then starts the timer. Closing the dialog, letting
 * the timer expire and pressing decline all go through the decline button's handler.
 */
using UnityEngine;
using Gui;

namespace Gui
{
	class BuyContinueDialog : GuiDialog
	{
		private const float TIME_TO_CLOSE = 1000.0f;
		public BuyContinueDialog(uint cubitPrice)
		{
			Gui2Loader.Load (this, "GUI/BuyContinueDialog_layout.txt");
			GuiLabel theText = Find<GuiLabel>("text");
			theText.Text = BsgoLocalization.Get("%$bgo.buycontinue.do_you_want%", cubitPrice);
			
			// The handler reads the decline button's Pressed delegate only when the countdown
			// fires, so it runs the lambda assigned further down.
			var guiTimeBarTrigger = new BridgeGUIToGui2GUIPanel (new GUIDoubleCountdownNew () {
				TimeToTick = TIME_TO_CLOSE,
				Handler = () => Find<GuiButton>("decline").Pressed()
			});
			guiTimeBarTrigger.Align = Gui.Align.MiddleCenter;
			
			AddChild (guiTimeBarTrigger, new Vector2 (0, -20));
			
			GuiButton accept = Find<GuiButton>("accept");
			accept.Pressed = () =>
			{
				// When the price is too high, the can't-buy window opens and this dialog stays
				// registered, so the countdown keeps running.
				if(cubitPrice > Game.Me.Hold.Cubits)
				{
					GuiShopCantBuyWindow ni = new GuiShopCantBuyWindow ();
					ni.Align = Gui.Align.MiddleCenter;
					Game.GUIManager.AddPanel (ni);
				}
				else
				{
					StoryProtocol.GetProtocol().Continue();
					Game.UnregisterDialog (this);
				}
			};
			
			Find<GuiButton>("decline").Pressed = () => {
				Game.UnregisterDialog (this);
				StoryProtocol.GetProtocol().Decline();
			};
			// Closing counts as declining, so the story protocol always gets an answer.
			OnClose = () => Find<GuiButton>("decline").Pressed();
			// This call must come after AddChild, because StartTick finds the countdown by
			// searching the children.
			StartTick ();
		}

		
		[Gui2Editor]
		public void StartTick()
		{
			(Find<BridgeGUIToGui2GUIPanel>().Panel as GUIDoubleCountdownNew).Start();
		}
		
		
		[Gui2Editor]
		public static void ShowInstance()
		{
			// A price of uint.MaxValue means accepting opens the can't-buy window unless the hold
			// has at least that many cubits.
			Game.RegisterDialog (new BuyContinueDialog(uint.MaxValue), true);
		}
    }
}
