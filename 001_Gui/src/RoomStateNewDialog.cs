/*
 * Runs the room side of an NPC dialog. Construction disables the camera detector, moves the camera
 * to the NPC's box, hides the chat, ticker and hub menu, starts the talk animation and fades.
 * OnAction answers a dialog choice by cancelling any arena invite, hiding the dialog and opening
 * the matching window, whose close handler later resumes the dialog. OnStopped reverses the camera
 * and animation changes. After the end fade it shows the GUI again and calls HandlerEndDialog.
 */
using System;
using Bigpoint.Core.Mvc;
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;
using Gui;
using Gui.Arena;
using UnityEngine;

public class RoomStateNewDialog : RoomState {

	private RoomLevel roomLevel;

	private DialogCharacterInfo charaterInfo;

	public dHandler HandlerEndDialog = null;

	public delegate void dHandler();

	public RoomStateNewDialog(RoomLevel level, GameObject npcObject) {
		roomLevel = level;

		CameraDetector camDetect = Camera.main.GetComponent<CameraDetector>();
		if(camDetect != null) {
			camDetect.IsActive = false;
		}

		charaterInfo = npcObject.GetComponent<DialogCharacterInfo>();
		// Throws when the NPC object has no DialogCharacterInfo, because the camera, animation and
		// Tyrol steps all go through it.
		if(charaterInfo == null) {
			throw new Exception("Character have no DialogCharacterInfo");
		}
		charaterInfo.ChangeCameraBox();

		Game.GUIManager.Find<GUIChatNew>().IsRendered = false;
		Game.Ticker.IsRendered = false;
		FacadeFactory.GetInstance().SendMessage(Message.GuiToggleHubMenuVisibility, false);

		charaterInfo.GetAnimantion().ToTalkMode();

		// Only the NPC named Tyrol gets extra effects, and its object must carry a TyrolEffects
		// component.
		if(charaterInfo.characterName.Equals("Tyrol")) {
			npcObject.GetComponent<TyrolEffects>().IsInTalk();
		}

		roomLevel.roomBlackFading.StartFading(OnFinishStartFading);
	}

	private void OnFinishStartFading() {
	}

	protected void OnFinishEndFading() {
		Game.GUIManager.Find<GUIChatNew>().IsRendered = true;
		Game.Ticker.IsRendered = true;
		FacadeFactory.GetInstance().SendMessage(Message.GuiToggleHubMenuVisibility, true);

		if(HandlerEndDialog != null) {
			HandlerEndDialog();
		}
	}

	/// <summary>
	/// Acts only while an arena state is set. The invite is closed through the protocol delegate
	/// when one exists; otherwise it requests a cancel and resets the state directly. The cancel
	/// window is shown in both cases.
	/// </summary>
	private void CloseArenaMatch() {
		if(Game.Me.Arena.State != ArenaState.None) {
			if(ArenaProtocol.GetProtocol().CloseArenaInvite != null) {
				ArenaProtocol.GetProtocol().CloseArenaInvite();
			} else {
				// when entering worlds this delegate is null. Close the window manually.
				ArenaProtocol.GetProtocol().RequestArenaInviteCancel();
				Game.Me.Arena.State = ArenaState.None;
				ArenaManager.Changed();
			}
			ArenaCancelWindow.Show();
		}
	}

