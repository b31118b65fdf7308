/*
 * Routes game messages to the HUD indicator manager, which creates, removes and updates the
 * indicator for each space entity. OnAfterAttach registers the messages and fetches the target
 * selection and settings providers. ReceiveMessage then hands each message to a handler that looks
 * up the entity's indicator in the manager and forwards the change. The manager exists only after
 * UiCreated and is used without null checks, so UiCreated must arrive before the other handled
 * messages. Entities without a static indicator get a lent bracket only while they are a main
 * target, multi-target or waypoint; HandleLentBrackets creates and removes these brackets.
 */
using System;
using System.Collections.Generic;

using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

using UnityEngine;


public class HudIndicatorMediator : View<Message>
{
	/// <summary>
	/// Passed to the base constructor as the name of this view.
	/// </summary>
	public const string NAME = "HudIndicatorMediator";

	/// <summary>
	/// Null until UiCreated; CreateHudIndicatorPanel sets it once and refuses to replace it.
	/// </summary>
	private HudIndicatorManagerBase hudIndicatorManager;
	/// <summary>
	/// Read by HandleLentBrackets to decide whether an entity without a static indicator still
	/// needs a bracket.
	/// </summary>
	private TargetSelectionDataProvider targetSelectionDataProvider;
	/// <summary>
	/// Only its CombatText flag is read here, to drop damage messages when combat text is off.
	/// </summary>
	private SettingsDataProvider settingsDataProvider;


	public HudIndicatorMediator()
		: base(NAME)
	{}


	public override void OnAfterAttach()
	{
		AddMessageInterest(Message.UiCreated);
		AddMessageInterest(Message.LoadNewLevel);
		AddMessageInterest(Message.LoadingScreenDestroyed);
		AddMessageInterest(Message.EntityLoaded);
		AddMessageInterest(Message.EntityRemoved);
		AddMessageInterest(Message.PlayerShipSpawnStateChanged);
		AddMessageInterest(Message.TargetPassedMapRange);
		AddMessageInterest(Message.PlayerPassedSectorEventBorder);
		AddMessageInterest(Message.TargetDesignationChanged);
		AddMessageInterest(Message.TargetWaypointStatusChanged);
		AddMessageInterest(Message.LocationMarkerStatusChanged);
		AddMessageInterest(Message.SelectedTargetChanged);
		AddMessageInterest(Message.PlayersMedalsChanged);
		AddMessageInterest(Message.PlayersTitleChanged);
		AddMessageInterest(Message.PlayerChangedPartyStatus);
		AddMessageInterest(Message.PlayerChangedGuildStatus);
		AddMessageInterest(Message.ChangeSetting);
		AddMessageInterest(Message.DamageDoneInfo);
		AddMessageInterest(Message.AutoAbilityTargetChanged);
		AddMessageInterest(Message.UpdateSectorRegulation);
		AddMessageInterest(Message.FactionGroupChanged);
		AddMessageInterest(Message.TournamentJoined);
		AddMessageInterest(Message.InputBindingDataChanged);
		AddMessageInterest(Message.AsteroidScanned);

		// The names must match the providers registered on the facade; a provider of another type
		// makes the explicit cast throw.
		targetSelectionDataProvider = (TargetSelectionDataProvider)OwnerFacade.FetchDataProvider("TargetSelectionProvider");
		settingsDataProvider = (SettingsDataProvider)OwnerFacade.FetchDataProvider("SettingsDataProvider");
	}


