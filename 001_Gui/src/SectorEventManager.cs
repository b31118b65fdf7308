/*
 * Keeps one on-screen tracker per sector event, keyed by event object id, and routes state, task,
 * removal and reward updates to it. Trackers are created lazily: the first time GetTracker sees an
 * id, it builds one from the event object in the level's registry and stores it. Rewards wait for
 * the event card to load and can build a tracker from the card instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SectorEventManager
{
    private readonly Dictionary<uint, SectorEventTrackerUgui> activeTrackers = new Dictionary<uint, SectorEventTrackerUgui>();

	public SectorEventManager()
	{
	}

	public void RemoveAllTrackers()
    {
        // The keys are copied first because RemoveEvent removes entries from the dictionary during
        // the loop.
        var keys = activeTrackers.Keys.ToArray();
        foreach (var key in keys)
        {
            RemoveEvent(key);
        }
    }

    public void UpdateEventState(SectorEventStateUpdate eventStateUpdate)
    {
        var tracker = GetTracker(eventStateUpdate.EventObjectId);
        tracker.SectorEvent.Update(eventStateUpdate);
        tracker.Refresh();
    }

    public void UpdateEventTasks(uint eventObjectId, List<SectorEventTask> tasks)
    {
        var tracker = GetTracker(eventObjectId);
        tracker.UpdateTasks(tasks);
    }

    public void RemoveEvent(uint eventObjectId)
    {
        var tracker = GetTracker(eventObjectId);
        // Destroys the tracker's game object before dropping its entry.
        Object.Destroy(tracker.gameObject);
        activeTrackers.Remove(eventObjectId);
    }

    public void ShowReward(SectorEventReward reward)
    {
        SectorEventTrackerUgui tracker = null;

        var eventCard = (SectorEventCard)Game.Catalogue.FetchCard(reward.SectorEventGuid, CardView.SectorEvent);
        // The handler runs when the card reports loaded, so the tracker lookup happens at that
        // point rather than during this call.
        eventCard.IsLoaded.AddHandler(() =>
            {
                if (activeTrackers.ContainsKey(reward.EventObjectId))
                {
                    tracker = activeTrackers[reward.EventObjectId];
                }
                else
                {
                    tracker = CreateNewTracker(eventCard);
                }
                tracker.ShowRewards(reward);
            });
    }

    private SectorEventTrackerUgui GetTracker(uint eventObjectId)
    {
        if (activeTrackers.ContainsKey(eventObjectId))
        {
            return activeTrackers[eventObjectId];
        }

        // The cast throws if the registry holds an object of another type under this id.
        var sectorEvent = (SectorEvent)SpaceLevel.GetLevel().GetObjectRegistry().Get(eventObjectId);

        var tracker = CreateNewTracker(sectorEvent);

        activeTrackers.Add(eventObjectId, tracker);
        return tracker;
    }

    private SectorEventTrackerUgui CreateNewTracker(SectorEventCard eventCard)
    {
        var tracker = CreateNewTracker();
        tracker.ApplyEventCard(eventCard);
        return tracker;
    }

    private SectorEventTrackerUgui CreateNewTracker(SectorEvent sectorEvent)
    {
        var tracker = CreateNewTracker();
        tracker.ApplySectorEvent(sectorEvent);
        return tracker;
    }

    private SectorEventTrackerUgui CreateNewTracker()
    {
        // Instantiates the tracker as a child of the right sidebar's sector events root.
        var tracker = UguiTools.CreateChild<SectorEventTrackerUgui>("AccordeonSidebarRight/SectorEventTrackerUgui", 
                                                                    AccordeonSidebarRightUgui.Instance.SectorEventsRoot.transform);
        return tracker;
    }
}
