/*
 * Shows one button whose text and press action depend on whether the player is in a tutorial.
 * SetupButton picks the label, one of the two shared dialog actions and the anchor offsets, and
 * OnPressed runs the chosen action. Both actions open a confirmation dialog and call Skip or
 * Abandon on the story protocol when the answer is Ok. The static openedBox is shared by every
 * instance and both actions, so a press returns early while it holds a box. Remove closes that box
 * with Cancel before destroying the button's game object.
 */
using System;
using UnityEngine;


	public class AbandonMissionButton : MonoBehaviour
	{
		public UILabel ButtonText;
		public UIWidget Anchor;
		
		private bool inTutorial;
		
		private static DialogBoxUi openedBox = null;

		public static System.Action SkipDialogAction = delegate() {
				if (openedBox != null) {
					return;
				}
				DialogBoxUi box = MessageBoxFactory.CreateDialogBox (BsgoCanvas.Windows);
				box.SetContent ((type) => {
					if (type == MessageBoxActionType.Ok) {
						StoryProtocol.GetProtocol().Skip();
					}
				}, "%$bgo.etc.abort_mission1%", "%$bgo.etc.abort_mission_confirm1%", "%$bgo.etc.abort_mission_confirm_ok1%", "%$bgo.etc.abort_mission_confirm_cancel1%");
				openedBox = box;
		};
		public static System.Action AbandonDialogAction = delegate() {
				if (openedBox != null) {
					return;
				}
				DialogBoxUi box = MessageBoxFactory.CreateDialogBox (BsgoCanvas.Windows);
				box.SetContent ((type) => {
					if (type == MessageBoxActionType.Ok) {
						StoryProtocol.GetProtocol().Abandon();
					}
				}, "%$bgo.etc.abandon_mission1%", "%$bgo.etc.abandon_mission_confirm1%", "%$bgo.etc.abort_mission_confirm_ok1%", "%$bgo.etc.abort_mission_confirm_cancel1%");
				openedBox = box;
		};
			                                                          
		
		/// <summary>
		/// Empty until SetupButton runs, so a press before setup does nothing.
		/// </summary>
		private System.Action buttonAction = delegate () {
		};
		
		public void SetupButton(bool inTutorial)
		{
			if(inTutorial)
			{
				this.ButtonText.text =
					Gui.BsgoLocalization.Get ("bgo.etc.skip_tutorial_button");
				this.buttonAction = SkipDialogAction;
				
				// The tutorial span runs from -333 to -127, a width of 206, the same as the -450
				// to -244 span below. Both branches use the same vertical offsets.
				Anchor.leftAnchor.absolute = -333;
				Anchor.rightAnchor.absolute = -127;
				
				Anchor.bottomAnchor.absolute = -38;
				Anchor.topAnchor.absolute = -64;

			}
			else
			{
				this.ButtonText.text =
					Gui.BsgoLocalization.Get("bgo.etc.abandon_mission_button");
				this.buttonAction = AbandonDialogAction;
				Anchor.leftAnchor.absolute = -450;
				Anchor.rightAnchor.absolute = -244;
				Anchor.bottomAnchor.absolute = -38;
				Anchor.topAnchor.absolute = -64;
			}
		}
		
		public void OnPressed()
		{
			this.buttonAction();
		}

		public void Remove() {
			if (openedBox != null) {
				openedBox.CloseWindow (MessageBoxActionType.Cancel);
			}
			Destroy(this.gameObject);
		}
	}