	public override void ReceiveMessage(IMessage<Message> message)
	{
		switch (message.Id)
		{
			case Message.UiCreated:
				CreateHudIndicatorPanel();
				// The new panel starts hidden; LoadingScreenDestroyed switches rendering on.
				hudIndicatorManager.IsRendered = false;
				break;
			case Message.LoadNewLevel:
				// Clears every indicator of the old level and hides rendering until the next
				// loading screen closes.
				hudIndicatorManager.RemoveAllIndicators();
				hudIndicatorManager.IsRendered = false;
				break;
			case Message.LoadingScreenDestroyed:
				hudIndicatorManager.IsRendered = true;
				break;
			case Message.EntityLoaded:
				ISpaceEntity loadedSpaceEntity = (ISpaceEntity)message.Data;
				// Only entities with a static indicator get one on load; others get a lent bracket
				// when selected, multi-targeted or waypointed.
				if (HudIndicatorInfo.HasStaticIndicator(loadedSpaceEntity))
				{
					hudIndicatorManager.CreateIndicator(loadedSpaceEntity);
				}
				break;
			case Message.EntityRemoved:
				ISpaceEntity removedSpaceEntity = (ISpaceEntity)message.Data;
				hudIndicatorManager.RemoveIndicator(removedSpaceEntity);
				break;
			case Message.PlayerShipSpawnStateChanged:
				Tuple<PlayerShip, bool> playerShipSpawnState = (Tuple<PlayerShip, bool>)message.Data;
				// Only the ship is used; the bool in the tuple is not read here.
				PlayerShip changedPlayerShip = playerShipSpawnState.First;
				hudIndicatorManager.UpdateVisibility(changedPlayerShip);
				break;
			case Message.TargetPassedMapRange:
				ISpaceEntity target = (ISpaceEntity)message.Data;
				SendScannerBorderEvent(target);
				break;
			case Message.PlayerPassedSectorEventBorder:
				KeyValuePair<SectorEvent, bool> sectorBorderTransition = (KeyValuePair<SectorEvent, bool>)message.Data;
				SectorEvent playerPassedSectorEventBorder = sectorBorderTransition.Key;
				bool playerInRadius = sectorBorderTransition.Value;
				// Value is true while the player is inside the event radius, which halves the
				// indicator's opacity.
				SendPlayerPassedSectorEventBorderEvent(playerPassedSectorEventBorder, playerInRadius);
				break;
			case Message.TargetDesignationChanged:
				KeyValuePair<ISpaceEntity, bool> targetDesignation = (KeyValuePair<ISpaceEntity, bool>)message.Data;
				ISpaceEntity targetDesignationChanged = targetDesignation.Key;
				bool desigantionSpaceEntity = targetDesignation.Value;
				HandleTargetDesignation(targetDesignationChanged, desigantionSpaceEntity);
				break;
			case Message.TargetWaypointStatusChanged:
				KeyValuePair<ISpaceEntity, bool> waypointStatus = (KeyValuePair<ISpaceEntity, bool>)message.Data;
				ISpaceEntity waypointSpaceEntity = waypointStatus.Key;
				bool isWaypoint = waypointStatus.Value;
				HandleTargetWaypointStatus(waypointSpaceEntity, isWaypoint);
				break;
			case Message.LocationMarkerStatusChanged:
				KeyValuePair<ISpaceEntity, bool> locationMarkerStatus = (KeyValuePair<ISpaceEntity, bool>)message.Data;
				ISpaceEntity markerTarget = locationMarkerStatus.Key;
				bool markerActive = locationMarkerStatus.Value;
				HandleLocationMarkerStatus(markerTarget, markerActive);
				break;
			case Message.SelectedTargetChanged:
				// First is the old target and Second the new one. Deselecting before selecting
				// means that if both are the same entity, it ends up selected.
				Tuple<ISpaceEntity, ISpaceEntity> targetChangedTuple = (Tuple<ISpaceEntity, ISpaceEntity>)message.Data;
				ISpaceEntity oldTargetIndicator = targetChangedTuple.First;
				ISpaceEntity newTargetIndicator = targetChangedTuple.Second;
				UpdateTargetSelection(oldTargetIndicator, false);
				UpdateTargetSelection(newTargetIndicator, true);
				break;
			case Message.PlayersMedalsChanged:
				Player medalPlayer = (Player)message.Data;
				UpdatePlayersMedals(medalPlayer);
				break;
			case Message.PlayersTitleChanged:
				Player titlePlayer = (Player)message.Data;
				UpdatePlayersTextLabel(titlePlayer);
				break;
			case Message.PlayerChangedPartyStatus:
			case Message.PlayerChangedGuildStatus:
				// ignore message, if level ended silently
				if (SpaceLevel.GetLevel() == null)
				{
					return;
				}

				Player tempPlayer = (Player)message.Data;
				// When the local player's own party or guild changes, every player-ship indicator
				// is recolored and relabeled; for any other player, only that player's indicator
				// is.
				if (tempPlayer.IsMe)
				{
					UpdateAllPlayerIndicatorColors();
					UpdateAllPlayerIndicatorTexts();
				}
				else
				{
					UpdatePlayersColoring(tempPlayer);
					UpdatePlayersTextLabel(tempPlayer);
				}
				break;
			case Message.ChangeSetting:
				HandleOptionChange((ChangeSettingMessage)message);
				break;
			case Message.DamageDoneInfo:
				// With combat text off, the message is dropped before the target lookup.
				if (!settingsDataProvider.CurrentSettings.CombatText)
				{
					return;
				}

				AbstractCombatInfo combatInfo = (AbstractCombatInfo)message.Data;
				ISpaceEntity target2 = combatInfo.Target;
				ShowCombatInfo(combatInfo, target2);
				break;
			case Message.AutoAbilityTargetChanged:
				AbilityTargetChangedData ataData = (AbilityTargetChangedData)message.Data;
				// Only abilities with MultiWeaponTarget affect drive multi-selection highlights;
				// other auto targets are ignored.
				if (ataData.Ability.card.Affect != ShipAbilityAffect.MultiWeaponTarget)
				{
					return;
				}

				ISpaceEntity oldAtaTarget = ataData.OldTarget;
				ISpaceEntity newAtaTarget = ataData.NewTarget;
				ShipAbility ability = ataData.Ability;
				// Same old-then-new order as the main selection, so an unchanged target ends up
				// multi-selected.
				UpdateMultiTargetSelection(oldAtaTarget, false, ability);
				UpdateMultiTargetSelection(newAtaTarget, true, ability);
				break;
			case Message.UpdateSectorRegulation:
				HandleSectorRegulationUpdate();
				break;
			case Message.FactionGroupChanged:
				SpaceObject factionChangedObject = (SpaceObject)message.Data;
				HandleFactionGroupChanged(factionChangedObject);
				break;
			case Message.TournamentJoined:
				// Joining a tournament refreshes texts and medals on every player ship; the medal
				// component leaves out the PvP medal while inside a tournament.
				UpdateAllPlayerIndicatorTexts();
				UpdateAllPlayerMedals();
				break;
			case Message.InputBindingDataChanged:
				InputBinder inputBindings = (InputBinder)message.Data;
				hudIndicatorManager.ApplyInputBindings(inputBindings);
				break;
			case Message.AsteroidScanned:
				HandleAsteroidScanned((Asteroid)message.Data);
				break;
		}
	}


