/*
 * Routes level, anchoring, target and faction messages to the DockingButton created on UiCreated,
 * turning each message's data into a call on the button.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;

public class DockingMediator : View<Message>
{
	public new const string NAME = "DockingMediator";

	private DockingButton view;

	public DockingMediator()
		: base("DockingMediator")
	{
	}

	public override void OnAfterAttach()
	{
		AddMessageInterest(Message.UiCreated);
		AddMessageInterest(Message.LoadNewLevel);
		AddMessageInterest(Message.LevelLoaded);
		AddMessageInterest(Message.CreateLevelUi);
		AddMessageInterest(Message.DockingRequested);
		AddMessageInterest(Message.Anchor);
		AddMessageInterest(Message.Unanchor);
		AddMessageInterest(Message.ShowLaunchStrikes);
		AddMessageInterest(Message.SelectedTargetChanged);
		AddMessageInterest(Message.PlayerFactionReply);
	}

	public override void ReceiveMessage(IMessage<Message> message)
	{
		switch (message.Id)
		{
		case Message.UiCreated:
			CreateView();
			break;
		case Message.LoadNewLevel:
		{
			// LoadNewLevel and LevelLoaded tolerate a missing view; the other branches expect
			// UiCreated to have run already.
			if (view == null)
			{
				break;
			}
			view.OnTargetChanged(null);
			view.IsRendered = false;
			break;
		}
		case Message.LevelLoaded:
		{
			if (view == null)
			{
				break;
			}
			GameLevel level = (GameLevel)message.Data;
			view.Reinitialize(level);
			break;
		}
		case Message.CreateLevelUi:
		{
			SpaceLevel spaceLevel = message.Data as SpaceLevel;
			// Only space levels register the button as an input listener, which the button needs
			// to cancel docking by key.
			if (spaceLevel != null)
			{
				Game.InputDispatcher.AddListener(view);
			}
			break;
		}
		case Message.DockingRequested:
		{
			float dockDelay = (float)message.Data;
			view.DockingRequested(dockDelay);
			break;
		}
		case Message.Anchor:
			view.ShowUndock();
			break;
		case Message.Unanchor:
			view.HideUndock();
			break;
		case Message.ShowLaunchStrikes:
			view.ShowLaunchStrikes((bool)message.Data);
			break;
		case Message.SelectedTargetChanged:
		{
			// The button follows the tuple's Second entity.
			Tuple<ISpaceEntity, ISpaceEntity> tuple = (Tuple<ISpaceEntity, ISpaceEntity>)message.Data;
			view.OnTargetChanged(tuple.Second);
			break;
		}
		case Message.PlayerFactionReply:
		{
			// The faction arrives boxed as an int.
			Faction faction = (Faction)(int)message.Data;
			view.SetFaction(faction);
			break;
		}
		}
	}

	/// <summary>
	/// Creates the button under the center bar and hides it until some state makes it visible.
	/// </summary>
	private void CreateView()
	{
		GameObject gameObject = UguiTools.CreateChild("DockingButton", AccordeonCenterbarUgui.Instance.transform);
		view = gameObject.GetComponent<DockingButton>();
		view.IsRendered = false;
	}
}
