/*
 * Connects the dialog screen to the message bus and the dialog protocol. Replies such as NPC
 * remarks, answer lists, actions and stop arrive as messages and are passed to the DialogManager
 * or to the registered IDialog. The manager's own DialogClickedIndex and DialogAdvance messages
 * come back here and become Say and Advance calls on the protocol. UiCreated must build the view
 * before any dialog message arrives, because the other branches use dialogManager. Registering a
 * dialog switches game input off, and stopping or toggling visibility switches it back on.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogMediator : View<Message>
{
	public new const string NAME = "DialogMediator";

	private DialogManager dialogManager;

	private DialogProtocol dialogProtocol;

	/// <summary>
	/// Conversation partner supplied by DialogRegister; DialogReplyAction hands it the actions.
	/// </summary>
	private IDialog dialog;

	public DialogMediator()
		: base("DialogMediator")
	{
	}

	/// <summary>
	/// Every message listed here has a case in ReceiveMessage; anything else that reaches it is
	/// logged as unexpected.
	/// </summary>
	public override void OnAfterAttach()
	{
		AddMessageInterest(Message.UiCreated);
		AddMessageInterest(Message.DialogRegister);
		AddMessageInterest(Message.DialogReplyAction);
		AddMessageInterest(Message.DialogReplyStopped);
		AddMessageInterest(Message.DialogReplyPcRemarks);
		AddMessageInterest(Message.DialogReplyNpcRemark);
		AddMessageInterest(Message.DialogClickedIndex);
		AddMessageInterest(Message.DialogAdvance);
		AddMessageInterest(Message.DialogToggleVisibility);
		AddMessageInterest(Message.DialogStop);
		AddMessageInterest(Message.LoadNewLevel);
	}

	public override void ReceiveMessage(IMessage<Message> message)
	{
		switch (message.Id)
		{
		case Message.UiCreated:
			CreateView();
			break;
		case Message.DialogRegister:
			// Makes sure a dialog protocol is registered before the view is shown.
			dialogProtocol = GetDialogProtocoll();
			dialog = (IDialog)message.Data;
			NGUITools.SetActive(dialogManager.gameObject, true);
			dialogManager.NpcName = dialog.NpcName();
			// Game input is switched off while the conversation has focus.
			OwnerFacade.SendMessage(Message.ToggleInputActive, false);
			break;
		case Message.DialogReplyAction:
		{
			// The data arrives as a boxed int and is unboxed before the enum cast.
			DialogAction action = (DialogAction)(int)message.Data;
			dialog.ReceiveAction(action);
			break;
		}
		case Message.DialogReplyStopped:
		{
			NGUITools.SetActive(dialogManager.gameObject, false);
			// The protocol is unregistered and the field cleared; the next GetDialogProtocoll call
			// registers a fresh one.
			Game.ProtocolManager.UnregisterProtocol(dialogProtocol);
			dialogProtocol = null;
			// Expects the current room state to be a RoomStateNewDialog; any other type makes this
			// cast throw.
			RoomStateNewDialog roomStateNewDialog = (RoomStateNewDialog)RoomLevel.GetLevel().RoomState;
			roomStateNewDialog.OnStopped();
			dialogManager.OnStopDialog();
			OwnerFacade.SendMessage(Message.ToggleInputActive, true);
			break;
		}
		case Message.DialogReplyPcRemarks:
		{
			List<Remark> pcMark = (List<Remark>)message.Data;
			dialogManager.ShowPcMark(pcMark);
			break;
		}
		case Message.DialogReplyNpcRemark:
		{
			Remark npcMark = (Remark)message.Data;
			dialogManager.ShowNpcMark(npcMark);
			break;
		}
		// These two messages come from DialogManager and carry a player choice or advance on to
		// the protocol.
		case Message.DialogClickedIndex:
			GetDialogProtocoll().Say((int)message.Data);
			break;
		case Message.DialogAdvance:
			GetDialogProtocoll().Advance();
			break;
		case Message.LoadNewLevel:
			NGUITools.SetActive(dialogManager.gameObject, false);
			break;
		case Message.DialogStop:
			GetDialogProtocoll().Stop();
			break;
		case Message.DialogToggleVisibility:
			// Flips visibility; input is switched on whichever way the flip goes.
			NGUITools.SetActive(dialogManager.gameObject, !dialogManager.gameObject.activeInHierarchy);
			OwnerFacade.SendMessage(Message.ToggleInputActive, true);
			break;
		default:
			Debug.LogError("Unexpected Message was caught in Dialog Mediator => " + message.Id);
			break;
		}
	}

	/// <summary>
	/// Looks up the registered dialog protocol on every call and overwrites the field with the
	/// result. If none is registered, it creates and registers a new one, so the return value is
	/// never null.
	/// </summary>
	private DialogProtocol GetDialogProtocoll()
	{
		dialogProtocol = (Game.ProtocolManager.GetProtocol(BgoProtocol.ProtocolID.Dialog) as DialogProtocol);
		if (dialogProtocol == null)
		{
			dialogProtocol = new DialogProtocol();
			Game.ProtocolManager.RegisterProtocol(dialogProtocol);
		}
		return dialogProtocol;
	}

	/// <summary>
	/// Builds the dialog overlay under the GUI hook: a one-column table for text and options, two
	/// wide dark bars at the top and bottom edges, a pulsing continue icon and an exit button. It
	/// then attaches the DialogManager and leaves the root inactive until DialogRegister.
	/// </summary>
	private void CreateView()
	{
		GameObject atlasObject = Resources.Load("GUI/gui_2013/gui_2013", typeof(GameObject)) as GameObject;
		if (atlasObject == null)
		{
			Debug.LogError("Atlas not found: GUI/gui_2013/ gui_2013");
		}
		UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
		GuiDataProvider guiDataProvider = OwnerFacade.FetchDataProvider("GuiDataProvider") as GuiDataProvider;
		GameObject dialogRoot = PositionUtils.CreateCorrectedGameObject(guiDataProvider.uiHook, "DialogManager");
		GameObject dialogHolder = PositionUtils.CreateCorrectedGameObject(dialogRoot, "DialogHolder");
		// One column with 2 units of vertical padding between children.
		UITable holderTable = dialogHolder.AddComponent<UITable>();
		holderTable.columns = 1;
		holderTable.padding.y = 2f;
		UIAnchor holderAnchor = dialogHolder.AddComponent<UIAnchor>();
		holderAnchor.side = UIAnchor.Side.Bottom;
		holderAnchor.pixelOffset.x = -490f;
		holderAnchor.pixelOffset.y = 155f;
		holderAnchor.container = guiDataProvider.uiHook;
		// Upper bar: its pivot is at the bottom and it is anchored 100 px below the top edge, so
		// its 500 px height reaches up past the top of the screen.
		GameObject higherBackground = PositionUtils.CreateCorrectedGameObject(dialogRoot, "HigherBackground");
		UISprite higherSprite = higherBackground.AddComponent<UISprite>();
		higherSprite.atlas = atlas;
		higherSprite.type = UIBasicSprite.Type.Sliced;
		higherSprite.spriteName = "ContainerBackground";
		higherSprite.color = new Color(0.05882353f, 0.05882353f, 0.05882353f, 0.9607843f);
		higherSprite.width = 4000;
		higherSprite.height = 500;
		higherSprite.pivot = UIWidget.Pivot.Bottom;
		UIAnchor higherAnchor = higherBackground.AddComponent<UIAnchor>();
		higherAnchor.side = UIAnchor.Side.Top;
		higherAnchor.pixelOffset.y = -100f;
		// With runOnlyOnce off, the anchor keeps being reapplied, so the bar follows screen size
		// changes.
		higherAnchor.runOnlyOnce = false;
		higherAnchor.container = guiDataProvider.uiHook;
		// The lower bar mirrors the upper one: its pivot is at the top and it is anchored 165 px
		// above the bottom edge, so it extends downward.
		GameObject lowerBackground = PositionUtils.CreateCorrectedGameObject(dialogRoot, "LowerBackground");
		UISprite lowerSprite = lowerBackground.AddComponent<UISprite>();
		lowerSprite.atlas = atlas;
		lowerSprite.type = UIBasicSprite.Type.Sliced;
		lowerSprite.spriteName = "ContainerBackground";
		lowerSprite.color = new Color(0.05882353f, 0.05882353f, 0.05882353f, 0.9607843f);
		lowerSprite.width = 4000;
		lowerSprite.height = 500;
		lowerSprite.pivot = UIWidget.Pivot.Top;
		UIAnchor lowerAnchor = lowerBackground.AddComponent<UIAnchor>();
		lowerAnchor.side = UIAnchor.Side.Bottom;
		lowerAnchor.pixelOffset.y = 165f;
		lowerAnchor.runOnlyOnce = false;
		lowerAnchor.container = guiDataProvider.uiHook;
		GameObject spaceInfoHolder = PositionUtils.CreateCorrectedGameObject(dialogRoot, "SpaceInfoHolder");
		UISprite mouseIcon = spaceInfoHolder.AddComponent<UISprite>();
		mouseIcon.atlas = atlas;
		mouseIcon.spriteName = "icon_mouse_click";
		mouseIcon.type = UIBasicSprite.Type.Simple;
		mouseIcon.width = 28;
		mouseIcon.height = 28;
		mouseIcon.depth = 5;
		UIAnchor spaceInfoAnchor = spaceInfoHolder.AddComponent<UIAnchor>();
		spaceInfoAnchor.side = UIAnchor.Side.Bottom;
		spaceInfoAnchor.pixelOffset.y = 25f;
		spaceInfoAnchor.runOnlyOnce = false;
		spaceInfoAnchor.container = guiDataProvider.uiHook;
		// PingPong between alpha 0 and 1 makes the continue icon pulse.
		TweenAlpha tweenAlpha = spaceInfoHolder.AddComponent<TweenAlpha>();
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
		tweenAlpha.method = UITweener.Method.Linear;
		tweenAlpha.style = UITweener.Style.PingPong;
		GameObject exitButton = PositionUtils.CreateCorrectedGameObject(dialogRoot, "ExitBtn");
		DialogExitBtn dialogExitBtn = exitButton.AddComponent<DialogExitBtn>();
		// The exit button only sends Stop to the protocol; hiding the view and restoring input
		// happen in the DialogReplyStopped branch.
		dialogExitBtn.handleClick = delegate
		{
			GetDialogProtocoll().Stop();
		};
		UISprite exitSprite = exitButton.AddComponent<UISprite>();
		exitSprite.atlas = atlas;
		exitSprite.spriteName = "btn_dialog_exit";
		exitSprite.type = UIBasicSprite.Type.Simple;
		exitSprite.pivot = UIWidget.Pivot.BottomRight;
		exitSprite.width = 44;
		exitSprite.height = 44;
		exitSprite.depth = 8;
		dialogExitBtn.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		UIAnchor exitAnchor = exitButton.AddComponent<UIAnchor>();
		exitAnchor.side = UIAnchor.Side.BottomRight;
		exitAnchor.runOnlyOnce = false;
		exitAnchor.container = guiDataProvider.uiHook;
		exitAnchor.pixelOffset.y = 165f;
		// Gives the button a collider sized to its widget so NGUI can deliver clicks to it.
		NGUITools.AddWidgetCollider(exitButton);
		dialogManager = dialogRoot.AddComponent<DialogManager>();
		dialogManager.dialogHolder = dialogHolder;
		dialogManager.spacetextHolder = spaceInfoHolder;
		// Deactivated after the component is added, so DialogManager.Update does not run until a
		// dialog is registered.
		dialogRoot.SetActive(false);
	}
}