	#region create or remove

	private void CreateHudIndicatorPanel()
	{
		// A second UiCreated keeps the existing manager and only logs a warning.
		if (hudIndicatorManager != null)
		{
			Debug.LogWarning("Hud Indicator Panel was tried to be created again...?!");
			return;
		}

		hudIndicatorManager = HudIndicatorManagerUgui.CreateInstance();
		// Registers the manager with HudMediator's combat GUI list, so its rendering also follows
		// the combat GUI setting.
		OwnerFacade.SendMessage(Message.AddToCombatGui, hudIndicatorManager);
	}

	#endregion create or remove


	#region add and remove indicators

	private void SendScannerBorderEvent(ISpaceEntity target)
	{
		HudIndicatorBase indicator;
		if (hudIndicatorManager.TryFindIndicator(target, out indicator))
		{
			indicator.OnScannerVisibilityChange();
		}
	}

	private void SendPlayerPassedSectorEventBorderEvent(SectorEvent sectorEvent, bool playerInRadius)
	{
		HudIndicatorBase indicator;
		if (hudIndicatorManager.TryFindIndicator(sectorEvent, out indicator))
		{
			// Inside the event radius the indicator drops to half opacity; outside it is fully
			// opaque.
			float opacity = playerInRadius ? 0.5f : 1f;
			indicator.SetOpacity(opacity);
		}
	}

	private void HandleAsteroidScanned(Asteroid asteroid)
	{
		HudIndicatorBase indicator;
		// Asteroids without an indicator ignore the scan.
		if (hudIndicatorManager.TryFindIndicator(asteroid, out indicator))
		{
			indicator.SetScanned(asteroid.Resource);
		}
	}

	private void HandleTargetDesignation(ISpaceEntity target, bool setAsDesignated)
	{
		HudIndicatorBase indicator;
		if (hudIndicatorManager.TryFindIndicator(target, out indicator))
		{
			indicator.SetDesignated(setAsDesignated);
		}
	}

