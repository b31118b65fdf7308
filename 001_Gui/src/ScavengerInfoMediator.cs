/*
 * Creates the scavenger help window under the Windows canvas on demand and destroys it on level
 * change. Showing it turns the old UI off. The window opens automatically once, after the loading
 * screen of the first scavenger zone. The PlayerPrefs key records that this has happened.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;

public class ScavengerInfoMediator : View<Message>
{
	private ScavengerEventInfoView view;

	public ScavengerInfoMediator()
		: base("View")
	{
	}

	public override void OnAfterAttach()
	{
		base.AddMessageInterest(Message.ShowScavengerInfo);
		base.AddMessageInterest(Message.LoadNewLevel);
		base.AddMessageInterest(Message.LoadingScreenDestroyed);
	}

	public override void ReceiveMessage(IMessage<Message> message)
	{
		switch (message.Id)
		{
		case Message.LoadNewLevel:
			DestroyView();
			break;
		case Message.LoadingScreenDestroyed:
			OnLevelLoaded(SpaceLevel.GetLevel());
			break;
		case Message.ShowScavengerInfo:
			ShowView();
			break;
		}
	}

	private void OnLevelLoaded(SpaceLevel spaceLevel)
	{
		if (!(spaceLevel == null) && spaceLevel.Location == GameLocation.Zone && !PlayerPrefs.HasKey("scavenger.first.entry"))
		{
			ZoneCard zoneCard = (ZoneCard)Game.Catalogue.FetchCard(spaceLevel.ZoneGuid, CardView.Zone);
			// The zone type is read only after the card has loaded, and the key is written only
			// when the zone is a scavenger zone.
			zoneCard.IsLoaded.AddHandler(delegate
			{
				if (zoneCard.ZoneInfoType == ZoneInfoType.Scavenger)
				{
					ShowView();
					PlayerPrefs.SetInt("scavenger.first.entry", 1);
				}
			});
		}
	}

	private void ShowView()
	{
		if (view == null)
		{
			CreateView();
		}
		FacadeFactory.GetInstance().SendMessage(Message.ToggleOldUi, false);
		view.gameObject.SetActive(value: true);
	}

	private void DestroyView()
	{
		if (view != null)
		{
			Object.Destroy(view.gameObject);
			view = null;
		}
	}

	private void CreateView()
	{
		if (!(view != null))
		{
			view = UguiTools.CreateChild<ScavengerEventInfoView>("ScavengerEventInfoView", UguiTools.GetCanvas(BsgoCanvas.Windows).transform);
			view.OnFactionInjected(Game.Me.Faction);
		}
	}
}
