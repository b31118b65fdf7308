/*
 * Builds the collapsible assignment summary: a header row for the tracked mission and one cloned
 * entry per mission. SetMissions sizes the entry list to match the mission list, fills the entries
 * by index, and then keeps or picks the tracked mission. TrackMission marks the matching entry as
 * selected and refreshes the header. The prototype entry is hidden in Awake and serves only as the
 * template for clones.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Assertions;

public class AssignmentSummaryWindowUgui : MonoBehaviour
{
    [SerializeField]
    private UguiCollapseButtonImageSwitcher collapseImageSwitcher;
    [SerializeField]
    private AssignmentEntryUgui assignmentEntryPrototype;

    public AssignmentObjectiveEntryUgui headerObjectiveEntry;
    public GameObject contentRoot;

    Mission trackedMission;

    /// <summary>
    /// Holds only the clones; the hidden prototype is never in this list.
    /// </summary>
    private readonly List<AssignmentEntryUgui> assignmentsEntries = new List<AssignmentEntryUgui>();
    
    private bool _isRendered = true;
    public bool IsRendered
    {
        get
        {
            return this._isRendered;
        }
        set
        {
            this._isRendered = value;
            this.gameObject.SetActive(this._isRendered);
        }
    }
    
    /// <summary>
    /// Hides the prototype so that only its clones are ever visible.
    /// </summary>
    private void Awake()
    {
        this.assignmentEntryPrototype.IsRendered = false;
    }

    /// <summary>
    /// Every window starts collapsed.
    /// </summary>
    private void Start()
    {
        this.Collapsed = true;
    }

    private bool _collapsed;
    public bool Collapsed
    {
        get
        {
            return this._collapsed;
        }
        set
        {
            this._collapsed = value;
            this.collapseImageSwitcher.OnCollapseEvent(this._collapsed);
            this.contentRoot.SetActive(!this._collapsed);
        }
    }

    public void ToggleCollapse()
    {
        this.Collapsed = !this.Collapsed;
    }

    /// <summary>
    /// With an empty list, the window collapses, tracking is cleared and the header shows the
    /// no-assignments text. All clones are then destroyed by the loop below.
    /// </summary>
    public void SetMissions(MissionList missionList)
    {
        if (missionList.Count == 0)
        {
            this.Collapsed = true;
            this.trackedMission = null;
            SetHeaderTexts();
        }

        while (this.assignmentsEntries.Count < missionList.Count)
        {
            AssignmentEntryUgui instance = UguiTools.CreateChild<AssignmentEntryUgui>(this.assignmentEntryPrototype.gameObject, this.assignmentEntryPrototype.transform.parent);
            instance.gameObject.name = "(G) AssignmentEntry (Instance)";
            instance.IsRendered = true;
            this.assignmentsEntries.Add(instance);
        }

        while (this.assignmentsEntries.Count > missionList.Count)
        {
            // Surplus entries are removed from the front. The remaining entries are refilled by
            // index next, so which entry objects survive does not affect the result.
            Destroy(this.assignmentsEntries[0].gameObject);
            this.assignmentsEntries.RemoveAt(0);
        }

        for (int i = 0; i < missionList.Count; i ++)
        {
            var assignmentEntry = this.assignmentsEntries[i];
            assignmentEntry.SetMission(missionList[i]);
        }

        if (missionList.Count > 0)
        {
            // The tracked mission is found again by ServerID so the new list's Mission object is
            // used. If it is gone, or nothing was tracked, the first mission is tracked.
            if (this.trackedMission == null || missionList.GetByID(this.trackedMission.ServerID) == null)
            {
                TrackMission(missionList[0]);
            }
            else
            {
                TrackMission(missionList.GetByID(this.trackedMission.ServerID));
            }
        }
    }

    public void TrackMission(Mission mission)
    {
        this.trackedMission = mission;
        foreach (var assignmentEntry in this.assignmentsEntries)
        {
            // Entries are matched by reference, which is why SetMissions looks the mission up in
            // the current list first.
            assignmentEntry.Selected = assignmentEntry.Mission == mission;
        }
        this.SetHeaderTexts();
    }

    public void SetHeaderTexts()
    {
        if (this.trackedMission != null)
        {
            this.headerObjectiveEntry.SetMission(this.trackedMission);
            if (this.trackedMission.countables.Count > 0)
            {
                this.headerObjectiveEntry.SetObjective(this.trackedMission.countables[0], this.trackedMission);
            }
            // The header text is upper-cased after SetMission or SetObjective has written it.
            this.headerObjectiveEntry.nameLabel.text = this.headerObjectiveEntry.nameLabel.text.ToUpper();
        }
        else
        {
            this.headerObjectiveEntry.EnableProgress(false);
            this.headerObjectiveEntry.nameLabel.text = Gui.BsgoLocalization.Get("%$bgo.missions.no_assignments%").ToUpper();
        }
    }
    
}
