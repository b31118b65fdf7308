/*
 * Keeps one fold-out tracker widget per sector event object id and creates it from a prefab the
 * first time an update or reward for that id arrives. Task updates and state updates go to that
 * widget, and task updates also re-layout the panel's UITable.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicEventPanel : MonoBehaviour
{
	private readonly Dictionary<uint, EventFoldOutWidget> activeTrackers = new Dictionary<uint, EventFoldOutWidget>();

	/// <summary>
	/// Only forgets the mapping; a later update for the same id builds a new widget.
	/// </summary>
	public void RemoveEventTracker(uint eventObjectId)
	{
		activeTrackers.Remove(eventObjectId);
	}

	public void UpdateEventTasks(uint eventObjectId, List<SectorEventTask> tasks)
	{
		EventFoldOutWidget tracker = GetTracker(eventObjectId);
		tracker.UpdateTasks(tasks);
		RepositionTable();
	}

	public void UpdateEventState(SectorEventStateUpdate eventStateUpdate)
	{
		EventFoldOutWidget tracker = GetTracker(eventStateUpdate.EventObjectId);
		tracker.SectorEvent.Update(eventStateUpdate);
		tracker.Refresh();
	}

	/// <summary>
	/// Looks the event up in the level's object registry, then binds it and this panel's table to
	/// the new widget.
	/// </summary>
	private EventFoldOutWidget GetTracker(uint eventObjectId)
	{
		if (activeTrackers.ContainsKey(eventObjectId))
		{
			EventFoldOutWidget result = activeTrackers[eventObjectId];
			return result;
		}
		SectorEvent sectorEvent = (SectorEvent)SpaceLevel.GetLevel().GetObjectRegistry().Get(eventObjectId);
		GameObject gameObject = (GameObject)Object.Instantiate(Resources.Load("GUI/gui_2013/ui_elements/event/DynamicEventTracker"));
		PositionUtils.CorrectTransform(base.gameObject, gameObject);
		EventFoldOutWidget component = gameObject.GetComponent<EventFoldOutWidget>();
		component.SectorEvent = sectorEvent;
		component.parentTable = GetComponent<UITable>();
		activeTrackers.Add(eventObjectId, component);
		return component;
	}

	public void ShowReward(SectorEventReward reward)
	{
		EventFoldOutWidget foldout = null;
		SectorEventCard sectorEventCard = (SectorEventCard)Game.Catalogue.FetchCard(reward.SectorEventGuid, CardView.SectorEvent);
		// The tracker is fetched inside the handler, so only after the event card has loaded.
		sectorEventCard.IsLoaded.AddHandler(delegate
		{
			foldout = GetTracker(reward.EventObjectId);
			foldout.tracker.ShowEventCompleted(foldout.SectorEvent.State, foldout.SectorEvent.OwnerFaction, reward);
		});
	}

	public void RepositionPanel(bool assignmentsCollapsed)
	{
		// The panel sits at y 380 when assignments are expanded and at y 200 when they are
		// collapsed.
		base.transform.localPosition = ((!assignmentsCollapsed) ? new Vector2(0f, 380f) : new Vector2(0f, 200f));
	}

	public void RepositionTable()
	{
		UITable component = GetComponent<UITable>();
		component.Reposition();
	}

	public void Show(bool show)
	{
		base.gameObject.SetActive(show);
	}
}