	private void HandleTargetWaypointStatus(ISpaceEntity target, bool setAsWaypoint)
	{
		// update any bracket lent to a target
		HandleLentBrackets(target);

		HudIndicatorBase indicator;
		if (hudIndicatorManager.TryFindIndicator(target, out indicator))
		{
			indicator.SetWaypointStatus(setAsWaypoint);
		}
	}

	private void HandleLocationMarkerStatus(ISpaceEntity target, bool setAsActive)
	{
		if (setAsActive)
		{
			// An existing indicator is left as it is, including its waypoint status.
			if (hudIndicatorManager.HasIndicatorFor(target))
			{
				return;
			}

			// A freshly created marker indicator is flagged as a waypoint straight away.
			HudIndicatorBase indicator = hudIndicatorManager.CreateIndicator(target);
			indicator.SetWaypointStatus(true);
		}
		else
		{
			// Deactivating a marker removes the entity's indicator, whatever created it.
			hudIndicatorManager.RemoveIndicator(target);
		}
	}

	private void UpdateTargetsIndicatorColor(ISpaceEntity target)
	{
		HudIndicatorBase indicatorForTreatment;
		if (hudIndicatorManager.TryFindIndicator(target, out indicatorForTreatment))
		{
			indicatorForTreatment.UpdateColoring();
		}
	}

	private void UpdateAllPlayerIndicatorColors()
	{
		// Walks the manager's whole entity-to-indicator mapping and touches only PlayerShip keys.
		foreach (KeyValuePair<ISpaceEntity, HudIndicatorBase> indicatorMapping in hudIndicatorManager.IndicatorMapping)
		{
			if (indicatorMapping.Key is PlayerShip)
			{
				indicatorMapping.Value.UpdateColoring();
			}
		}
	}

	private void UpdateAllPlayerIndicatorTexts()
	{
		foreach (KeyValuePair<ISpaceEntity, HudIndicatorBase> indicatorMapping in hudIndicatorManager.IndicatorMapping)
		{
			if (indicatorMapping.Key is PlayerShip)
			{
				IHudIndicatorTopText text;
				// Indicators without a top text component are skipped.
				if (indicatorMapping.Value.TryGetHudIndicatorComponent(out text))
				{
					text.UpdateLabelText();
				}
			}
		}
	}

	private void UpdateAllPlayerMedals()
	{
		foreach (KeyValuePair<ISpaceEntity, HudIndicatorBase> indicatorMapping in hudIndicatorManager.IndicatorMapping)
		{
			if (indicatorMapping.Key is PlayerShip)
			{
				IHudIndicatorMedal medal;
				// Indicators without a medal component are skipped.
				if (indicatorMapping.Value.TryGetHudIndicatorComponent(out medal))
				{
					medal.UpdateMedals();
				}
			}
		}
	}

	private void UpdatePlayersColoring(Player player)
	{
		HudIndicatorBase indicatorForTreatment;
		if (TryFindIndicatorForPlayer(player, out indicatorForTreatment))
		{
			indicatorForTreatment.UpdateColoring();
		}
	}

	private void UpdatePlayersTextLabel(Player player)
	{
		IHudIndicatorTopText indicatorComponent;
		if (TryFindComponentForPlayer(player, out indicatorComponent))
		{
			indicatorComponent.UpdateLabelText();
		}
	}

	private void UpdatePlayersMedals(Player player)
	{
		IHudIndicatorMedal indicatorMedalsComponent;
		if (TryFindComponentForPlayer(player, out indicatorMedalsComponent))
		{
			indicatorMedalsComponent.UpdateMedals();
		}
	}

	/// <summary>
	/// Resolves the player's ship, then asks the manager for a component of type T on that ship's
	/// indicator. It returns false with default(T) if the player has no ship or the indicator lacks
	/// the component.
	/// </summary>
	private bool TryFindComponentForPlayer<T>(Player player, out T foundComponent)
	{
		PlayerShip playerShip;
		if (TryFindPlayerShip(player, out playerShip))
		{
			if (hudIndicatorManager.TryFindIndicatorComponent(playerShip, out foundComponent))
			{
				return true;
			}
		}

		foundComponent = default(T);
		return false;
	}

	private bool TryFindIndicatorForPlayer(Player player, out HudIndicatorBase foundIndicator)
	{
		PlayerShip playerShip;
		if (TryFindPlayerShip(player, out playerShip))
		{
			if (hudIndicatorManager.TryFindIndicator(playerShip, out foundIndicator))
			{
				return true;
			}
		}

		foundIndicator = null;
		return false;
	}

