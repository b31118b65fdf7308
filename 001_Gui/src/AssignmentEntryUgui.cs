/*
 * Shows one mission as a selectable list entry together with its objective rows. Setting a mission
 * resizes the row list to match the mission's countables, cloning or destroying secondary rows
 * while keeping the inspector-assigned primary row. Each row is then filled from the mission and
 * one countable. Toggling the entry on or clicking it sends TrackMission. Two clicks within 0.4
 * seconds also request that the mission be shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Assertions;

public class AssignmentEntryUgui : MonoBehaviour
{
    [SerializeField]
    UnityEngine.UI.Toggle toggleButton;

    public AssignmentObjectiveEntryUgui primaryObjective;
    /// <summary>
    /// Row i displays mission.countables[i]. Once UpdateObjectiveEntries has run, the primary row
    /// is the first entry, so the list never holds fewer than one row.
    /// </summary>
    private readonly List<AssignmentObjectiveEntryUgui> objectives = new List<AssignmentObjectiveEntryUgui>();
	private Gui.AnonymousDelegate onClick;
    /// <summary>
    /// Real time of the previous click, read by OnClick to detect a double click.
    /// </summary>
    private float lastClickTime;

    public Mission Mission { get; private set; }

    public bool Selected
    {
        get
        {
            return this.toggleButton.isOn;
        }
        set
        {
            this.toggleButton.isOn = value;
        }
    }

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
    /// Rows are resized first so that objectives[i] exists for every countable. The primary row's
    /// mission text is then overwritten by SetObjective for countable 0. When there are no
    /// countables, the loop is skipped and the primary row keeps the mission or action name.
    /// </summary>
    public void SetMission(Mission mission)
    {
        this.Mission = mission;
        UpdateObjectiveEntries(mission);
        primaryObjective.SetMission(mission);
        for (int i = 0; i < mission.countables.Count; i++)
        {
            var countable = mission.countables[i];
            var objective = this.objectives[i];
            objective.EnableProgress((mission.countables.Count > 0));
            objective.SetObjective(countable, mission);
        }
    }

    /// <summary>
    /// This function will create or destroy imstances of the objective entries.
    /// While the first objective that is shown is a prefab, any additinal objectives
    /// are dynamically duplicated and new instances will be created if the mission
    /// contains additional objectives.
    /// Conversely, objectives will be destroyed if a missions was completed and requires
    /// no longer two instances to render all of its objectives and progress.
    /// </summary>
    /// <param name="mission"></param>
    private void UpdateObjectiveEntries(Mission mission)
    {
        if (!this.objectives.Contains(this.primaryObjective))
        {
            this.objectives.Add(this.primaryObjective);
        }

        // Secondary rows are clones of the primary row under the same parent, so they appear next
        // to it.
        while (this.objectives.Count < mission.countables.Count)
        {
            AssignmentObjectiveEntryUgui instance = UguiTools.CreateChild<AssignmentObjectiveEntryUgui>(this.primaryObjective.gameObject, this.primaryObjective.transform.parent);
            instance.gameObject.name = "(G) Secondary Objective";
            this.objectives.Add(instance);
        }

        // Rows are removed from the end. Example: going from 3 countables to 1 destroys two
        // clones. Going to 0 stops at the primary row, so one row always remains.
        while (this.objectives.Count > mission.countables.Count)
        {
            var objective = this.objectives[this.objectives.Count - 1];
            if (objective == this.primaryObjective) // do not destroy the prefab instance
            {
                break;
            }

            Destroy(objective.gameObject);
            this.objectives.Remove(objective);
        }

    }

    /// <summary>
    /// Reacts only when the toggle turns on; turning it off sends nothing.
    /// </summary>
    public void OnToggleChange()
    {
        if (toggleButton.isOn)
        {
            FacadeFactory.GetInstance().SendMessage(Message.TrackMission, Mission);
        }
    }

    /// <summary>
    /// Every click tracks the mission. Example: clicks at 10.0 s and 10.3 s are 0.3 s apart, which
    /// is under 0.4 s, so the second click also counts as a double click.
    /// </summary>
    public void OnClick()
    {
        FacadeFactory.GetInstance().SendMessage(Message.TrackMission, Mission);

        float time = Time.realtimeSinceStartup;
        if (time - this.lastClickTime < 0.4F)
        {
            this.OnDoubleClick();
        }
        // Updated after every click, including a double click, so a third click at 10.6 s is 0.3 s
        // after the second and counts as a double click again.
        this.lastClickTime = Time.realtimeSinceStartup;
    }

    private void OnDoubleClick()
    {
        FacadeFactory.GetInstance().SendMessage(Message.ShowSelectedMission, this.Mission.ServerID);
    }
}

//---------------------------------------------------------------------------------------------------------------
public class AssignmentObjectiveEntryUgui : MonoBehaviour
{
    /// <summary>
    /// The current, separator and max labels form the "current / max" progress display, which
    /// EnableProgress turns on and off as one unit.
    /// </summary>
    public TMPro.TextMeshProUGUI nameLabel;
    public TMPro.TextMeshProUGUI progressCurrentLabel;
    public TMPro.TextMeshProUGUI progressSeparatorLabel;
    public TMPro.TextMeshProUGUI progressMaxLabel;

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
    /// Three cases apply. A mission with a real action shows its localized action name and no
    /// progress. A mission without countables shows its name and no progress. Otherwise progress is
    /// enabled and the name is left for SetObjective to write. Completed or submitting missions
    /// turn every label to the positive color.
    /// </summary>
    public void SetMission(Mission mission)
    {
        if (!string.IsNullOrEmpty(mission.missionCard.Action) && mission.missionCard.Action != "undefined")
        {
            EnableProgress(false);
            nameLabel.text = Gui.BsgoLocalization.Get("bgo.text_actions." + mission.missionCard.Action);
        }
        else if (mission.countables.Count == 0)
        {
            EnableProgress(false);
            nameLabel.text = mission.Name;
        }
        else
        {
            this.EnableProgress(true);
        }

        Color color = mission.Status == Mission.State.Completed
            || mission.Status == Mission.State.Submitting
            ? ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_POSITIVE)
            : Color.white;
        this.nameLabel.color = this.progressMaxLabel.color = this.progressSeparatorLabel.color = this.progressCurrentLabel.color = color;
    }

    /// <summary>
    /// The count is clamped to NeedCount, and a completed mission always shows full progress.
    /// Example: Count 7 of NeedCount 5 shows 5/5. A completed mission at 2/5 also shows 5/5. Both
    /// use the positive color, which overrides the color set by SetMission.
    /// </summary>
    public void SetObjective(MissionCountable countable, Mission mission)
    {
        string counterName = Gui.BsgoLocalization.Get("bgo.text_counters." + countable.Counter.Name);
        if (mission.sectorCard != null)
        {
            // Missions with a sector card add the sector name after the counter name.
            counterName += ": " + mission.SectorName;
        }
        this.nameLabel.text = counterName;

        int val = countable.Count;
        int max = countable.NeedCount;

        if (mission.Status == Mission.State.Completed || val > max)
        {
            val = max;
        }
        this.progressCurrentLabel.text = val.ToString(); // Current Value
        this.progressMaxLabel.text = max.ToString(); // Max Value

        Color color = val == max
            ? ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_POSITIVE)
            : Color.white;
        this.nameLabel.color = this.progressMaxLabel.color = this.progressSeparatorLabel.color = this.progressCurrentLabel.color = color;
    }

    public void EnableProgress(bool enable)
    {
        this.progressCurrentLabel.enabled = this.progressSeparatorLabel.enabled = this.progressMaxLabel.enabled = enable;
    }
}
