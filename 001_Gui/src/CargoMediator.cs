/*
 * Receives cargo-related messages and owns two views. The sidebar CargoView is created when a
 * cargo object is first sighted, and the centerbar CargoInteractionView is created on
 * CreateLevelUi. Cargo counts, selection changes, collection events and server interaction
 * feedback are forwarded to these views. Both views are destroyed on LoadNewLevel, and the
 * interaction view is also registered with and removed from the combat GUI.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;

public class CargoMediator : View<Message>
{
	public new const string NAME = "CargoMediator";

	private CargoView view;

	private CargoInteractionView interactionView;

	public CargoMediator()
		: base("CargoMediator")
	{
	}

	public override void OnAfterAttach()
	{
		base.AddMessageInterest(Message.CreateLevelUi);
		base.AddMessageInterest(Message.LoadNewLevel);
		base.AddMessageInterest(Message.CargoObjectSighted);
		base.AddMessageInterest(Message.MyCargoUpdated);
		base.AddMessageInterest(Message.CargoInteractionWait);
		base.AddMessageInterest(Message.CargoInteractionPickup);
		base.AddMessageInterest(Message.CargoInteractionDropoff);
		base.AddMessageInterest(Message.CargoInteractionHide);
		base.AddMessageInterest(Message.SelectedTargetChanged);
		base.AddMessageInterest(Message.CargoObjectCollectedByPlayer);
	}

	public override void ReceiveMessage(IMessage<Message> message)
	{
		switch (message.Id)
		{
		case Message.MyCargoUpdated:
		{
			CargoUpdateData cargoUpdateData = (CargoUpdateData)message.Data;
			OnMyCargoUpdated(cargoUpdateData.CurrentCargo, cargoUpdateData.MaxCargo);
			break;
		}
		case Message.CargoInteractionWait:
			OnCargoInteractionWait((float)message.Data);
			break;
		case Message.CargoInteractionPickup:
			OnCargoInteractionPickup((uint)message.Data);
			break;
		case Message.CargoInteractionDropoff:
			OnCargoInteractionDropoff();
			break;
		case Message.CargoInteractionHide:
			OnCargoInteractionHide();
			break;
		case Message.CreateLevelUi:
			CreateInteractionView();
			break;
		case Message.LoadNewLevel:
			DestroyView();
			break;
		case Message.CargoObjectSighted:
			CreateView();
			break;
		case Message.SelectedTargetChanged:
			// Selection changes that arrive before the interaction view exists are dropped. The
			// tuple's Second element is passed on as the new target.
			if (!(interactionView == null))
			{
				Tuple<ISpaceEntity, ISpaceEntity> tuple = (Tuple<ISpaceEntity, ISpaceEntity>)message.Data;
				interactionView.TargetSelected(tuple.Second);
			}
			break;
		case Message.CargoObjectCollectedByPlayer:
		{
			Tuple<uint, uint> tuple2 = (Tuple<uint, uint>)message.Data;
			OnCargoCollected(tuple2.First, tuple2.Second);
			break;
		}
		}
	}

	private void OnCargoCollected(uint spaceObjectId, uint collectorId)
	{
		if (interactionView == null)
		{
			Debug.LogError("Cargo collected happening, but no view instanced");
		}
		else
		{
			interactionView.OnCargoCollected(spaceObjectId, collectorId);
		}
	}

	private void OnMyCargoUpdated(int currentCargo, int maxCargo)
	{
		// Both views are updated inside the same guard on the sidebar view.
		if (!(view == null))
		{
			view.SetCargo(currentCargo, maxCargo);
			interactionView.CargoChanged(currentCargo, maxCargo);
		}
	}

	private void OnCargoInteractionWait(float remainingTime)
	{
		if (interactionView == null)
		{
			Debug.LogError("Cargo interaction happening, but no view instanced");
		}
		else
		{
			interactionView.ShowWait(remainingTime);
		}
	}

	private void OnCargoInteractionDropoff()
	{
		if (interactionView == null)
		{
			Debug.LogError("Cargo interaction happening, but no view instanced");
		}
		else
		{
			interactionView.ShowDropOff();
		}
	}

	private void OnCargoInteractionHide()
	{
		if (interactionView == null)
		{
			Debug.LogError("Cargo interaction happening, but no view instanced");
		}
		else
		{
			interactionView.Hide();
		}
	}

	private void OnCargoInteractionPickup(uint amount)
	{
		if (interactionView == null)
		{
			Debug.LogError("Cargo interaction happening, but no view instanced");
		}
		else
		{
			interactionView.ShowPickup(amount);
		}
	}

	private void DestroyView()
	{
		if (view != null)
		{
			Object.Destroy(view.gameObject);
			view = null;
		}
		if (interactionView != null)
		{
			// Unregisters from the combat GUI before destroying, mirroring the AddToCombatGui call
			// in CreateInteractionView.
			base.OwnerFacade.SendMessage(Message.RemoveFromCombatGui, interactionView);
			Object.Destroy(interactionView.gameObject);
			interactionView = null;
		}
	}

	private void CreateInteractionView()
	{
		// Creates the view once, and only while a space level exists.
		if (!(interactionView != null) && !(SpaceLevel.GetLevel() == null))
		{
			GameObject gameObject = UguiTools.CreateChild("CargoInteractionView", AccordeonCenterbarUgui.Instance.transform);
			interactionView = gameObject.GetComponent<CargoInteractionView>();
			interactionView.SetFaction(Game.Me.Faction);
			// Starts hidden; SetState reveals it once a cargo target is selected.
			interactionView.IsRendered = false;
			base.OwnerFacade.SendMessage(Message.AddToCombatGui, interactionView);
		}
	}

	private void CreateView()
	{
		if (!(view != null))
		{
			view = UguiTools.CreateChild<CargoView>("CargoView", AccordeonSidebarRightUgui.Instance.AssignmentListRoot.transform);
			// Places the counter at the top of the assignment list.
			view.transform.SetAsFirstSibling();
			if (SpaceLevel.GetLevel().GetActualPlayerShip() != null)
			{
				SpaceLevel.GetLevel().GetActualPlayerShip().UpdateCargoState(0);
			}
		}
	}
}