	private bool TryFindPlayerShip(Player player, out PlayerShip playerShip)
	{
		// A null PlayerShip makes every player-based update a no-op.
		playerShip = player.PlayerShip;
		if (playerShip != null)
		{
			return true;
		}

		return false;
	}

	private void HandleLentBrackets(ISpaceEntity target)
	{
		// Static indicators are never lent, so this method neither creates nor removes them.
		if (HudIndicatorInfo.HasStaticIndicator(target))
		{
			return;
		}

		// Any one of the three roles keeps the bracket. For example, a waypoint that is deselected
		// keeps its bracket because IsWaypoint still holds.
		if (targetSelectionDataProvider.IsMultiTarget(target) ||
		    targetSelectionDataProvider.IsMainTarget(target) ||
		    targetSelectionDataProvider.IsWaypoint(target))
		{
			// create missing target
			if (!hudIndicatorManager.HasIndicatorFor(target))
			{
				hudIndicatorManager.CreateIndicator(target);
			}
		}
		else // remove lent brackets
		{
			// With no role left, the lent bracket is removed.
			hudIndicatorManager.RemoveIndicator(target);
		}
	}

	#endregion add and remove indicators

	#region selection highlights

	private void UpdateTargetSelection(ISpaceEntity target, bool isSelected)
	{
		// A null side of a selection change is ignored, so selecting from nothing only highlights
		// the new target.
		if (target == null)
		{
			return;
		}

		HandleLentBrackets(target);

		HudIndicatorBase indicator;
		if (hudIndicatorManager.TryFindIndicator(target, out indicator))
		{
			indicator.SetSelected(isSelected);
		}
	}

	private void UpdateMultiTargetSelection(ISpaceEntity target, bool isMultiselected, ShipAbility ability)
	{
		// Dead targets are skipped entirely, so no bracket is lent to them and no highlight
		// changes.
		if (target == null || target.Dead)
		{
			return;
		}

		HandleLentBrackets(target);

		HudIndicatorBase indicator;
		if (hudIndicatorManager.TryFindIndicator(target, out indicator))
		{
			indicator.SetMultiSelected(isMultiselected, ability);
		}
	}

	#endregion selection highlights


	private void ShowCombatInfo(AbstractCombatInfo combatInfo, ISpaceEntity target)
	{
		ICombatInfo indicator;
		// Looked up by component interface; indicators without an ICombatInfo component ignore the
		// damage info.
		if (hudIndicatorManager.TryFindIndicatorComponent(target, out indicator))
		{
			indicator.OnCombatInfo(combatInfo);
		}
	}

	private void HandleOptionChange(ChangeSettingMessage settingMessage)
	{
		// Only the HUD-related settings listed below reach the manager; all other settings are
		// ignored here.
		switch (settingMessage.Setting)
		{
			case UserSetting.HudIndicatorShowTargetNames:
			case UserSetting.HudIndicatorTextSize:
			case UserSetting.HudIndicatorColorScheme:
			case UserSetting.HudIndicatorShowShipTierIcon:
			case UserSetting.HudIndicatorBracketResizing:
			case UserSetting.HudIndicatorDescriptionDisplayDistance:
			case UserSetting.HudIndicatorSelectionCrosshair:
			case UserSetting.HudIndicatorHealthBar:
			case UserSetting.CombatText:
			case UserSetting.ShowEnemyIndication:
			case UserSetting.ShowFriendIndication:
			case UserSetting.HudIndicatorShowMissionArrow:
			case UserSetting.HudIndicatorShowShipNames:
			case UserSetting.HudIndicatorShowWingNames:
			case UserSetting.HudIndicatorShowTitles:
				hudIndicatorManager.ApplyOptionsSetting(settingMessage.Setting, settingMessage.Data);
				break;
		}
	}

	private void HandleSectorRegulationUpdate()
	{
		// A regulation change can affect any player ship, so all player indicators are recolored.
		UpdateAllPlayerIndicatorColors();
	}

	private void HandleFactionGroupChanged(SpaceObject spaceObject)
	{
		// Only this object's indicator is recolored; objects without one are ignored.
		UpdateTargetsIndicatorColor(spaceObject);
	}
}
