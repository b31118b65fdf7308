using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Connects dialog messages to the DialogManager view and the Dialog protocol, and owns the
/// registration of that protocol.
/// </summary>
public class DialogMediator : View<Message>
{
	public new const string NAME = "DialogMediator";

	private DialogManager dialogManager;

	private DialogProtocol dialogProtocol;

	private IDialog dialog;

	public DialogMediator()
		: base("DialogMediator")
	{
	}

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
			// Each new dialog fetches the protocol or registers a new one; it is unregistered only
			// when DialogReplyStopped arrives.
			dialogProtocol = GetDialogProtocoll();
			dialog = (IDialog)message.Data;
			NGUITools.SetActive(dialogManager.gameObject, true);
			dialogManager.NpcName = dialog.NpcName();
			// Game input stays off while the dialog is open and comes back on when the dialog
			// stops or its visibility is toggled.
			OwnerFacade.SendMessage(Message.ToggleInputActive, false);
			break;
		case Message.DialogReplyAction:
		{
			// The payload arrives as a boxed int, so it is unboxed first and only then cast to the
			// enum.
			DialogAction action = (DialogAction)(int)message.Data;
			dialog.ReceiveAction(action);
			break;
		}
		case Message.DialogReplyStopped:
		{
			NGUITools.SetActive(dialogManager.gameObject, false);
			Game.ProtocolManager.UnregisterProtocol(dialogProtocol);
			dialogProtocol = null;
			// Assumes the current room state is RoomStateNewDialog whenever a stop reply arrives;
			// any other state makes the cast throw.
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
		case Message.DialogClickedIndex:
			// Tells the server which answer index was picked, and DialogManager then asks it to
			// advance.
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
			NGUITools.SetActive(dialogManager.gameObject, !dialogManager.gameObject.activeInHierarchy);
			OwnerFacade.SendMessage(Message.ToggleInputActive, true);
			break;
		default:
			Debug.LogError("Unexpected Message was caught in Dialog Mediator => " + message.Id);
			break;
		}
	}

	/// <summary>
	/// Looks up the registered protocol on every call and registers a fresh one if none is found,
	/// so callers never receive null.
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

	private void CreateView()
	{
		GameObject gameObject = Resources.Load("GUI/gui_2013/gui_2013", typeof(GameObject)) as GameObject;
		if (gameObject == null)
		{
			Debug.LogError("Atlas not found: GUI/gui_2013/ gui_2013");
		}
		UIAtlas atlas = gameObject.GetComponent<UIAtlas>();
		GuiDataProvider guiDataProvider = OwnerFacade.FetchDataProvider("GuiDataProvider") as GuiDataProvider;
		GameObject gameObject2 = PositionUtils.CreateCorrectedGameObject(guiDataProvider.uiHook, "DialogManager");
		GameObject gameObject3 = PositionUtils.CreateCorrectedGameObject(gameObject2, "DialogHolder");
		UITable uITable = gameObject3.AddComponent<UITable>();
		uITable.columns = 1;
		uITable.padding.y = 2f;
		UIAnchor uIAnchor = gameObject3.AddComponent<UIAnchor>();
		uIAnchor.side = UIAnchor.Side.Bottom;
		// Places the answer/NPC text column 490 px left of the bottom centre and 155 px above the
		// bottom edge.
		uIAnchor.pixelOffset.x = -490f;
		uIAnchor.pixelOffset.y = 155f;
		uIAnchor.container = guiDataProvider.uiHook;
		GameObject gameObject4 = PositionUtils.CreateCorrectedGameObject(gameObject2, "HigherBackground");
		UISprite uISprite = gameObject4.AddComponent<UISprite>();
		uISprite.atlas = atlas;
		uISprite.type = UIBasicSprite.Type.Sliced;
		uISprite.spriteName = "ContainerBackground";
		uISprite.color = new Color(0.05882353f, 0.05882353f, 0.05882353f, 0.9607843f);
		// A 4000×500 sliced sprite covers any screen width; the top band hangs from the upper edge
		// and the bottom band rises from the lower edge.
		uISprite.width = 4000;
		uISprite.height = 500;
		uISprite.pivot = UIWidget.Pivot.Bottom;
		UIAnchor uIAnchor2 = gameObject4.AddComponent<UIAnchor>();
		uIAnchor2.side = UIAnchor.Side.Top;
		uIAnchor2.pixelOffset.y = -100f;
		// Anchors are re-run every frame so that the bars follow changes in resolution.
		uIAnchor2.runOnlyOnce = false;
		uIAnchor2.container = guiDataProvider.uiHook;
		GameObject gameObject5 = PositionUtils.CreateCorrectedGameObject(gameObject2, "LowerBackground");
		UISprite uISprite2 = gameObject5.AddComponent<UISprite>();
		uISprite2.atlas = atlas;
		uISprite2.type = UIBasicSprite.Type.Sliced;
		uISprite2.spriteName = "ContainerBackground";
		uISprite2.color = new Color(0.05882353f, 0.05882353f, 0.05882353f, 0.9607843f);
		uISprite2.width = 4000;
		uISprite2.height = 500;
		uISprite2.pivot = UIWidget.Pivot.Top;
		UIAnchor uIAnchor3 = gameObject5.AddComponent<UIAnchor>();
		uIAnchor3.side = UIAnchor.Side.Bottom;
		uIAnchor3.pixelOffset.y = 165f;
		uIAnchor3.runOnlyOnce = false;
		uIAnchor3.container = guiDataProvider.uiHook;
		GameObject gameObject6 = PositionUtils.CreateCorrectedGameObject(gameObject2, "SpaceInfoHolder");
		UISprite uISprite3 = gameObject6.AddComponent<UISprite>();
		uISprite3.atlas = atlas;
		uISprite3.spriteName = "icon_mouse_click";
		uISprite3.type = UIBasicSprite.Type.Simple;
		uISprite3.width = 28;
		uISprite3.height = 28;
		uISprite3.depth = 5;
		UIAnchor uIAnchor4 = gameObject6.AddComponent<UIAnchor>();
		uIAnchor4.side = UIAnchor.Side.Bottom;
		uIAnchor4.pixelOffset.y = 25f;
		uIAnchor4.runOnlyOnce = false;
		uIAnchor4.container = guiDataProvider.uiHook;
		TweenAlpha tweenAlpha = gameObject6.AddComponent<TweenAlpha>();
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
		tweenAlpha.method = UITweener.Method.Linear;
		tweenAlpha.style = UITweener.Style.PingPong;
		GameObject gameObject7 = PositionUtils.CreateCorrectedGameObject(gameObject2, "ExitBtn");
		DialogExitBtn dialogExitBtn = gameObject7.AddComponent<DialogExitBtn>();
		dialogExitBtn.handleClick = delegate
		{
			GetDialogProtocoll().Stop();
		};
		UISprite uISprite4 = gameObject7.AddComponent<UISprite>();
		uISprite4.atlas = atlas;
		uISprite4.spriteName = "btn_dialog_exit";
		uISprite4.type = UIBasicSprite.Type.Simple;
		uISprite4.pivot = UIWidget.Pivot.BottomRight;
		uISprite4.width = 44;
		uISprite4.height = 44;
		uISprite4.depth = 8;
		// The exit sprite is turned 90 degrees about Z.
		dialogExitBtn.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		UIAnchor uIAnchor5 = gameObject7.AddComponent<UIAnchor>();
		uIAnchor5.side = UIAnchor.Side.BottomRight;
		uIAnchor5.runOnlyOnce = false;
		uIAnchor5.container = guiDataProvider.uiHook;
		uIAnchor5.pixelOffset.y = 165f;
		NGUITools.AddWidgetCollider(gameObject7);
		dialogManager = gameObject2.AddComponent<DialogManager>();
		dialogManager.dialogHolder = gameObject3;
		dialogManager.spacetextHolder = gameObject6;
		// Built hidden; DialogRegister shows it.
		gameObject2.SetActive(false);
	}
}