	public void OnAction(DialogAction action) {
		Debug.Log("ROOM STATE DIALOG " + action);

		// Every action first cancels arena invites and hides the dialog, so each window opened
		// below must bring the dialog back through its close handler.
		CloseArenaMatch();

		FacadeFactory.GetInstance().SendMessage(Message.DialogToggleVisibility, false);


		switch(action) {
		case DialogAction.OpenShop:
			roomLevel.shopWindow.IsRendered = true;
			roomLevel.shopWindow.HandlerClose = OnCloseShop;
			break;
		case DialogAction.OpenRepair:
			roomLevel.repairGui.IsRendered = true;
			roomLevel.repairGui.HandlerClose = OnCloseRepairWindow;
			break;
		case DialogAction.SelectShip:
			roomLevel.hangarWindow.IsRendered = true;
			roomLevel.hangarWindow.DeselectAllShipVariants();
			roomLevel.hangarWindow.HandlerClose = OnCloseHangarWindow;
			break;
		case DialogAction.BuyShip:
			roomLevel.shipShop.IsRendered = true;
			roomLevel.shipShop.OnCloseOuter = OnCloseShipShop;
			break;
		case DialogAction.CustomizeShip:
			roomLevel.shipCustomizationWindow.IsRendered = true;
			Game.InputDispatcher.Focused = roomLevel.shipCustomizationWindow;
			roomLevel.shipCustomizationWindow.HandlerClose = OnCloseShipCustomization;
			break;
		case DialogAction.PlayWoF:
			FacadeFactory.GetInstance().SendMessage(Message.ShowWofWindowWithDialogHandling);
			break;
		case DialogAction.OpenFriendInvite:
			roomLevel.characterStatusWindow.OpenFriendInvite();
			roomLevel.characterStatusWindow.HandlerClose = ContinueDialog;
			roomLevel.characterStatusWindow.HandlerClose = OnCloseCharacterStatus;
			break;
		// Any other action leaves the dialog hidden without opening a window.
		default:
			break;
		}
	}

	/// <summary>
	/// Shared by the close handlers: it shows the dialog again and sends an advance so the
	/// conversation moves on from the chosen option.
	/// </summary>
	protected void ContinueDialog() {
		FacadeFactory.GetInstance().SendMessage(Message.DialogToggleVisibility, true);
		FacadeFactory.GetInstance().SendMessage(Message.DialogAdvance);
	}

	/// <summary>
	/// Called when the dialog ends. The Tyrol effects return after a delay, and the hidden GUI
	/// reappears only once the end fade reaches OnFinishEndFading.
	/// </summary>
	public void OnStopped() {
		CameraDetector camDetect = Camera.main.GetComponent<CameraDetector>();
		if(camDetect != null) {
			camDetect.IsActive = true;
		}

		charaterInfo.ChangeCameraBoxToInit();
		charaterInfo.GetAnimantion().ToIdleMode();
		if(charaterInfo.characterName.Equals("Tyrol")) {
			charaterInfo.gameObject.GetComponent<TyrolEffects>().DelayIsNotInTalk();
		}

		roomLevel.roomBlackFading.StartFading(OnFinishEndFading);
	}

	/// <summary>
	/// Hides the shop and clears its close handler before resuming, so a later close of the shop
	/// does not resume the dialog a second time.
	/// </summary>
	protected void OnCloseShop() {
		roomLevel.shopWindow.IsRendered = false;
		roomLevel.shopWindow.HandlerClose = null;
		ContinueDialog();
	}

	public void OnCloseHangarWindow() {
		roomLevel.hangarWindow.IsRendered = false;
		roomLevel.hangarWindow.HandlerClose = null;
		roomLevel.hangarWindow.CloseVariantWindow();
		ContinueDialog();
	}

	protected void OnCloseRepairWindow() {
		roomLevel.repairGui.IsRendered = false;
		// The repair window keeps a handler that only hides the window, so a later close does not
		// resume the dialog.
		roomLevel.repairGui.HandlerClose = () => {
			roomLevel.repairGui.IsRendered = false;
		};
		ContinueDialog();
	}

	protected void OnCloseShipShop() {
		roomLevel.shipShop.IsRendered = false;
		roomLevel.shipShop.OnCloseOuter = null;
		ContinueDialog();
	}

	protected void OnCloseShipCustomization() {
		roomLevel.shipCustomizationWindow.IsRendered = false;
		roomLevel.shipCustomizationWindow.HandlerClose = null;
		ContinueDialog();
	}

	protected void OnCloseCharacterStatus() {
		roomLevel.characterStatusWindow.IsRendered = false;
		roomLevel.characterStatusWindow.HandlerClose = null;
		ContinueDialog();
	}
}
